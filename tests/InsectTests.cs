/*
 * Waits for the insect to appear, then checks that it moves, that a click raises mood from 40 to
 * 50 and hides it, and that one left alone leaves and reports mood 30 from 60.
 */
using UnityEngine;
using Xunit;

public class InsectTests : Scene
{
	static Renderer Insect { get { return GameObject.Find ("insect").renderer; } }

	[Fact]
	public void ACaughtInsectRaisesMood ()
	{
		Room ();
		Assert.True (Until (() => Insect.enabled, 6000));
		Vector3 at = Position ("insect");
		Host.Frames (40);
		Assert.NotEqual (at, Position ("insect"));
		Parameters.mood = 40;
		Host.Click ("insect");
		Assert.Equal (50, Parameters.mood);
		Host.Frames (5);
		Assert.False (Insect.enabled);
	}

	[Fact]
	public void AnInsectLeftAloneLeavesAndCostsMood ()
	{
		Room ();
		Assert.True (Until (() => Insect.enabled, 6000));
		Parameters.mood = 60;
		output.GetStringBuilder ().Clear ();
		Assert.True (Until (() => !Insect.enabled, 30000));
		Assert.Contains ("native: UpdateMood 30", output.ToString ());
	}
}
