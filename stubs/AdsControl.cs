// Stand-in for the ad, analytics and store services: unpaid unless a test sets PaidVersion; showAds
// and ga.LogScreen only record what was asked.
using System.Collections.Generic;

public class AdsControl
{
	public static AdsControl Instance = new ();
	public bool PaidVersion;
	public int adsShown;
	public Analytics ga = new ();
	public void showAds () => adsShown++;
}

public class Analytics
{
	public List<string> screens = new ();
	public void LogScreen (string screen) => screens.Add (screen);
}
