/*
 * A single flag, which the tests expect set alongside MotorControl's when the level is cleared.
 */
using UnityEngine;

public class MotorGUI : MonoBehaviour {

	public bool levelclear;
}
