using UnityEngine;

// Builds the level in code, as its scene would: the bike and rider, the camera, the halfway point
// across the track from the start and the terrain trigger below it.
public class Level
{
	public GameObject bike, body;
	public MotorControl motor;
	public MotorCamera cam;
	public BikeCollision collision;
	public MotorGUI gui;

	public Level ()
	{
		Engine.Reset (1);
		bike = new GameObject ("Bike");
		motor = bike.AddComponent<MotorControl> ();
		collision = bike.AddComponent<BikeCollision> ();
		gui = bike.AddComponent<MotorGUI> ();
		body = new GameObject ("Body");
		body.AddComponent<Collider> ();

		var camera = new GameObject ("Camera");
		camera.AddComponent<Camera> ();
		cam = camera.AddComponent<MotorCamera> ();
		(cam.target, cam.bike, cam.carscript, cam.lapAllowed) = (bike.transform, bike, motor, 3);
		cam.cameraSwitchView = new[] { new GameObject ("View1").transform, new GameObject ("View2").transform };
		cam.cameraSwitchView[0].position = new Vector3 (0, 10, -30);
		cam.cameraSwitchView[1].position = new Vector3 (30, 10, 0);
		cam.cameraSwitchView[1].rotation = Quaternion.Euler (15, -90, 0);
		cam.boostTex = new GameObject ("Boost").transform;
		cam.brakeTex = new GameObject ("Brake").transform;
		cam.Crashsound = new AudioClip ();
		collision.camScript = cam;

		var halfway = new GameObject ("Halfway").AddComponent<Halfwaypoint> ();
		halfway.transform.position = new Vector3 (-20, 1, 0);
		(halfway.bikeScript, halfway.camScript, halfway.biker, halfway.collisionscript, halfway.motorgui) = (motor, cam, bike, collision, gui);

		var terrain = new GameObject ("Terrain");
		terrain.transform.position = new Vector3 (0, -1000, 0);
		var ground = terrain.AddComponent<Collider> ();
		(ground.radius, ground.isTrigger) = (1000, true);
		terrain.AddComponent<terraincollision> ().collisionscript = collision;
		Ride (0);
	}

	// Puts the bike, and the rider on it, at an angle round the track (0 the start, 180 halfway).
	public void Ride (float degrees)
	{
		bike.transform.rotation = Quaternion.Euler (0, -degrees, 0);
		bike.transform.position = bike.transform.rotation * new Vector3 (20, 1, 0);
		body.transform.position = bike.transform.position + new Vector3 (0, 1, 0);
	}
}
