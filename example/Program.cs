// The start: plays the engine's part, riding the level twice, and prints what the player sees.
using System;
using UnityEngine;

var level = new Level ();
Console.WriteLine ("Run 1: laps to level clear");
Ride (level, 0);
Engine.Click (740, 620);
Console.WriteLine ("Play again, Restart " + PlayerPrefs.GetInt ("Restart") + "\nRun 2: a crash");
if (Application.levelAsked == Application.loadedLevel)
	Ride (new Level (), 30);

// Rides the track until the results show; from frame crashAt on, the rider falls.
static void Ride (Level level, int crashAt)
{
	level.motor.currentGear = 1;
	level.motor.speed = 60;
	string seen = null;
	for (int frame = 1; !level.cam.GameOvervariable; frame++) {
		if (crashAt == 0 || frame < crashAt)
			level.Ride (++level.motor.score * 5);
		else
			level.body.transform.position -= new Vector3 (0, 1, 0);
		if (crashAt == 0 && frame == 20)
			Engine.Click (80, 90);
		for (int press = 0; crashAt == 0 && frame == 40 && press < 2; press++) {
			Engine.Click (940, 90);
			Console.WriteLine ($"  paused {level.cam.pause}: time scale {Time.timeScale}, volume {AudioListener.volume}");
		}
		Engine.Frame (0.1f);
		string shown = string.Join (" ", GUI.labels.ConvertAll (l => l.text)).Trim ();
		if (shown != seen)
			Console.WriteLine ($"  {Time.timeSinceLevelLoad:0.0} s: [{shown}] camera at {level.cam.transform.position}, fov {level.cam.camera.fieldOfView}");
		seen = shown;
	}
	Console.WriteLine ("  crash sound: " + (AudioSource.played.Count > 0) + ", level clear: " + level.motor.levelclear);
}
