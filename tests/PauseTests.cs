/*
 * Simulates time away by moving the saved start times back while the game is paused, then checks
 * what resuming does with that gap. Ongoing work yields products and costs mood, auto-work fills
 * the box to 20, and idle time regains mood.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class PauseTests : Scene
{
	// The time that passes while the game is away: the saved start times moved back.
	static void Away (double seconds)
	{
		foreach (string key in new[] { "WorkStartTime", "SleepStartTime" }) {
			// Both keys must already hold a date that DateTime.Parse can read in the invariant
			// culture, or it throws; writing the value back in the same culture keeps the format
			// unchanged.
			PlayerPrefs.SetString (key, System.DateTime.Parse (PlayerPrefs.GetString (key), CultureInfo.InvariantCulture).AddSeconds (-seconds).ToString (CultureInfo.InvariantCulture));
		}
	}

	[Fact]
	public void WorkGoesOnWhileAwayFromTheTimeThatPassed ()
	{
		Room ();
		Send ("TManager", "CheckActivationTime");
		Host.Drag ("Tomie2DParent", -0.5f, -2.5f);
		Assert.True (Until (() => Parameters.isWorkFlag, 300));
		Host.Pause (true);
		Assert.False (Parameters.isWorkFlag);
		Assert.True (Data.isDefaultAnimatorController);
		int mood = Parameters.mood;
		// After 100 seconds of work away, resuming gives five products and costs 24 to 25 mood.
		Away (100);
		output.GetStringBuilder ().Clear ();
		Host.Pause (false);
		Assert.Equal (5, Parameters.productItems.Count);
		Assert.InRange (Parameters.mood, mood - 25, mood - 24);
		Assert.Contains ("native: OpenProductView [{\"ItemId\":", output.ToString ());
	}

	[Fact]
	public void AutoWorkRecoversAndWorksAgainUntilTheBoxIsFull ()
	{
		PlayerPrefs.SetInt ("IsAutoWorkingFlag", 1);
		Room ();
		Parameters.mood = 60;
		Host.Pause (true);
		Away (600);
		output.GetStringBuilder ().Clear ();
		Host.Pause (false);
		Assert.Equal (20, Parameters.productItems.Count);
		Assert.Contains ("native: OpenProductView", output.ToString ());
		Assert.Contains ("RFAW:", output.ToString ());
	}

	[Fact]
	public void IdleTimeAwayRecoversMood ()
	{
		Room ();
		Send ("TManager", "CheckActivationTime");
		Parameters.mood = 20;
		Host.Pause (true);
		// 300 paused frames leave mood at 20; only the 18 seconds written into SleepStartTime
		// raise it, to 30 or 31.
		Host.Frames (300);
		Assert.Equal (20, Parameters.mood);
		PlayerPrefs.SetString ("SleepStartTime", System.DateTime.Now.AddSeconds (-18).ToString (CultureInfo.InvariantCulture));
		Host.Pause (false);
		Assert.InRange (Parameters.mood, 30, 31);
	}
}
