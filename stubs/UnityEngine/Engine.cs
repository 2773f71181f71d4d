// Stand-in for the Unity engine's player loop (see README): the host side that a Unity build does
// itself. The player and the tests build a scene between BeginLoad and EndLoad, then run frames.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		internal static int loading;
		internal static List<Object> pending = new List<Object> ();
		static HashSet<string> inside = new HashSet<string> ();

		public static void BeginLoad ()
		{
			loading++;
		}

		// Awake and OnEnable for every active object built since BeginLoad, as a scene load does.
		public static void EndLoad ()
		{
			loading--;
			foreach (GameObject go in GameObject.all.ToArray ()) {
				if (go.transform.parent == null) {
					Awaken (go);
				}
			}
		}

		internal static void Awaken (GameObject go)
		{
			if (loading > 0 || go.asset || !go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed) {
					continue;
				}
				if (!b.awoken) {
					b.awoken = true;
					b.Receive ("Awake", null);
				}
				if (b.enabled && !b.destroyed) {
					b.Receive ("OnEnable", null);
				}
			}
			foreach (Transform child in go.transform) {
				Awaken (child.gameObject);
			}
		}

		static List<T> Live<T> () where T : Behaviour
		{
			return Object.FindObjectsOfType<T> ().Where (b => b.enabled).ToList ();
		}

		static bool Alive (Behaviour b)
		{
			return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		// One frame of dt seconds: Start, triggers, Update, the engine's components, coroutines,
		// LateUpdate and OnGUI.
		public static void Frame (float dt)
		{
			DestroyPending ();
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			// Behaviours made during a Start are started in the same frame, before any Update.
			List<MonoBehaviour> behaviours = Live<MonoBehaviour> ();
			for (bool starting = true; starting; behaviours = Live<MonoBehaviour> ()) {
				starting = false;
				foreach (MonoBehaviour b in behaviours) {
					if (!b.started && Alive (b)) {
						b.started = true;
						b.Receive ("Start", null);
						starting = true;
					}
				}
			}
			CheckTriggers ();
			foreach (MonoBehaviour b in behaviours) {
				if (Alive (b)) {
					b.Receive ("Update", null);
				}
			}
			foreach (Behaviour b in Live<Behaviour> ()) {
				if (!(b is MonoBehaviour)) {
					b.EngineUpdate ();
				}
			}
			foreach (GameObject go in GameObject.all.ToArray ()) {
				foreach (Component c in go.components.ToArray ()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null) {
						continue;
					}
					if (!go.activeInHierarchy || b.destroyed) {
						b.StopAllCoroutines ();
						continue;
					}
					foreach (Coroutine co in b.coroutines.ToArray ()) {
						if (!co.stopped && co.Ready) {
							co.Step ();
						}
					}
				}
			}
			foreach (MonoBehaviour b in behaviours) {
				if (Alive (b)) {
					b.Receive ("LateUpdate", null);
				}
			}
			GUILayout.labels.Clear ();
			foreach (MonoBehaviour b in Live<MonoBehaviour> ()) {
				b.Receive ("OnGUI", null);
			}
			GUILayout.pressed = null;
			Input.EndFrame ();
			DestroyPending ();
		}

		static void DestroyPending ()
		{
			while (pending.Count > 0) {
				Object obj = pending [0];
				pending.RemoveAt (0);
				Object.DestroyNow (obj);
			}
		}

		// A trigger box that a character controller's position has entered since the last frame
		// sends OnTriggerEnter to both objects.
		static void CheckTriggers ()
		{
			BoxCollider[] triggers = Object.FindObjectsOfType<BoxCollider> ().Where (b => b.isTrigger).ToArray ();
			CharacterController[] movers = Object.FindObjectsOfType<CharacterController> ();
			HashSet<string> now = new HashSet<string> ();
			foreach (BoxCollider trigger in triggers) {
				foreach (CharacterController mover in movers) {
					if (trigger.Contains (mover.transform.position)) {
						string key = trigger.GetHashCode () + ":" + mover.GetHashCode ();
						now.Add (key);
						if (!inside.Contains (key)) {
							trigger.gameObject.SendMessage ("OnTriggerEnter", mover, SendMessageOptions.DontRequireReceiver);
							mover.gameObject.SendMessage ("OnTriggerEnter", trigger, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			inside = now;
		}

		// The whole engine state back to an empty scene at time 0, with random numbers from a fixed
		// seed: a new start that plays the same each time.
		public static void Reset ()
		{
			foreach (GameObject go in GameObject.all.ToArray ()) {
				if (!go.destroyed) {
					go.DestroyTree ();
				}
			}
			GameObject.all.Clear ();
			pending.Clear ();
			Resources.Clear ();
			inside.Clear ();
			loading = 0;
			Time.time = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.Reset ();
			GUILayout.labels.Clear ();
			TouchScreenKeyboard.current = null;
			Application.quitting = false;
			Random.generator = new System.Random (7);
		}
	}
}
