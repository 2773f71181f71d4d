// Each test starts the scene anew as the player does, with its own saved preferences and the
// printed output captured. Engine state is static, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Scene : IDisposable
{
	protected StringWriter output = new StringWriter ();
	protected string prefsFile = Path.Combine (Path.GetTempPath (), "prefs-" + Guid.NewGuid () + ".json");

	protected Scene ()
	{
		Console.SetOut (output);
		Engine.Reset ();
		PlayerPrefs.Load (prefsFile);
	}

	protected void Room ()
	{
		global::Room.Build ();
		Host.Frames (1);
	}

	protected void Kit ()
	{
		global::Kit.Build ();
		Host.Frames (1);
	}

	// The app's message, and the output it printed.
	protected string Send (string name, string method, string arg = null)
	{
		output.GetStringBuilder ().Clear ();
		object result = Host.SendApp (name, method, arg);
		Host.Frames (1);
		return result == null ? output.ToString () : result.ToString ();
	}

	protected static void Seconds (float seconds)
	{
		Host.Frames ((int)Math.Round (seconds * 30));
	}

	// Runs frames until the condition holds; false when it never did within the frames given.
	protected static bool Until (Func<bool> condition, int frames = 3000)
	{
		for (int i = 0; i < frames; i++) {
			if (condition ()) {
				return true;
			}
			Host.Frames (1);
		}
		return condition ();
	}

	protected static ParameterManager Parameters { get { return ParameterManager.Instance; } }

	protected static TomieDataController Data { get { return TomieDataController.Instance; } }

	protected static Animator Body { get { return GameObject.Find ("Tomie2DBody").GetComponent<Animator> (); } }

	protected static Vector3 Position (string name)
	{
		return GameObject.Find (name).transform.position;
	}

	public void Dispose ()
	{
		Console.SetOut (new StreamWriter (Console.OpenStandardOutput ()) { AutoFlush = true });
		File.Delete (prefsFile);
	}
}
