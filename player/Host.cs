// The host's part of a Unity player: frames, the touch panel's pointer and touches sent to the
// object pressed, the app's messages (UnitySendMessage), pause and the keyboard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Host
{
	public const float Step = 1 / 30f;
	// The player's frames follow the clock, as on a phone; the tests run theirs at once.
	public static bool paced;
	static bool paused;
	static System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew ();
	static double due;

	// A paused game runs no script; its frames only let the time pass.
	public static void Frames (int count)
	{
		for (int i = 0; i < count && !Application.quitting; i++) {
			if (paced) {
				due = Math.Max (due, clock.Elapsed.TotalSeconds) + Step;
				Thread.Sleep (TimeSpan.FromSeconds (Math.Max (0, due - clock.Elapsed.TotalSeconds)));
			}
			if (!paused) {
				Engine.Frame (Step);
			}
		}
	}

	public static GameObject Find (string name)
	{
		GameObject go = GameObject.Find (name);
		if (go == null) {
			throw new ArgumentException ("no active object named " + name);
		}
		return go;
	}

	// The camera that shows the point: the first whose view holds it.
	static Camera CameraFor (Vector3 world)
	{
		foreach (Camera cam in UnityEngine.Object.FindObjectsOfType<Camera> ()) {
			Vector3 v = cam.WorldToViewportPoint (world);
			if (v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1) {
				return cam;
			}
		}
		return UnityEngine.Object.FindObjectOfType<Camera> ();
	}

	public static Vector3 ScreenPoint (GameObject go)
	{
		Vector3 p = CameraFor (go.transform.position).WorldToScreenPoint (go.transform.position);
		return new Vector3 (p.x, p.y, 0);
	}

	static void Pointer (Vector3 screen, bool down, TouchPhase phase, Vector2 delta)
	{
		Input.SetMouse (screen, down);
		Touch touch = new Touch ();
		touch.position = screen;
		touch.deltaPosition = delta;
		touch.phase = phase;
		Input.SetTouches (touch);
	}

	// The object under the screen point: the first collider that the ray hits through a camera
	// whose view holds the point, the given camera tried first.
	static GameObject Hit (Vector3 screen, Camera first)
	{
		List<Camera> cameras = UnityEngine.Object.FindObjectsOfType<Camera> ().ToList ();
		if (first != null) {
			cameras.Remove (first);
			cameras.Insert (0, first);
		}
		foreach (Camera cam in cameras) {
			Vector3 v = cam.ScreenToViewportPoint (screen);
			RaycastHit hit;
			if (v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1 && Physics.Raycast (cam.ScreenPointToRay (screen), out hit)) {
				return hit.transform.gameObject;
			}
		}
		return null;
	}

	static void Send (GameObject target, string message)
	{
		if (target) {
			target.SendMessage (message, null, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Press at the start, hold the pointer at each point of the path a frame, release. The object
	// pressed gets OnMouseDown, OnMouseDrag each frame it is held, OnMouseUp, and OnMouseUpAsButton
	// when released over it.
	static void Gesture (Camera cam, Vector3 start, params Vector3[] path)
	{
		GameObject target = Hit (start, cam);
		Pointer (start, true, TouchPhase.Began, Vector2.zero);
		Send (target, "OnMouseDown");
		Frames (1);
		Vector3 last = start;
		foreach (Vector3 p in path) {
			Pointer (p, true, p == last ? TouchPhase.Stationary : TouchPhase.Moved, p - last);
			last = p;
			Send (target, "OnMouseDrag");
			Frames (1);
		}
		Pointer (last, false, TouchPhase.Ended, Vector2.zero);
		Send (target, "OnMouseUp");
		if (target != null && Hit (last, cam) == target) {
			Send (target, "OnMouseUpAsButton");
		}
		Frames (1);
		Input.SetTouches ();
	}

	// A press held for a frame at the object's screen point, through the camera that shows it.
	public static void Click (string name)
	{
		GameObject go = Find (name);
		Vector3 at = ScreenPoint (go);
		Gesture (CameraFor (go.transform.position), at, at);
	}

	// Drag the object to the floor point x,z: held past the tap threshold, then moved there.
	public static void Drag (string name, float x, float z)
	{
		GameObject go = Find (name);
		Camera cam = CameraFor (go.transform.position);
		Vector3 start = ScreenPoint (go);
		Vector3 end = cam.WorldToScreenPoint (new Vector3 (x, 0, z));
		end.z = 0;
		Vector3[] path = new Vector3[12];
		for (int i = 0; i < path.Length; i++) {
			path [i] = i < 6 ? start + new Vector3 (1, 0, 0) : Vector3.Lerp (start, end, (i - 5) / 6f);
		}
		Gesture (cam, start, path);
	}

	public static void Swipe (string name, float dx, float dy, int frames)
	{
		GameObject go = Find (name);
		Vector3 start = ScreenPoint (go);
		Vector3[] path = new Vector3[frames];
		for (int i = 0; i < frames; i++) {
			path [i] = start + new Vector3 (dx, dy, 0) * ((i + 1f) / frames);
		}
		Gesture (CameraFor (go.transform.position), start, path);
	}

	// The pointer moved from one screen point to another, on whatever lies under it.
	public static void Pan (Vector3 from, Vector3 to)
	{
		Vector3[] path = new Vector3[10];
		for (int i = 0; i < path.Length; i++) {
			path [i] = Vector3.Lerp (from, to, (i + 1) / 10f);
		}
		Gesture (null, from, path);
	}

	public static void Tap (float x, float y)
	{
		Vector3 at = new Vector3 (x, y, 0);
		Gesture (null, at, at);
	}

	// Two fingers moving from d1 to d2 pixels apart about the screen's centre.
	public static void Pinch (float d1, float d2)
	{
		Vector2 c = new Vector2 (Screen.width / 2f, Screen.height / 2f);
		Input.SetMouse (c, false);
		for (int i = 0; i <= 10; i++) {
			float d = d1 + (d2 - d1) * i / 10f;
			Touch a = new Touch ();
			Touch b = new Touch ();
			a.position = c - new Vector2 (d / 2, 0);
			b.position = c + new Vector2 (d / 2, 0);
			a.phase = b.phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
			Input.SetTouches (a, b);
			Frames (1);
		}
		Input.SetTouches ();
		Frames (1);
	}

	// As UnitySendMessage: the method by name on the object's components, the argument converted
	// to its parameter, a property set through its set_ method; what it returns is given back.
	public static object SendApp (string name, string method, string arg)
	{
		foreach (MonoBehaviour b in Find (name).GetComponents<MonoBehaviour> ()) {
			for (Type t = b.GetType (); t != typeof(MonoBehaviour); t = t.BaseType) {
				MethodInfo m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault (x => x.Name == method || x.Name == "set_" + method);
				if (m == null) {
					continue;
				}
				ParameterInfo[] ps = m.GetParameters ();
				object[] args = ps.Length == 0 ? null : new object[] { Convert.ChangeType (arg, ps [0].ParameterType, CultureInfo.InvariantCulture) };
				try {
					return m.Invoke (b, args);
				} catch (TargetInvocationException e) {
					Debug.LogException (e.InnerException);
					return null;
				}
			}
		}
		Debug.LogError ("SendMessage " + method + " has no receiver!");
		return null;
	}

	public static void Pause (bool pause)
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<MonoBehaviour> ().Select (b => b.gameObject).Distinct ().ToArray ()) {
			go.SendMessage ("OnApplicationPause", pause, SendMessageOptions.DontRequireReceiver);
		}
		paused = pause;
		Frames (1);
	}

	public static void Type (string text)
	{
		if (TouchScreenKeyboard.current != null) {
			TouchScreenKeyboard.current.text = text;
		}
		Frames (1);
	}

	public static void Button (string text)
	{
		GUILayout.pressed = text;
		Frames (1);
	}

	public static void Play (string name, string state)
	{
		foreach (Animator a in Find (name).GetComponentsInChildren<Animator> ()) {
			if (a.runtimeAnimatorController != null) {
				a.Play (state);
				break;
			}
		}
		Frames (1);
	}
}
