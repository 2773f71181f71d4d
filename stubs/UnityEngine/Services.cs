// Stand-in for the Unity engine's services (see README): time, log, saved preferences, screen,
// application, input, immediate GUI and the touch keyboard. The host sets input and presses buttons.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("error: " + message);
		}

		public static void LogException (Exception e)
		{
			Console.WriteLine ("exception: " + e.GetType ().Name + ": " + e.Message);
		}
	}

	// Kept in memory and written to a JSON file on Save; Load reads it back, as a new start does.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object> ();
		static string file = "PlayerPrefs.json";

		static PlayerPrefs ()
		{
			Load (file);
		}

		public static void Load (string path)
		{
			file = path;
			values.Clear ();
			if (File.Exists (path)) {
				foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>> (File.ReadAllText (path))) {
					values [pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32 () : pair.Value.GetString ();
				}
			}
		}

		public static int GetInt (string key)
		{
			object value;
			return values.TryGetValue (key, out value) && value is int ? (int)value : 0;
		}

		public static string GetString (string key)
		{
			object value;
			return values.TryGetValue (key, out value) && value is string ? (string)value : "";
		}

		public static void SetInt (string key, int value)
		{
			values [key] = value;
		}

		public static void SetString (string key, string value)
		{
			values [key] = value;
		}

		public static void Save ()
		{
			File.WriteAllText (file, JsonSerializer.Serialize (values));
		}

		public static IEnumerable<KeyValuePair<string, object>> All ()
		{
			return new SortedDictionary<string, object> (values);
		}
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public enum RuntimePlatform
	{
		Android,
		LinuxPlayer
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool quitting;

		public static void OpenURL (string url)
		{
			Console.WriteLine ("url: " + url);
		}

		public static void Quit ()
		{
			quitting = true;
			Console.WriteLine ("quit");
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode
	{
		Escape
	}

	// The host sets the pointer and the touches before each frame.
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool pressed;
		static bool wasPressed;
		static Touch[] touches = new Touch[0];

		public static void SetMouse (Vector3 position, bool down)
		{
			mousePosition = position;
			pressed = down;
		}

		public static void SetTouches (params Touch[] current)
		{
			touches = current;
		}

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch (int index)
		{
			return touches [index];
		}

		public static bool GetMouseButton (int button)
		{
			return pressed;
		}

		public static bool GetMouseButtonDown (int button)
		{
			return pressed && !wasPressed;
		}

		public static bool GetMouseButtonUp (int button)
		{
			return !pressed && wasPressed;
		}

		// The touch panel has no keys.
		public static bool GetKeyDown (KeyCode key)
		{
			return false;
		}

		internal static void EndFrame ()
		{
			wasPressed = pressed;
		}

		internal static void Reset ()
		{
			mousePosition = Vector3.zero;
			pressed = wasPressed = false;
			touches = new Touch[0];
		}
	}

	// Labels drawn in the last OnGUI pass; a button answers true in the frame the host pressed it.
	public static class GUILayout
	{
		public static List<string> labels = new List<string> ();
		public static string pressed;

		public static void Label (string text)
		{
			labels.Add (text);
		}

		public static bool Button (string text)
		{
			labels.Add ("[" + text + "]");
			return text == pressed;
		}

		public static void BeginHorizontal ()
		{
		}

		public static void EndHorizontal ()
		{
		}
	}

	// The keyboard the host types into: Open shows it, the host sets its text.
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard current;
		public string text;
		public bool active = true;

		public static TouchScreenKeyboard Open (string text)
		{
			current = new TouchScreenKeyboard ();
			current.text = text;
			return current;
		}
	}
}
