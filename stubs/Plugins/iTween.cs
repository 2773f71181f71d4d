// Stand-in for the iTween tweening plugin (see README), written from its callers: MoveTo, MoveBy,
// RotateBy and ValueTo. Each tween is an iTween component on its target that eases over the frames
// and calls onupdate and oncomplete on the target by SendMessage.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string type;
	Hashtable args;
	object from;
	object to;
	float time = 1;
	float delay;
	float elapsed;
	bool pingPong;
	bool forward = true;
	bool begun;
	bool stopped;

	public static Hashtable Hash (params object[] pairs)
	{
		Hashtable table = new Hashtable ();
		// An odd last item is dropped here; iTween's Hash logs an error and returns null instead.
		for (int i = 0; i + 1 < pairs.Length; i += 2) {
			table [pairs [i]] = pairs [i + 1];
		}
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args)
	{
		Launch (target, "move", args);
	}

	public static void MoveBy (GameObject target, Hashtable args)
	{
		Launch (target, "moveby", args);
	}

	public static void RotateBy (GameObject target, Hashtable args)
	{
		Launch (target, "rotateby", args);
	}

	public static void ValueTo (GameObject target, Hashtable args)
	{
		Launch (target, "value", args);
	}

	// A new move or rotation replaces the one of the same kind already running on the target;
	// value tweens run side by side.
	static void Launch (GameObject target, string type, Hashtable args)
	{
		if (type != "value") {
			foreach (iTween running in target.GetComponents<iTween> ()) {
				if (running.type == type) {
					running.stopped = true;
					Destroy (running);
				}
			}
		}
		iTween tween = target.AddComponent<iTween> ();
		tween.type = type;
		tween.args = new Hashtable (System.StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry entry in args) {
			tween.args [entry.Key] = entry.Value;
		}
		tween.time = Number (tween.args ["time"], 1);
		tween.delay = Number (tween.args ["delay"], 0);
		// Only pingPong repeats here; loop plays once, as none does, unlike iTween.
		tween.pingPong = "pingPong".Equals (tween.args ["looptype"]);
	}

	static float Number (object value, float fallback)
	{
		return value == null ? fallback : System.Convert.ToSingle (value);
	}

	void Begin ()
	{
		begun = true;
		if (type == "value") {
			from = args ["from"];
			to = args ["to"];
		} else if (type == "move") {
			from = transform.position;
			to = (Vector3)args ["position"];
		} else {
			Vector3 amount = new Vector3 (Number (args ["x"], 0), Number (args ["y"], 0), Number (args ["z"], 0));
			if (type == "moveby") {
				from = transform.localPosition;
				to = transform.localPosition + amount;
			} else {
				from = Vector3.zero;
				to = amount * 360;
				args ["start"] = transform.localRotation;
			}
		}
		if (args ["speed"] != null && !(from is float)) {
			time = Vector3.Distance ((Vector3)from, (Vector3)to) / Number (args ["speed"], 1);
		}
	}

	void Update ()
	{
		if (stopped) {
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed < delay) {
			return;
		}
		if (!begun) {
			Begin ();
		}
		float t = time <= 0 ? 1 : Mathf.Clamp ((elapsed - delay) / time, 0, 1);
		Apply (Ease ((string)args ["easetype"], forward ? t : 1 - t));
		if (t < 1) {
			return;
		}
		if (pingPong) {
			forward = !forward;
			elapsed = delay;
			return;
		}
		stopped = true;
		Destroy (this);
		if (args ["oncomplete"] != null) {
			gameObject.SendMessage ((string)args ["oncomplete"], args ["oncompleteparams"]);
		}
	}

	void Apply (float p)
	{
		object value;
		if (from is float) {
			value = (float)from + ((float)to - (float)from) * p;
		} else {
			value = (Vector3)from + ((Vector3)to - (Vector3)from) * p;
		}
		if (type == "move") {
			transform.position = (Vector3)value;
		} else if (type == "moveby") {
			transform.localPosition = (Vector3)value;
		} else if (type == "rotateby") {
			Vector3 angles = (Vector3)value;
			transform.localRotation = (Quaternion)args ["start"] * Quaternion.Euler (angles.x, angles.y, angles.z);
		} else if (args ["onupdate"] != null) {
			gameObject.SendMessage ((string)args ["onupdate"], value);
		}
	}

	static float Ease (string easetype, float t)
	{
		switch (easetype) {
		case "easeInOutCubic":
			return t < 0.5f ? 4 * t * t * t : 1 - (float)System.Math.Pow (-2 * t + 2, 3) / 2;
		case "easeInOutExpo":
			if (t == 0 || t == 1) {
				return t;
			}
			return t < 0.5f ? (float)System.Math.Pow (2, 20 * t - 10) / 2 : (2 - (float)System.Math.Pow (2, -20 * t + 10)) / 2;
		case "easeInOutBack":
			float c = 1.70158f * 1.525f;
			return t < 0.5f ? (float)(System.Math.Pow (2 * t, 2) * ((c + 1) * 2 * t - c)) / 2 : (float)(System.Math.Pow (2 * t - 2, 2) * ((c + 1) * (t * 2 - 2) + c) + 2) / 2;
		// Any other name, linear included, gets easeOutExpo, iTween's default; iTween itself has
		// many more curves, linear among them.
		default:
			return t == 1 ? 1 : 1 - (float)System.Math.Pow (2, -10 * t);
		}
	}
}
