// Stand-in for the Unity engine: only the members the game's scripts use, doing the real work (vector
// math, sphere colliders, a text GUI). Engine.Frame plays one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public record struct Vector3 (float x, float y, float z)
	{
		public static Vector3 zero => default;
		public static Vector3 forward => new (0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => a + b * -1;
		public static Vector3 operator - (Vector3 a) => a * -1;
		public static Vector3 operator * (Vector3 a, float f) => new (a.x * f, a.y * f, a.z * f);
		public static float Dot (Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static float Distance (Vector3 a, Vector3 b) => (float)Math.Sqrt (Dot (a - b, a - b));
		public override string ToString () => $"({x:0.0}, {y:0.0}, {z:0.0})";
	}

	// Holds Euler angles in degrees; turns a vector about z, then x, then y, on left-handed axes.
	public record struct Quaternion (Vector3 e)
	{
		public static Quaternion identity => default;
		public static Quaternion Euler (float x, float y, float z) => new (new (x, y, z));
		/// <summary>
		/// Blends each Euler angle on its own the short way round, where Unity blends the rotations
		/// as quaternions; the two differ when more than one axis turns.
		/// </summary>
		public static Quaternion Lerp (Quaternion a, Quaternion b, float t) => Euler (Mathf.LerpAngle (a.e.x, b.e.x, t), Mathf.LerpAngle (a.e.y, b.e.y, t), Mathf.LerpAngle (a.e.z, b.e.z, t));
		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			(v.x, v.y) = Turn (v.x, v.y, q.e.z);
			(v.y, v.z) = Turn (v.y, v.z, q.e.x);
			(v.z, v.x) = Turn (v.z, v.x, q.e.y);
			return v;
		}
		static (float, float) Turn (float a, float b, float degrees)
		{
			double r = degrees * Math.PI / 180, c = Math.Cos (r), s = Math.Sin (r);
			return ((float)(a * c - b * s), (float)(a * s + b * c));
		}
	}

	// The GUI stand-in places by scale alone.
	public record struct Matrix4x4 (Vector3 s)
	{
		/// <summary>
		/// Position and rotation are dropped, where Unity's TRS keeps all three.
		/// </summary>
		public static Matrix4x4 TRS (Vector3 t, Quaternion r, Vector3 s) => new (s);
	}

	public record struct Rect (float x, float y, float width, float height);

	public static class Mathf
	{
		public static float Round (float f) => (float)Math.Round (f);
		public static float Clamp (float v, float min, float max) => Math.Max (min, Math.Min (max, v));
		public static float DeltaAngle (float a, float b) => Repeat (b - a + 180, 360) - 180;
		internal static float LerpAngle (float a, float b, float t) => a + DeltaAngle (a, b) * Clamp (t, 0, 1);
		internal static float Repeat (float t, float length) => t - (float)Math.Floor (t / length) * length;
		// Eases toward the target the short way round, closing the gap over smoothTime.
		public static float SmoothDampAngle (float current, float target, ref float velocity, float smoothTime)
		{
			// Unlike Unity's spring, velocity is set outright to the gap over smoothTime, so a
			// frame that long lands on the target: from 0 toward 90, with smoothTime 0.5 and a 0.1
			// s frame, velocity is 180 and the result 18.
			velocity = DeltaAngle (current, target) / smoothTime;
			return current + velocity * Clamp (Time.deltaTime, 0, smoothTime);
		}
	}

	public static class Time { public static float timeScale = 1, deltaTime, timeSinceLevelLoad; }
	/// <summary>
	/// Fixed at 1024 by 768, where Unity reports the real screen.
	/// </summary>
	public static class Screen { public static int width = 1024, height = 768; public static bool showCursor = true; }
	public static class AudioListener { public static float volume = 1; }
	public static class Debug { public static void Log (object message) => Console.WriteLine (message); }
	public static class Random { public static int Range (int min, int max) => gen.Next (min, max); static System.Random gen = new (); }
	public class AudioClip { }
	public class Texture { }
	public class GUIStyle { }
	public class GUISkin { }
	public class HideInInspector : Attribute { }
	public struct RaycastHit { public float distance; }
	public record WaitForSeconds (float seconds);
	public record struct LayerMask (int value) { public static implicit operator LayerMask (int value) => new (value); }

	// Records the level asked for; whoever plays the engine's part loads it.
	public static class Application
	{
		public static int loadedLevel, levelAsked = -1;
		public static void LoadLevel (int level) => levelAsked = level;
	}

	public static class AudioSource
	{
		public static List<AudioClip> played = new ();
		/// <summary>
		/// Only records the clip, where Unity plays it.
		/// </summary>
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) => played.Add (clip);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Held in memory for the process only, where Unity saves them to disk.
		/// </summary>
		static Dictionary<string, int> ints = new ();
		public static bool HasKey (string key) => ints.ContainsKey (key);
		public static int GetInt (string key) => ints.GetValueOrDefault (key);
		public static void SetInt (string key, int value) => ints[key] = value;
		public static void DeleteAll () => ints.Clear ();
	}

	// Game-service stand-in: signs the local player in and keeps each reported score with its board.
	public class LocalUser
	{
		public bool authenticated;
		public void Authenticate (Action<bool> callback) => callback (authenticated = true);
	}
	public static class Social
	{
		public static LocalUser localUser = new ();
		public static List<(string board, long score)> reported = new ();
		/// <summary>
		/// Always calls back with success at once, where the real service can report failure.
		/// </summary>
		public static void ReportScore (long score, string board, Action<bool> callback) { reported.Add ((board, score)); callback (true); }
	}

	public class GameObject
	{
		public string name;
		public int layer;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new ();
		public GameObject (string name) { this.name = name; transform = AddComponent<Transform> (); Engine.scene.Add (this); }
		public T AddComponent<T> () where T : Component, new () { var c = new T { gameObject = this }; components.Add (c); return c; }
		public T GetComponent<T> () where T : Component => (T)components.Find (c => c is T);
		/// <summary>
		/// Only sets the flag, where Unity also sends OnEnable or OnDisable and acts on children.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;
	}

	public class Component
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 eulerAngles
		{
			get => new (Mathf.Repeat (rotation.e.x, 360), Mathf.Repeat (rotation.e.y, 360), Mathf.Repeat (rotation.e.z, 360));
			set => rotation = Quaternion.Euler (value.x, value.y, value.z);
		}
	}

	public class Camera : Component { public float fieldOfView = 60; }
	public class Collider : Component { public float radius = 0.5f; public bool isTrigger; }

	public class MonoBehaviour : Component
	{
		public Camera camera => GetComponent<Camera> ();
		public void StartCoroutine (string method) => StartCoroutine ((IEnumerator)Engine.Call (this, method));
		public void StartCoroutine (IEnumerator routine) => Engine.Resume (routine);
	}

	public static class Physics
	{
		// The nearest sphere on the mask's layers that the ray (a unit direction) enters.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit { distance = maxDistance };
			foreach (var c in Engine.Colliders ())
				if ((layerMask >> c.gameObject.layer & 1) == 1) {
					var to = c.transform.position - origin;
					float along = Vector3.Dot (to, direction), d = along - (float)Math.Sqrt (c.radius * c.radius - Vector3.Dot (to, to) + along * along);
					// d is NaN where the ray misses.
					if (d >= 0 && d < hit.distance)
						hit.distance = d;
				}
			return hit.distance < maxDistance;
		}
	}

	// The stand-in renderer: labels are kept for the frame; a button takes the click in its rect.
	public static class GUI
	{
		public static Matrix4x4 matrix = new (new (1, 1, 1));
		public static GUISkin skin;
		public static List<(Rect rect, string text)> labels = new ();
		internal static Vector3? click;
		/// <summary>
		/// Draws and records nothing.
		/// </summary>
		public static void DrawTexture (Rect rect, Texture texture) { }
		public static void Label (Rect rect, string text, GUIStyle style) => labels.Add ((rect, text));
		public static bool Button (Rect r, string text, GUIStyle style)
		{
			if (click is not Vector3 c)
				return false;
			float x = c.x / matrix.s.x, y = c.y / matrix.s.y;
			if (x < r.x || y < r.y || x >= r.x + r.width || y >= r.y + r.height)
				return false;
			click = null;
			return true;
		}
	}

	// The engine's part: the scene, and the frame that plays it.
	public static class Engine
	{
		public static List<GameObject> scene = new ();
		static List<(IEnumerator routine, float wake)> routines = new ();
		static HashSet<(Collider, Collider)> contacts = new ();
		static HashSet<MonoBehaviour> started = new ();

		// Loads an empty level: the scene, game time and recorded calls start anew; PlayerPrefs stay.
		public static void Reset (int level)
		{
			scene.Clear (); routines.Clear (); AudioSource.played.Clear (); Social.reported.Clear (); Social.localUser.authenticated = false;
			(Time.timeSinceLevelLoad, Application.loadedLevel, Application.levelAsked) = (0, level, -1);
		}

		// Plays one frame of the given seconds: Start, trigger contacts, Update, coroutines, OnGUI.
		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			GUI.labels.Clear ();
			var objects = scene.FindAll (o => o.activeSelf);
			Send (objects, "Start");
			var colliders = Colliders ();
			HashSet<(Collider, Collider)> touching = new ();
			foreach (var t in colliders.FindAll (c => c.isTrigger))
				foreach (var c in colliders)
					if (c != t && Vector3.Distance (t.transform.position, c.transform.position) < t.radius + c.radius && touching.Add ((t, c)) && !contacts.Contains ((t, c)))
						Send (new () { t.gameObject }, "OnTriggerEnter", c);
			contacts = touching;
			Send (objects, "Update");
			foreach (var r in routines.ToArray ())
				if (r.wake <= Time.timeSinceLevelLoad && routines.Remove (r))
					Resume (r.routine);
			Send (objects, "OnGUI");
			GUI.click = null;
		}

		// A click at screen pixels (y down), played as a frame of no game time.
		public static void Click (float x, float y)
		{
			GUI.click = new (x, y, 0);
			Frame (0);
		}

		internal static List<Collider> Colliders () => scene.FindAll (o => o.activeSelf).ConvertAll (o => o.GetComponent<Collider> ()).FindAll (c => c != null);

		internal static void Resume (IEnumerator routine)
		{
			if (routine.MoveNext ())
				routines.Add ((routine, Time.timeSinceLevelLoad + (routine.Current is WaitForSeconds w ? w.seconds : 0)));
		}

		internal static object Call (object target, string method, params object[] args) =>
			target.GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke (target, args);

		static void Send (List<GameObject> objects, string message, params object[] args)
		{
			foreach (var o in objects)
				foreach (var c in o.components.ToArray ())
					if (c is MonoBehaviour b && (message != "Start" || started.Add (b)))
						Call (b, message, args);
		}
	}
}
