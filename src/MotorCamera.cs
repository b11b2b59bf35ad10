/*
 * Drives a follow camera for a target bike and draws the race and game-over GUI. Each frame before
 * game over, Update reads score, speed and gear from the target's MotorControl and widens the
 * field of view with speed. It then either orbits behind the target with smoothed angles and a
 * raycast that pulls the camera in when the view is blocked, or snaps to a fixed view chosen by
 * the switch button. setGameOver or setGameOver2 hides the race buttons and starts a coroutine
 * that sets GameOvervariable two seconds later; OnGUI then reports the score once, updates the
 * stored high score and shows the result screen. All GUI is laid out in a 1024 by 768 space and
 * scaled to the screen.
 */
using UnityEngine;
using System.Collections;

public class MotorCamera : MonoBehaviour
{
	public Transform target;
	public Transform[] cameraSwitchView;
	public GUISkin Skin;
	private float yVelocity;
	private float xVelocity;
	/// <summary>
	/// 0 selects the orbiting follow view; a value n from 1 to cameraSwitchView.Length selects the
	/// fixed view cameraSwitchView[n-1].
	/// </summary>
	int Switch = 0;
	/// <summary>
	/// Yaw added to the target's heading: 180 when the target is in gear 0 and its speed is above
	/// 2, otherwise 0.
	/// </summary>
	float backAngle;
	public float smooth = 0.3f;
	public float distance = 5.0f;
	public float height = 5.0f;
	public float Angle = 20.0f;
	
	/// <summary>
	/// Reference resolution for the GUI matrix; on a 2048 by 1536 screen both scale factors become
	/// 2.
	/// </summary>
	float originalWidth = 1024f;
	float originalHeight= 768f;
	/// <summary>
	/// Cleared by both game-over methods so the race controls stop drawing during the two-second
	/// wait before the result screen.
	/// </summary>
	bool isVisibleButtons = true;
	Vector3 scale;

	public GameObject bike;
	public GameObject MenuCamera;
	public int highscore;
	public bool GameOvervariable;


	public GUIStyle gameoverstyle;
	public GUIStyle scorestyle;
	public GUIStyle playagainbutton;
	public GUIStyle gamecenterbutton;
	public GUIStyle homebutton;
	public GUIStyle freegames;

	public bool showads;
	public bool pause;

	public int score;

	public bool PaidVersion;

	public bool levelclear= true;

	public Transform boostTex;
	public Transform brakeTex;
	public Texture darkTex;
	public Texture TopBar;

	public int x1;
	public int y1;

	public int x2;
	public int y2;

	public int x3;
	public int y3;


	public int x4;
	public int y4;

	public GUIStyle pausebutton;
	public GUIStyle playbutton;

	public int lapcounter;
	public int lapAllowed;

	public GUIStyle lapstyle;
	public GUIStyle laptitle;
	public GUIStyle lapstyle2;
	public GUIStyle cameraSwitichbutton;

	[HideInInspector]
	public string recordTime;

	public AudioClip Crashsound;

	public GUIStyle rpmBar;
	public GUIStyle rpmBarMeter;
	public GUIStyle rpmBarMeterback;

	public MotorControl carscript;

	void Reportscorecallback (bool success) {
		if (success) {
			Debug.Log ("report score successfully");
		} else {
			Debug.Log ("report score not successful");
		}
	}
	
	void Start () {
		// Login reuses the score callback, so its log line says "report score" for the login
		// result too.
		Social.localUser.Authenticate(Reportscorecallback);
		
		pause = false;
		Time.timeScale = 1.0f;
		showads = true;
		GameOvervariable = false;
		lapcounter = 1;

		AdsControl.Instance.ga.LogScreen ("Game Play" + Application.loadedLevel);
	}
	void Update () {

		if(!GameOvervariable)
		{
			

		MotorControl carController = target.GetComponent<MotorControl>();
		// Rounds to the nearest whole number before parsing, so a controller score of 12.6 becomes
		// 13.
		score = int.Parse (Mathf.Round( carController.score).ToString());
		// Speed 0 gives 60 degrees, speed 150 gives 67.5, and speeds from 200 up are capped at 70.
		camera.fieldOfView = Mathf.Clamp((carController.speed/20) + 60 , 60, 70);

		if(Switch == 0)
		{
			if( carController.currentGear == 0 && carController.speed>2)
				backAngle = 180;
			else
				backAngle = 0;
			// SmoothDampAngle keeps its rate in yVelocity and xVelocity between frames and wraps
			// at 360, so the camera eases round the shortest way over roughly smooth seconds.
			float yAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y + backAngle, ref yVelocity, smooth );
			float xAngle = Mathf.SmoothDampAngle(transform.eulerAngles.x, target.eulerAngles.x + Angle, ref xVelocity, smooth );
			
			Vector3 position = target.position;
			position += Quaternion.Euler(xAngle, yAngle, 0) * new Vector3(0, 0,- distance);
			transform.eulerAngles = new Vector3(xAngle,yAngle, 0);
			
			// Backward direction of the new rotation; the camera is placed height above the
			// target, then moved back along it by up to distance.
			Vector3 dir = transform.rotation * -Vector3.forward;
			float targetDistance = AdjustLineOfSight(target.position + new Vector3(0, height, 0), dir);       	
			transform.position = target.position + new Vector3(0, height, 0) + dir * targetDistance;
		}
		else
		{
			// Position jumps straight to the fixed view while rotation eases; at 60 frames per
			// second about a sixth of the remaining turn is covered each frame.
			transform.position = cameraSwitchView[Switch-1].position;
			transform.rotation = Quaternion.Lerp(transform.rotation, cameraSwitchView[Switch-1].rotation, Time.deltaTime*10);
		}

		}
	}
	
	public LayerMask lineOfSightMask = 0;
	
	/// <summary>
	/// Casts from the pivot along direction for at most distance; with a wall 3 units back and
	/// distance 5 the result is 3. A mask of 0 matches no layer, so the full distance is used until
	/// a mask is set.
	/// </summary>
	float AdjustLineOfSight(Vector3 target, Vector3 direction)
	{
		RaycastHit hit;
		if (Physics.Raycast(target, direction, out hit, distance, lineOfSightMask.value))
			return hit.distance;
		else 
			return distance;	
	}
	
	/// <summary>
	/// Same as setGameOver2 but also plays the crash sound at the camera.
	/// </summary>
	public void setGameOver()
	{
		AudioSource.PlayClipAtPoint (Crashsound, transform.position);
		isVisibleButtons = false;
		StartCoroutine("GameOver");
	}

	public void setGameOver2()
	{
		isVisibleButtons = false;
		StartCoroutine("GameOver");
	}

	public IEnumerator GameOver()
	{
		// WaitForSeconds uses scaled time, so while paused with timeScale 0 this wait does not
		// advance.
		yield return new WaitForSeconds(2.0f);
		GameOvervariable = true;

		AdsControl.Instance.ga.LogScreen ("Game Over");
	}

		
	public void OnGUI()
	{
		scale.x = Screen.width / originalWidth; 
		scale.y = Screen.height / originalHeight;
		scale.z = 1; 
		var svMat = GUI.matrix;
		// Scales all following rectangles from the 1024 by 768 layout; the saved matrix is put
		// back at the end.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);
		GUI.skin = Skin;

		if (GameOvervariable) {
				
			boostTex.gameObject.SetActive (false);
			brakeTex.gameObject.SetActive (false);
			
			// OnGUI runs several times per frame, so this flag limits the score report and ad roll
			// to once.
			if (showads) {
				showads = false;
				if (!AdsControl.Instance.PaidVersion) {
					// Range over ints excludes 3, giving a one in three chance.
					if (Random.Range (0, 3) == 0)
						AdsControl.Instance.showAds ();
					Social.ReportScore (score,
						"com.pelsario.BikeStuntsMotocrossFree.highscore",
						Reportscorecallback);
				} else {
				
					Social.ReportScore (score,
						"com.pelsario.BikeStuntsMotocrossPaid.highscore",
						Reportscorecallback);
				
				}
			}
			
			// Writes when no high score is stored or the stored one is lower; later calls just
			// read the same value back.
			if ((PlayerPrefs.HasKey ("HighScore") && PlayerPrefs.GetInt ("HighScore") < score) || !PlayerPrefs.HasKey ("HighScore")) {
				PlayerPrefs.SetInt ("HighScore", score);
				highscore = score;
			} else {
				highscore = PlayerPrefs.GetInt ("HighScore");
			}
		

			GUI.DrawTexture (new Rect(0,0,originalWidth,originalHeight), darkTex);			
			GUI.Label (new Rect (originalWidth - 512 - 80, originalHeight - 704, 480, 160), "GameOver", scorestyle);
			GUI.Label (new Rect (originalWidth - 796, originalHeight - 491, 480, 160), "Highscore :", scorestyle);
			GUI.Label (new Rect (originalWidth - 800, originalHeight - 411, 480, 160), "Score :", scorestyle);
			GUI.Label (new Rect (originalWidth - 800, originalHeight - 331, 480, 160), "Time :", scorestyle);
	
			GUI.Label (new Rect (originalWidth - 339, originalHeight - 491, 480, 160), highscore.ToString (), scorestyle);
			GUI.Label (new Rect (originalWidth - 339, originalHeight - 411, 480, 160), score.ToString (), scorestyle);
			GUI.Label (new Rect (originalWidth - 339, originalHeight - 331, 480, 160), recordTime, scorestyle);

			if (GUI.Button (new Rect (originalWidth - 972, originalHeight - 128, 144, 112), "", homebutton)) {
				Application.LoadLevel (0);
			}

			if (GUI.Button (new Rect (originalWidth - 435, originalHeight - 200, 320, 112), "", playagainbutton)) {
				// Flag stored before reloading the current level.
				PlayerPrefs.SetInt ("Restart", 1);
				Application.LoadLevel (Application.loadedLevel);
			}
			if (GUI.Button (new Rect (originalWidth - 819, originalHeight - 200, 320, 112), "", freegames)) {
				AdsControl.Instance.showAds ();
			}

		} else if (isVisibleButtons) {
			GUI.DrawTexture (new Rect (0, 0, 1030, 749), TopBar);
			// Speed 0 gives about 0.05 and speed about 72.4 gives 1.0, filling the 180-wide bar;
			// faster speeds extend beyond it.
			float rpmFill = (10 + carscript.speed * 2.9f) / 220.0f;

			GUI.Label (new Rect (146, 57, 100, 100), lapcounter.ToString () + "/", lapstyle2);
			GUI.Label (new Rect (177, 57, 100, 100), lapAllowed.ToString (), lapstyle);
			GUI.Label (new Rect (180, 57, 100, 100), "LAP", laptitle);
	
			GUI.Label (new Rect (340, 120, 348, 48), "", rpmBarMeterback);
			GUI.Label (new Rect (353, 125, 180 * rpmFill, 37), "", rpmBarMeter);
			GUI.Label (new Rect (325, 119, 373, 50), "", rpmBar);

			if (!pause) {
				

				if (GUI.Button (new Rect (897, 46, 96, 89), "", pausebutton)) {
					pause = true;
					PlayerPrefs.SetInt ("pause", 1);
					// Pausing stops scaled time and mutes all audio; the play button restores
					// both.
					Time.timeScale = 0;
					AudioListener.volume = 0;
					Screen.showCursor = false;
				}
			} else if (GUI.Button (new Rect (897, 46, 96, 89), "", playbutton)) {
				pause = false;
				PlayerPrefs.SetInt ("pause", 0);
				Time.timeScale = 1;
				AudioListener.volume = 1;
				Screen.showCursor = true;
			}

			if (GUI.Button (new Rect (33, 48, 96, 89), "", cameraSwitichbutton)) {
				// Cycles 0, 1 … Length, then back to the follow view; an empty array keeps it at
				// 0.
				Switch++;
				if (Switch > cameraSwitchView.Length) {
					Switch = 0;
				}
			}
		}
		GUI.matrix = svMat;
	}
}
