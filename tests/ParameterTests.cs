/*
 * Idle mood 57 is unchanged after 51 frames, reaches 58 by frame 57, stops at 60, and is still 60
 * after an engine reset and a prefs reload.
 */
using UnityEngine;
using Xunit;

public class ParameterTests : Scene
{
	[Fact]
	public void MoodRecoversWhileIdleUpToSixtyAndComesBackAfterAReload ()
	{
		Room ();
		Parameters.mood = 57;
		Seconds (1.7f);
		Assert.Equal (57, Parameters.mood);
		Seconds (0.2f);
		Assert.Equal (58, Parameters.mood);
		Seconds (10);
		Assert.Equal (60, Parameters.mood);

		Engine.Reset ();
		PlayerPrefs.Load (prefsFile);
		Room ();
		Assert.Equal (60, Parameters.mood);
	}
}
