/*
 * Drives the room scene: where the character starts and how it wanders, a random start pose,
 * restoring the product box, the daily activation check, taps, drops on action areas, cleaning,
 * cooking, work and its refusals, and random trips. Drops pass floor x and z to Host.Drag. Long
 * waits poll with Until, which runs one frame per check up to the given count, 3000 by default, at
 * 30 frames per second.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class RoomTests : Scene
{
	[Fact]
	public void TheCharacterAppearsOnTheFloorAndWanders ()
	{
		Room ();
		Vector3 start = Position ("Tomie2DParent");
		Assert.True (Mathf.Abs (start.x) <= 5 && Mathf.Abs (start.z) <= 5 && start.y == 0);
		Assert.True (Until (() => Position ("Tomie2DParent") != start));
	}

	[Fact]
	public void ARandomPoseAtTheStartPlacesTheCharacterAtItsPoint ()
	{
		// Eight draws ahead, the start's roll takes the crying pose by the candle.
		for (int i = 0; i < 8; i++) {
			Random.Range (0, 30);
		}
		// Builds without the Room helper's frame, so the random-action flag is already set when
		// the first frame runs the start's roll.
		global::Room.Build ();
		Parameters.isRandomActionFlag = true;
		Host.Frames (1);
		Assert.Equal ("Tomie2DCryingBody", Body.runtimeAnimatorController.name);
		Vector3 candle = Position ("AreaCandle");
		// The character stands at the candle area's x and z, on the floor at y 0.
		Assert.Equal (new Vector3 (candle.x, 0, candle.z), Position ("Tomie2DParent"));
	}

	[Fact]
	public void ARestartRestoresTheProductBox ()
	{
		PlayerPrefs.SetInt ("ProductBox1", 1001);
		PlayerPrefs.SetInt ("ProductBox2", 1002);
		Room ();
		Assert.Equal (2, Parameters.productItems.Count);
		Assert.Equal ("ProductBox1", GameObject.Find ("ProductBox").GetComponent<SpriteRenderer> ().sprite.name);
	}

	[Fact]
	public void TheFirstActivationSetsMoodAndOpensThePresentViewOnceADay ()
	{
		Room ();
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The activation check runs under a different current culture, restored in finally so
		// later tests are unaffected.
		CultureInfo.CurrentCulture = new CultureInfo ("ar-SA");
		string first;
		try {
			first = Send ("TManager", "CheckActivationTime");
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Contains ("native: UpdateMood 60", first);
		Assert.Contains ("native: OpenPresentView 5001", first);
		// A second check on the same day opens no present view; once PreviousActivationTime is
		// moved back a day, resuming from a pause opens it again.
		string again = Send ("TManager", "CheckActivationTime");
		Assert.DoesNotContain ("OpenPresentView", again);
		Assert.DoesNotContain ("exception", again);
		PlayerPrefs.SetString ("PreviousActivationTime", System.DateTime.Now.AddDays (-1).ToString (CultureInfo.InvariantCulture));
		Host.Pause (true);
		output.GetStringBuilder ().Clear ();
		Host.Pause (false);
		Assert.Contains ("native: OpenPresentView 5001", output.ToString ());
	}

	[Fact]
	public void ATapShowsAnExpressionAndStopsTheWalkUntilANewTarget ()
	{
		Room ();
		NavMeshAgent agent = GameObject.Find ("Tomie2DParent").GetComponent<NavMeshAgent> ();
		Assert.True (Until (() => agent.velocity != Vector3.zero));
		// A tap stops the walk at once and sets Expression, and the walk later resumes without
		// further input.
		Host.Click ("Tomie2DParent");
		Assert.True (GameObject.Find ("Tomie2DHead").GetComponent<Animator> ().GetBool ("Expression"));
		Assert.Equal (Vector3.zero, agent.velocity);
		Assert.True (Until (() => agent.velocity != Vector3.zero));
	}

	[Theory]
	[InlineData ("AreaLying", 2.3f, -1, "Tomie2DLying")]
	[InlineData ("SitBackArea", 3.5f, -3.5f, "Tomie2DSitBack")]
	[InlineData ("AreaMirror", -3.5f, -1, "Tomie2DMakeUp")]
	[InlineData ("AreaCandle", -3.5f, 3.5f, "Tomie2DLookAtCandle")]
	public void ADropOnAnAreaStartsItsAction (string area, float x, float z, string controller)
	{
		Room ();
		Host.Drag ("Tomie2DParent", x, z);
		// The character may have to walk to the drop point first, so up to 600 frames are allowed;
		// only the candle action creates the Candle object.
		Assert.True (Until (() => Body.runtimeAnimatorController.name == controller, 600));
		Host.Frames (1);
		Assert.Equal (area == "AreaCandle", GameObject.Find ("Candle") != null);
	}

	[Fact]
	public void CleaningRaisesMoodByRankPlusOneUpToItsCap ()
	{
		Room ();
		// At cleaning rank 2, a drop at (3.5, 3.5) raises mood 50 by rank plus one, to 53; from 69
		// the gain stops at 70.
		Send ("TManager", "LayoutCleaning", "2");
		Parameters.mood = 50;
		Host.Drag ("Tomie2DParent", 3.5f, 3.5f);
		Host.Frames (1);
		Assert.Equal ("Tomie2DCleaning", Body.runtimeAnimatorController.name);
		Assert.Equal (53, Parameters.mood);
		// ActionEnd finishes the cleaning so that the next drop starts it again.
		Host.Play ("Tomie2DParent", "ActionEnd");
		Parameters.mood = 69;
		Host.Drag ("Tomie2DParent", 3.5f, 3.5f);
		Host.Frames (1);
		Assert.Equal (70, Parameters.mood);
	}

	[Fact]
	public void ADropOnTheKitchenTellsTheAppItIsReadyForCooking ()
	{
		Room ();
		output.GetStringBuilder ().Clear ();
		Host.Drag ("Tomie2DParent", 0.5f, 2);
		Host.Frames (1);
		Assert.Contains ("native: ReadyForCooking", output.ToString ());
	}

	[Fact]
	public void WorkMakesProductsUntilTheBoxIsFullThenOpensTheProductView ()
	{
		Room ();
		// With rank 4 and mood 100, work starts with the character at (0, 0, -3).
		Send ("TManager", "LayoutCleaning", "4");
		Parameters.mood = 100;
		Host.Drag ("Tomie2DParent", -0.5f, -2.5f);
		Assert.True (Until (() => Parameters.isWorkFlag, 300));
		Assert.Equal (new Vector3 (0, 0, -3), Position ("Tomie2DParent"));
		// Seconds(7.3) runs 219 frames, which gives one product, the first box sprite and a mood
		// of 97 to 98.
		Seconds (7.3f);
		Assert.Single (Parameters.productItems);
		Assert.Equal ("ProductBox1", GameObject.Find ("ProductBox").GetComponent<SpriteRenderer> ().sprite.name);
		Assert.InRange (Parameters.mood, 97, 98);
		output.GetStringBuilder ().Clear ();
		// Work stops by itself once the box holds 20 products, within 4500 frames, and then shows
		// sprite ProductBox4 and opens the product view.
		Assert.True (Until (() => !Parameters.isWorkFlag, 30 * 150));
		Assert.Equal (20, Parameters.productItems.Count);
		Assert.Equal ("ProductBox4", GameObject.Find ("ProductBox").GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Contains ("native: OpenProductView [{\"ItemId\":", output.ToString ());
	}

	[Theory]
	[InlineData (60, 1001, "native: WarnBeforeWorking 1")]
	[InlineData (49, 0, "native: WarnBeforeWorking 2")]
	public void WorkIsRefusedWithProductsInTheBoxOrTooLittleMood (int mood, int product, string warning)
	{
		// A product already in the box gives warning 1 even at mood 60, and an empty box at mood
		// 49 gives warning 2; in both cases work never starts.
		PlayerPrefs.SetInt ("ProductBox1", product);
		Room ();
		Parameters.mood = mood;
		output.GetStringBuilder ().Clear ();
		Host.Drag ("Tomie2DParent", -0.5f, -2.5f);
		Host.Frames (300);
		Assert.Contains (warning, output.ToString ());
		Assert.False (Parameters.isWorkFlag);
	}

	[Fact]
	public void RandomLifeTakesTripsAndAnActionEndsAtActionEnd ()
	{
		Room ();
		// Random life gets up to 20000 frames to start a lying or candle trip and 3000 more to
		// switch to that action's controller; the ActionEnd event then restores the default
		// controller and clears both flags.
		Assert.True (Until (() => Data.isDoingLyingAction || Data.isDoingCandleAction, 20000));
		Assert.True (Until (() => !Data.isDefaultAnimatorController, 3000));
		Host.Play ("Tomie2DParent", "ActionEnd");
		Assert.True (Data.isDefaultAnimatorController);
		Assert.False (Data.isDoingLyingAction || Data.isDoingCandleAction);
	}
}
