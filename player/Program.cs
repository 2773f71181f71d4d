// The start: builds the room or the kit scene as Unity would load it, runs frames and reads the
// host's commands from standard input, one a line (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player's entry point: it builds one scene, then runs one command per input line until input
/// ends or the application quits.
/// </summary>
public static class Program
{
	public static int Main (string[] args)
	{
		// With no argument the room is built, and any other name besides room or kit exits with
		// code 2.
		string scene = args.Length > 0 ? args [0] : "room";
		if (scene == "room") {
			Room.Build ();
		} else if (scene == "kit") {
			Kit.Build ();
		} else {
			Console.Error.WriteLine ("usage: player room|kit");
			return 2;
		}
		// Pacing starts only after the scene is built, and one frame runs before the first command
		// is read.
		Host.paced = true;
		Host.Frames (1);
		string line;
		while (!Application.quitting && (line = Console.ReadLine ()) != null) {
			// The line is split into at most four words, and the fourth keeps the rest of the
			// line. For example, "send Obj Set hello world" gives w[3] = "hello world".
			string[] w = line.Trim ().Split (new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) {
				continue;
			}
			// A bad number, a missing word or an unknown object throws; the error is printed and
			// the next line is still read.
			try {
				Run (w, line.Trim ());
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message);
			}
		}
		return 0;
	}

	static float F (string s)
	{
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	static void Run (string[] w, string line)
	{
		switch (w [0]) {
		case "frames":
			Host.Frames (int.Parse (w [1]));
			break;
		case "click":
			Host.Click (w [1]);
			break;
		case "drag":
			Host.Drag (w [1], F (w [2]), F (w [3]));
			break;
		case "swipe":
			// Swipe and pan need five words, more than w holds, so the whole line is split on
			// single spaces. Repeated spaces would leave empty words there.
			string[] s = line.Split (' ');
			Host.Swipe (s [1], F (s [2]), F (s [3]), int.Parse (s [4]));
			break;
		case "pan":
			string[] p = line.Split (' ');
			Host.Pan (new Vector3 (F (p [1]), F (p [2]), 0), new Vector3 (F (p [3]), F (p [4]), 0));
			break;
		case "tap":
			Host.Tap (F (w [1]), F (w [2]));
			break;
		case "pinch":
			Host.Pinch (F (w [1]), F (w [2]));
			break;
		case "send":
			// A method that returns nothing gives null, so only real return values are printed.
			object result = Host.SendApp (w [1], w [2], w.Length > 3 ? w [3] : null);
			if (result != null) {
				Console.WriteLine (result);
			}
			Host.Frames (1);
			break;
		case "play":
			Host.Play (w [1], w [2]);
			break;
		case "pause":
			Host.Pause (true);
			break;
		case "resume":
			Host.Pause (false);
			break;
		case "type":
			// "type " is five characters long, so the text starts right after one space and keeps
			// its inner spaces. For example, "type hi there" types "hi there".
			Host.Type (line.Length > 5 ? line.Substring (5) : "");
			break;
		case "button":
			// "button " is seven characters long, so the rest of the line is the button's text.
			Host.Button (line.Length > 7 ? line.Substring (7) : "");
			break;
		case "show":
			Show ();
			break;
		case "quit":
			Application.Quit ();
			break;
		default:
			Console.WriteLine ("error: unknown command " + w [0]);
			break;
		}
	}

	static string F2 (params float[] values)
	{
		// Each value gets two decimals in the invariant culture. For example, F2(1, 0.5f) gives
		// "(1.00, 0.50)".
		return "(" + string.Join (", ", values.Select (v => v.ToString ("F2", CultureInfo.InvariantCulture))) + ")";
	}

	// Every active object with its position and what it shows where it differs from the default,
	// then the saved preferences.
	static void Show ()
	{
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform> ()) {
			string state = "";
			Quaternion q = t.rotation;
			// The rotation is printed only when it differs from identity, that is, when x, y or z
			// is nonzero.
			if (q.x != 0 || q.y != 0 || q.z != 0) {
				state += " rotation=" + F2 (q.x, q.y, q.z, q.w);
			}
			if (t.localScale != Vector3.one) {
				state += " scale=" + F2 (t.localScale.x, t.localScale.y, t.localScale.z);
			}
			foreach (Component c in t.gameObject.GetComponents<Component> ()) {
				// SpriteRenderer is tested before Renderer, so a sprite prints its name instead of
				// shown or hidden.
				if (c is SpriteRenderer) {
					SpriteRenderer sr = (SpriteRenderer)c;
					state += " sprite=" + (sr.sprite == null ? "none" : sr.sprite.name) + (sr.enabled ? "" : "(hidden)");
				} else if (c is Renderer) {
					state += ((Renderer)c).enabled ? " shown" : " hidden";
				} else if (c is Animator) {
					state += " animator=" + c;
				} else if (c is Camera) {
					Camera cam = (Camera)c;
					state += " size=" + cam.orthographicSize.ToString ("F2", CultureInfo.InvariantCulture);
					// The rect is printed only when the camera does not fill the whole screen,
					// which is (0, 0, 1, 1).
					if (cam.rect.x != 0 || cam.rect.y != 0 || cam.rect.width != 1 || cam.rect.height != 1) {
						state += " rect=" + F2 (cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height);
					}
				} else if (c is AudioSource) {
					AudioSource a = (AudioSource)c;
					state += " audio=" + (a.clip == null ? "none" : a.clip.name) + (a.isPlaying ? "(playing)" : "");
				} else if (c is GUIText) {
					GUIText text = (GUIText)c;
					// Newlines are escaped so that each object stays on one output line; the font
					// size is printed only when it is nonzero.
					state += " text=\"" + text.text.Replace ("\n", "\\n") + "\"" + (text.fontSize != 0 ? " fontSize=" + text.fontSize : "");
				}
				if (c is Renderer) {
					foreach (Material m in ((Renderer)c).materials) {
						Vector2 offset = m.mainTextureOffset;
						state += m.mainTexture != null ? " texture=" + m.mainTexture.name : "";
						state += offset.x != 0 || offset.y != 0 ? " offset=" + F2 (offset.x, offset.y) : "";
						// 2000 is the default Geometry queue, so only other queues are printed.
						state += m.renderQueue != 2000 ? " queue=" + m.renderQueue : "";
					}
				}
			}
			// One line per transform: its name, its world position, then the states gathered
			// above.
			Console.WriteLine (t.name + " " + t.position + state);
		}
		foreach (string label in GUILayout.labels) {
			Console.WriteLine ("gui: " + label);
		}
		foreach (var pair in PlayerPrefs.All ()) {
			Console.WriteLine ("pref: " + pair.Key + "=" + pair.Value);
		}
	}
}
