using UnityEngine;

// The bike: the rider sets these as it rides.
public class MotorControl : MonoBehaviour {

	public float speed;
	public float score;
	public int currentGear;
	public bool levelclear;
}
