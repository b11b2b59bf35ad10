using System.Linq;
using UnityEngine;
using Xunit;

// One test a job, riding the example's level through the stand-in engine's frames and clicks.
public class JobTests
{
	Level level;

	public JobTests ()
	{
		// Engine.Reset, which Level calls, keeps PlayerPrefs, so a pause flag, Restart count or
		// highscore would otherwise carry over between tests.
		PlayerPrefs.DeleteAll ();
		AdsControl.Instance = new AdsControl ();
		level = new Level ();
		// This second counts in the timings: it plus Crash's first 1 s frame, in which the trigger
		// fires, gives the recordTime of 2 that ResultsScreen checks.
		Engine.Frame (1);
	}

	string Shown () => string.Join ("|", GUI.labels.Select (l => l.text).Where (t => t != ""));
	float From (Vector3 point) => Vector3.Distance (level.cam.transform.position, point);

	/// <summary>
	/// The body at y -1 is about 999.2 from the terrain's centre, inside its 1000.5 reach, so the
	/// first frame sends OnTriggerEnter.
	/// </summary>
	void Crash (float seconds)
	{
		level.body.transform.position = new Vector3 (20, -1, 0);
		Engine.Frame (1);
		Engine.Frame (seconds);
	}

	// The run ended the given seconds ago.
	void ResultsAfter2s (float seconds)
	{
		Engine.Frame (1.9f - seconds);
		Assert.False (level.cam.GameOvervariable);
		Engine.Frame (0.2f);
		Assert.True (level.cam.GameOvervariable);
	}

	[Fact]
	public void ChaseCamera ()
	{
		Assert.Equal (0, From (new Vector3 (20, 7.71f, -4.7f)), 1);
		Assert.Equal (60, level.cam.camera.fieldOfView);
		// The wall sits midway on the 5-unit line from (20, 6, 0) to the camera, so with bit 8 in
		// the mask the ray meets its near side 2 along.
		new GameObject ("Wall") { layer = 8 }.AddComponent<Collider> ().transform.position = new Vector3 (20, 6.86f, -2.35f);
		for (int mask = 0; mask <= 1 << 8; mask += 1 << 8) {
			level.cam.lineOfSightMask = mask;
			Engine.Frame (1);
			Assert.Equal (mask == 0 ? 5 : 2, From (new Vector3 (20, 6, 0)), 1);
		}
		level.motor.speed = 300;
		level.motor.score = 12.6f;
		Engine.Frame (1);
		Assert.Equal ((70f, 180f, 13), (level.cam.camera.fieldOfView, level.cam.transform.eulerAngles.y, level.cam.score));
	}

	[Fact]
	public void FixedViews ()
	{
		var chase = level.cam.transform.position;
		var views = level.cam.cameraSwitchView;
		var stops = new[] { views[0].position, views[1].position, chase, chase };
		for (int press = 0; press < 4; press++) {
			if (press == 3)
				level.cam.cameraSwitchView = new Transform[0];
			Engine.Click (80, 90);
			Engine.Frame (1);
			Assert.Equal (0, From (stops[press]), 3);
		}
	}

	[Fact]
	public void RaceHud ()
	{
		Assert.False (level.cam.pause);
		Assert.True (Social.localUser.authenticated);
		Assert.Equal ("Game Play1", AdsControl.Instance.ga.screens.Single ());
		Assert.Equal ("1/|3|LAP", Shown ());
		level.motor.speed = 50;
		Engine.Frame (0);
		Assert.Equal (180 * 155 / 220f, GUI.labels.Single (l => l.rect.x == 353).rect.width, 3);
	}

	[Fact]
	public void PauseAndResume ()
	{
		Engine.Click (940, 90);
		Assert.Equal ((0f, 0f, 1, false), (Time.timeScale, AudioListener.volume, PlayerPrefs.GetInt ("pause"), Screen.showCursor));
		Engine.Click (940, 90);
		Assert.Equal ((1f, 1f, 0, true), (Time.timeScale, AudioListener.volume, PlayerPrefs.GetInt ("pause"), Screen.showCursor));
	}

	[Fact]
	public void LapsAndLevelClear ()
	{
		for (int pass = 2; pass <= 4; pass++) {
			level.Ride (0);
			Engine.Frame (2);
			level.Ride (180);
			Engine.Frame (1);
			Engine.Frame (pass < 4 ? 2 : 0);
			Engine.Frame (0.5f);
			Assert.Equal (pass < 4 ? pass : 3, level.cam.lapcounter);
			Assert.Equal (pass == 4, level.motor.levelclear && level.gui.levelclear);
		}
		Assert.Equal ("", Shown ());
		ResultsAfter2s (0.5f);
		Assert.Empty (AudioSource.played);
	}

	[Fact]
	public void TerrainCrash ()
	{
		// The rock at the origin is 1000 from the terrain's centre, also inside its reach, so
		// terrain gets a trigger entry that is not the rider's and must not count as a crash.
		new GameObject ("Rock").AddComponent<Collider> ();
		Engine.Frame (3);
		Assert.False (level.collision.collided);
		Crash (0);
		Assert.Equal ("", Shown ());
		level.Ride (0);
		Engine.Frame (0.5f);
		Crash (0);
		Assert.Single (AudioSource.played);
		ResultsAfter2s (1.5f);
	}

	[Fact]
	public void ResultsScreen ()
	{
		level.motor.score = 40;
		Crash (3);
		Engine.Frame (1);
		Assert.False (level.cam.boostTex.gameObject.activeSelf || level.cam.brakeTex.gameObject.activeSelf);
		Assert.Equal ("GameOver|Highscore :|Score :|Time :|40|40|" + level.cam.recordTime, Shown ());
		Assert.Equal (2, float.Parse (level.cam.recordTime));
		Assert.EndsWith ("Free.highscore", Social.reported.Single ().board);
		Assert.Contains ("Game Over", AdsControl.Instance.ga.screens);

		level = new Level ();
		AdsControl.Instance = new AdsControl { PaidVersion = true };
		level.motor.score = 30;
		Crash (3);
		Assert.EndsWith ("Paid.highscore", Social.reported.Single ().board);
		Assert.Equal (0, AdsControl.Instance.adsShown);
		Assert.Contains ("Time :|40|30|", Shown ());
	}

	[Fact]
	public void ResultsButtons ()
	{
		Crash (3);
		int ads = AdsControl.Instance.adsShown;
		Engine.Click (120, 690);
		Assert.Equal (0, Application.levelAsked);
		Engine.Click (740, 620);
		Assert.Equal ((1, 1), (PlayerPrefs.GetInt ("Restart"), Application.levelAsked));
		Engine.Click (360, 620);
		Assert.Equal (ads + 1, AdsControl.Instance.adsShown);
	}
}
