/*
 * Sends the app's messages to TManager and checks what each leaves in Parameters, PlayerPrefs,
 * scene objects and console output. Each test calls Room, after saving any preference it needs at
 * the start.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class AppMessageTests : Scene
{
	[Fact]
	public void BuyingAnItemChargesItsPriceOnce ()
	{
		Room ();
		Parameters.money = 1000;
		Send ("TManager", "GetItem", "2001");
		// Item 2001 costs 300 here, 1000 - 300 = 700; a second buy answers Already Got and charges
		// nothing.
		Assert.Equal (700, Parameters.money);
		Assert.Contains ("Already Got", Send ("TManager", "GetItem", "2001"));
		Assert.Equal (700, Parameters.money);
	}

	[Fact]
	public void APremiumItemIsCountedAndPutInTheItemBoxUntilRemoved ()
	{
		Room ();
		Send ("TManager", "GetPremiumItem", "1002");
		Send ("TManager", "GetPremiumItem", "1002");
		// Two buys of 1002 count 2 and fill item box slots 1 and 2; removing index 0 clears slot
		// 1.
		Assert.Equal (2, PlayerPrefs.GetInt ("ItemCount1002"));
		Assert.Equal (1002, PlayerPrefs.GetInt ("ItemBox1"));
		Assert.Equal (1002, PlayerPrefs.GetInt ("ItemBox2"));
		Send ("TManager", "RemoveItemFromNative", "0");
		Assert.Equal (0, PlayerPrefs.GetInt ("ItemBox1"));
	}

	[Fact]
	public void LayoutsSetRanksSpritesEfficiencyAndRank ()
	{
		Room ();
		Send ("TManager", "LayoutCleaning", "3");
		Send ("TManager", "LayoutCooking", "2");
		Send ("TManager", "LayoutClothing", "4");
		Host.Frames (1);
		// Each sprite number is one below the level sent: cleaning 3 gives Cleaner2, cooking 2
		// Kitchen1, clothing 4 Closet3; they are checked after one frame.
		Assert.Equal ("Cleaner2", GameObject.Find ("Cleaner").GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal ("Kitchen1", GameObject.Find ("Kitchen").GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal ("Closet3", GameObject.Find ("Closet").GetComponent<SpriteRenderer> ().sprite.name);
		Assert.Equal (3, Parameters.efficiency);
		Assert.Equal (4, Parameters.rank);
		Assert.Equal (2, Parameters.cookingRank);
	}

	[Fact]
	public void BoostHoldsMoodAtOneHundredForSixMinutes ()
	{
		Room ();
		Send ("TManager", "StartBoost");
		Parameters.mood = 20;
		Assert.Equal (100, Parameters.mood);
		// Moving the boost start seven minutes back, past the six-minute boost, lets mood keep the
		// 20 it is set to.
		PlayerPrefs.SetString ("BoostStartTime", System.DateTime.Now.AddMinutes (-7).ToString (CultureInfo.InvariantCulture));
		Parameters.mood = 20;
		Assert.Equal (20, Parameters.mood);
	}

	[Fact]
	public void CookingStartsEatingAndRaisesMoodByTenPerRankPlusOne ()
	{
		Room ();
		Send ("TManager", "LayoutCooking", "1");
		Parameters.mood = 30;
		Send ("TManager", "ReceiveStartCooking", "1001");
		Assert.Equal ("Tomie2DEat", Body.runtimeAnimatorController.name);
		// With cooking rank 1, mood rises by 10 * (1 + 1) = 20, from 30 to 50.
		Assert.Equal (50, Parameters.mood);
		Assert.Equal (new Vector3 (3.2f, 0, -2.2f), Position ("Tomie2DParent"));
	}

	[Fact]
	public void AMoneyChangeEmptiesTheProductBox ()
	{
		// Saved before Room, so the product is already in the box when the scene starts.
		PlayerPrefs.SetInt ("ProductBox1", 1001);
		Room ();
		Send ("TManager", "ChangeMoneyFromNative");
		Assert.Empty (Parameters.productItems);
		Assert.Equal (0, PlayerPrefs.GetInt ("ProductBox1"));
		Send ("TManager", "SetProductBoxIndexFromNative");
		Assert.False (GameObject.Find ("ProductBox"));
	}

	[Fact]
	public void MusicAndSoundsFollowTheApp ()
	{
		Room ();
		AudioSource bgm = GameObject.Find ("BGMManager").audio;
		Animator recordPlayer = GameObject.Find ("record_player").GetComponent<Animator> ();
		Send ("TManager", "StopBGM");
		Assert.False (bgm.isPlaying);
		Assert.False (recordPlayer.GetBool ("IsBGM"));
		Send ("TManager", "PlayBGM");
		Assert.True (bgm.isPlaying && recordPlayer.GetBool ("IsBGM"));
		Send ("TManager", "StopBGM");
		Send ("TManager", "SetDefaultBGM");
		// SetDefaultBGM swaps the clip without starting it.
		Assert.False (bgm.isPlaying);
		Assert.Equal ("DefaultBGM", bgm.clip.name);
		Send ("TManager", "PlaySE");
		Assert.True (GameObject.Find ("AudioManager").audio.isPlaying);
		Send ("TManager", "PlayMoneySEFromNative");
		Assert.True (GameObject.Find ("MoneySEManager").audio.isPlaying);
		// The stub's Application.OpenURL writes the url line that this reply is expected to hold.
		Assert.Contains ("url: http://tomie-app.example/lp/", Send ("TManager", "GetTruth"));
	}

	[Fact]
	public void TheTutorialStopsTappingAndSeatsTheCharacter ()
	{
		Room ();
		Send ("TManager", "isTutorial", "true");
		// While the tutorial runs, taps are off and the body ends on the Tomie2DSit controller;
		// CloseInformation later turns tapping back on.
		Assert.False (TManager.Instance.isTappable);
		Assert.True (Until (() => Body.runtimeAnimatorController.name == "Tomie2DSit", 900));
		Send ("TManager", "isTutorial", "false");
		Assert.True (TManager.Instance.isTappable);
		Assert.True (Data.isDefaultAnimatorController);
		TManager.Instance.isTappable = false;
		Send ("TManager", "CloseInformation", "x");
		Assert.True (TManager.Instance.isTappable);
	}

	[Fact]
	public void OutOfTheGameTheCharacterIsHiddenAndItsPointsFollowIt ()
	{
		Room ();
		Send ("TManager", "isGame", "false");
		Assert.False (GameObject.Find ("Tomie2D"));
		Send ("TManager", "isGame", "true");
		Assert.True (GameObject.Find ("Tomie2D"));
		Camera cam = GameObject.Find ("TomieCamera").camera;
		Vector3 viewport = TManager.Instance.tomieViewportPoint ();
		Vector3 screen = TManager.Instance.tomieScreenPoint ();
		Assert.Equal (cam.WorldToViewportPoint (Position ("Tomie2DParent")), viewport);
		// The screen point is expected 75 pixels higher than the camera's own projection, to three
		// decimals.
		Assert.Equal (cam.WorldToScreenPoint (Position ("Tomie2DParent")).y + 75, screen.y, 3);
	}
}
