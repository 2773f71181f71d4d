/*
 * Covers records: buying them through app messages, a download that fails, playback as background
 * music right away or from the saved choice at start, and opening the record view from the player.
 * Send clears the captured output, delivers the message, runs one frame, and returns the message's
 * result if there is one, otherwise the printed text.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class RecordTests : Scene
{
	[Fact]
	public void BuyingRecordsChargesEachOnceShowsTheTapIconAndDownloadsThem ()
	{
		Room ();
		Parameters.money = 1000;
		// The first purchase goes through Host.SendApp directly and the second through Send;
		// together they take 500 of the 1000, set both statuses to 2 and show the tap icon.
		Host.SendApp ("TManager", "SendDownloadRecordId", "1");
		Send ("TManager", "SendDownloadRecordId", "2");
		Assert.Equal (500, Parameters.money);
		Assert.True (GameObject.Find ("TapIcon"));
		Assert.Equal (2, PlayerPrefs.GetInt ("RecordStatus1"));
		Assert.Equal (2, PlayerPrefs.GetInt ("RecordStatus2"));
		// Buying record 1 again returns Already Got and charges nothing.
		Assert.Contains ("Already Got", Send ("TManager", "SendDownloadRecordId", "1"));
		Assert.Equal (500, Parameters.money);
	}

	[Fact]
	public void ARecordWhoseBundleIsMissingStaysDownloading ()
	{
		string server = Directory.CreateTempSubdirectory ().FullName;
		// Pointing the server at an empty temporary directory leaves record 2's bundle missing, so
		// its status stays 1; finally clears the variable and removes the directory.
		Environment.SetEnvironmentVariable ("DOWNLOAD_SERVER", server);
		try {
			Room ();
			Send ("TManager", "SendDownloadRecordId", "2");
			Assert.Equal (1, PlayerPrefs.GetInt ("RecordStatus2"));
		} finally {
			Environment.SetEnvironmentVariable ("DOWNLOAD_SERVER", null);
			Directory.Delete (server);
		}
	}

	[Fact]
	public void AStartedRecordPlaysAsMusic ()
	{
		Room ();
		Send ("TManager", "SendStartRecordId", "1");
		AudioSource bgm = GameObject.Find ("BGMManager").audio;
		Assert.Equal ("First Record", bgm.clip.name);
		Assert.True (bgm.isPlaying);
		Assert.True (GameObject.Find ("record_player").GetComponent<Animator> ().GetBool ("IsBGM"));
	}

	[Fact]
	public void TheSavedRecordPlaysAtStartUnlessMusicIsOff ()
	{
		PlayerPrefs.SetInt ("CurrentRecord", 1);
		Room ();
		Host.Frames (1);
		Assert.Equal ("First Record", GameObject.Find ("BGMManager").audio.clip.name);
		Engine.Reset ();
		// Deleting the prefs file before the reload drops CurrentRecord, so only IsNotBGM applies
		// to the second build.
		File.Delete (prefsFile);
		PlayerPrefs.Load (prefsFile);
		PlayerPrefs.SetInt ("IsNotBGM", 1);
		Room ();
		Assert.False (GameObject.Find ("BGMManager").audio.isPlaying);
		Assert.False (GameObject.Find ("record_player").GetComponent<Animator> ().GetBool ("IsBGM"));
	}

	[Fact]
	public void AClickOnTheRecordPlayerOpensTheRecordViewAndHidesTheIcon ()
	{
		Room ();
		Send ("TManager", "SendDownloadRecordId", "1");
		Vector3 icon = Position ("TapIcon");
		Host.Frames (5);
		// The tap icon moves within five frames, and clicking the player hides it and leaves the
		// bought status at 2.
		Assert.NotEqual (icon, Position ("TapIcon"));
		output.GetStringBuilder ().Clear ();
		Host.Click ("RecordQuad");
		Assert.Contains ("native: OpenRecordView", output.ToString ());
		Assert.False (GameObject.Find ("TapIcon"));
		Assert.Equal (2, ParameterManager.Instance.recordBoughtStatus ());
	}
}
