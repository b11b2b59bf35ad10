using UnityEngine;

public class BikeCollision : MonoBehaviour {

	public MotorCamera camScript;
	public bool collided;

	// The crash: records the run's time and starts the camera's crash and results.
	public void GameOver () {
		GameOver2 ();
		camScript.setGameOver ();
	}

	// The level-clear end: Halfwaypoint starts the camera's results itself.
	public void GameOver2 () {
		camScript.recordTime = Time.timeSinceLevelLoad.ToString ("0.0");
	}
}
