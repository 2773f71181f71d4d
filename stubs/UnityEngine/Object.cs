// Stand-in for the Unity engine's object model (see README): objects, game objects, components,
// transforms and behaviours, with messages and coroutines. Engine.cs runs the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull (Object o)
		{
			return ReferenceEquals (o, null) || o.destroyed;
		}

		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b)) {
				return IsNull (a) && IsNull (b);
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool (Object o)
		{
			return !IsNull (o);
		}

		public override bool Equals (object o)
		{
			// Equality here is by reference alone, so a destroyed object does not Equals null even
			// though == calls it null; Unity's Equals agrees with its ==.
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public static Object Instantiate (Object original)
		{
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component == null) {
				// Anything neither a GameObject nor a Component is copied field by field here,
				// private and NonSerialized fields included, with lists and arrays shared; Unity's
				// copy holds only serialized fields, in new lists and arrays.
				Object copy = (Object)original.MemberwiseClone ();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go != null ? go : component.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object> ();
			Engine.loading++;
			GameObject clone = source.CloneTree (map, null);
			Engine.loading--;
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map) {
				if (pair.Value is Component) {
					CopyFields (pair.Key, pair.Value, map);
				}
			}
			Engine.Awaken (clone);
			return go != null ? (Object)clone : (Object)map [component];
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate (original);
			GameObject go = clone as GameObject ?? ((Component)clone).gameObject;
			go.transform.position = position;
			go.transform.rotation = rotation;
			return clone;
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Instantiate ((Object)original);
		}

		// Unity copies serialized state: public and [SerializeField] fields, not [NonSerialized] ones
		// or delegates, with references inside the copied tree pointing at their copies.
		static bool Serialized (FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined (typeof(SerializeField), false)) && !f.IsDefined (typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom (f.FieldType);
		}

		static void CopyFields (object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType (); t != typeof(Object) && t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (Serialized (f)) {
						f.SetValue (to, Remap (f.GetValue (from), map));
					}
				}
			}
		}

		static object Remap (object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value != null && map.TryGetValue (value, out mapped)) {
				return mapped;
			}
			// Each Material met while copying is itself copied, so the clone gets its own material
			// named with (Clone); Unity's Instantiate leaves the copy using the same material.
			if (value is Material) {
				return Instantiate ((Material)value);
			}
			if (value is Array && value.GetType ().GetElementType ().IsSubclassOf (typeof(Object))) {
				Array array = (Array)((Array)value).Clone ();
				for (int i = 0; i < array.Length; i++) {
					array.SetValue (Remap (array.GetValue (i), map), i);
				}
				return array;
			}
			// Anything else, such as a List, an int array or a serializable class, is shared
			// between original and copy; Unity serializes those, so the copy gets its own.
			return value;
		}

		// As in Unity, the object goes at the end of the frame; until then it is still there.
		public static void Destroy (Object obj)
		{
			if (obj != null) {
				Engine.pending.Add (obj);
			}
		}

		/// <summary>
		/// No OnDisable or OnDestroy reaches the behaviours taken away here; Unity sends both.
		/// </summary>
		internal static void DestroyNow (Object obj)
		{
			if (obj == null) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null) {
				go.DestroyTree ();
				if (go.transform.parent != null) {
					go.transform.parent.children.Remove (go.transform);
				}
			} else if (obj is Component) {
				Component c = (Component)obj;
				c.gameObject.components.Remove (c);
				c.destroyed = true;
			} else {
				obj.destroyed = true;
			}
		}

		/// <summary>
		/// Does nothing here; Unity keeps the object through later scene loads, while Engine.Reset
		/// destroys it like any other.
		/// </summary>
		public static void DontDestroyOnLoad (Object target)
		{
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (GameObject go in GameObject.all) {
				if (go.activeInHierarchy) {
					Component c = go.GetComponent (type);
					if (c != null) {
						return c;
					}
				}
			}
			return null;
		}

		public static T[] FindObjectsOfType<T> () where T : Component
		{
			List<T> found = new List<T> ();
			foreach (GameObject go in GameObject.all) {
				if (go.activeInHierarchy) {
					found.AddRange (go.GetComponents<T> ());
				}
			}
			return found.ToArray ();
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return (T)FindObjectOfType (typeof(T));
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public enum Space
	{
		World
	}

	public class GameObject : Object
	{
		internal static List<GameObject> all = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		bool active = true;
		internal bool asset;
		public int layer;

		public GameObject (string name)
		{
			this.name = name;
			all.Add (this);
			AddComponent<Transform> ();
		}

		public Transform transform {
			get { return (Transform)components [0]; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (active == value) {
				return;
			}
			active = value;
			if (value) {
				Engine.Awaken (this);
			}
		}

		public static GameObject Find (string name)
		{
			foreach (GameObject go in all) {
				// A name is matched whole, so one holding a slash is not read as a path, unlike
				// Unity's Find, which then walks the hierarchy.
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in components) {
				if (type.IsInstanceOfType (c)) {
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T> () where T : Component
		{
			return (T)GetComponent (typeof(T));
		}

		public T[] GetComponents<T> () where T : Component
		{
			return components.FindAll (c => c is T).ConvertAll (c => (T)c).ToArray ();
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			T[] found = GetComponentsInChildren<T> ();
			return found.Length > 0 ? found [0] : null;
		}

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			List<T> found = new List<T> ();
			Collect (found);
			return found.ToArray ();
		}

		void Collect<T> (List<T> found) where T : Component
		{
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components) {
				if (c is T) {
					found.Add ((T)c);
				}
			}
			foreach (Transform child in transform) {
				child.gameObject.Collect (found);
			}
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public Component AddComponent (Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes (typeof(RequireComponent), true)) {
				if (GetComponent (require.type) == null) {
					AddComponent (require.type);
				}
			}
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			// Outside a load, on an active object, Engine.Awaken sends OnEnable again to each
			// enabled behaviour already here and on active children, not only the new one; Unity
			// sends Awake and OnEnable to the new component alone.
			Engine.Awaken (this);
			return c;
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour && !c.destroyed) {
					received |= ((MonoBehaviour)c).Receive (methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			}
		}

		internal GameObject CloneTree (Dictionary<object, object> map, Transform parent)
		{
			GameObject clone = new GameObject (name);
			clone.active = active;
			clone.layer = layer;
			map [this] = clone;
			map [transform] = clone.transform;
			foreach (Component c in components) {
				if (!(c is Transform)) {
					Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
					copy.gameObject = clone;
					clone.components.Add (copy);
					map [c] = copy;
				}
			}
			clone.transform.parentTransform = parent;
			if (parent != null) {
				parent.children.Add (clone.transform);
			}
			foreach (Transform child in transform) {
				child.gameObject.CloneTree (map, clone.transform);
			}
			return clone;
		}

		internal void DestroyTree ()
		{
			destroyed = true;
			all.Remove (this);
			foreach (Component c in components) {
				c.destroyed = true;
			}
			foreach (Transform child in transform.children.ToArray ()) {
				child.gameObject.DestroyTree ();
			}
		}

		public Renderer renderer {
			get { return GetComponent<Renderer> (); }
		}

		public Camera camera {
			get { return GetComponent<Camera> (); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource> (); }
		}

		public GUIText guiText {
			get { return GetComponent<GUIText> (); }
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
			internal set { owner = value; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public Transform transform {
			get { return gameObject.transform; }
		}

		public Renderer renderer {
			get { return GetComponent<Renderer> (); }
		}

		public Camera camera {
			get { return GetComponent<Camera> (); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource> (); }
		}

		public GUIText guiText {
			get { return GetComponent<GUIText> (); }
		}

		public Component GetComponent (Type type)
		{
			return gameObject.GetComponent (type);
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			return gameObject.GetComponentInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			return gameObject.GetComponentsInChildren<T> ();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3 (worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set {
				// The position it already has leaves the local one as it is, with no rounding drift.
				Vector3 p = position;
				if (value.x != p.x || value.y != p.y || value.z != p.z) {
					localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value);
				}
			}
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public Vector3 TransformPoint (Vector3 point)
		{
			return Quaternion.Rotate (rotation, Vector3.zero, Vector3.Scale (lossyScale, point), position);
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			Vector3 local = Quaternion.Rotate (Quaternion.Inverse (rotation), -position, point, Vector3.zero);
			Vector3 scale = lossyScale;
			return new Vector3 (local.x / scale.x, local.y / scale.y, local.z / scale.z);
		}

		public void Translate (Vector3 translation, Space relativeTo)
		{
			// relativeTo is not read; Space here holds World alone, and Unity's default Space.Self
			// is not offered.
			position += translation;
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				bool was = isEnabled;
				isEnabled = value;
				if (was != value) {
					OnEnabledChanged (value);
				}
			}
		}

		internal virtual void OnEnabledChanged (bool value)
		{
		}

		// Work the engine does for this component each frame, after the scripts' Update.
		internal virtual void EngineUpdate ()
		{
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine> ();

		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();

		internal MethodInfo FindMethod (string methodName)
		{
			string key = GetType ().FullName + ":" + methodName;
			MethodInfo found;
			if (!methods.TryGetValue (key, out found)) {
				for (Type t = GetType (); t != typeof(MonoBehaviour) && found == null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == methodName && m.GetParameters ().Length <= 1) {
							found = m;
							break;
						}
					}
				}
				methods [key] = found;
			}
			return found;
		}

		internal object Call (MethodInfo method, object value)
		{
			ParameterInfo[] parameters = method.GetParameters ();
			object[] args = parameters.Length == 0 ? null : new object[] { value };
			try {
				return method.Invoke (this, args);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			}
		}

		internal bool Receive (string methodName, object value)
		{
			MethodInfo method = FindMethod (methodName);
			if (method == null) {
				return false;
			}
			object result = Call (method, value);
			if (result is IEnumerator) {
				StartCoroutine ((IEnumerator)result, methodName);
			}
			return true;
		}

		internal override void OnEnabledChanged (bool value)
		{
			// Turning a behaviour off sends no OnDisable here, nor does SetActive (false); Unity
			// sends OnDisable in both cases.
			if (value && awoken && gameObject.activeInHierarchy) {
				Receive ("OnEnable", null);
			}
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return StartCoroutine (routine, null);
		}

		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			MethodInfo method = FindMethod (methodName);
			if (method == null) {
				Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartCoroutine ((IEnumerator)Call (method, value), methodName);
		}

		Coroutine StartCoroutine (IEnumerator routine, string methodName)
		{
			Coroutine coroutine = new Coroutine (this, routine, methodName);
			coroutines.Add (coroutine);
			coroutine.Step ();
			return coroutine;
		}

		public void StopCoroutine (string methodName)
		{
			foreach (Coroutine c in coroutines) {
				if (c.methodName == methodName) {
					c.stopped = true;
				}
			}
			coroutines.RemoveAll (c => c.stopped);
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine c in coroutines) {
				c.stopped = true;
			}
			coroutines.Clear ();
		}
	}

	public class Coroutine
	{
		MonoBehaviour owner;
		IEnumerator routine;
		internal string methodName;
		internal bool stopped;
		object waiting;

		internal Coroutine (MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.routine = routine;
			this.methodName = methodName;
			startedFrame = Time.frameCount;
		}

		internal int startedFrame;

		internal bool Ready {
			get {
				if (startedFrame == Time.frameCount) {
					return false;
				}
				if (waiting is WaitForSeconds) {
					return Time.time >= ((WaitForSeconds)waiting).until;
				}
				if (waiting is WWW) {
					return ((WWW)waiting).isDone;
				}
				// Any other yielded value, a Coroutine included, resumes on the next frame; Unity
				// waits for a yielded Coroutine to finish.
				return true;
			}
		}

		// Runs the routine to its next yield; an exception ends this coroutine only.
		internal void Step ()
		{
			bool more;
			try {
				more = routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (!more || stopped) {
				stopped = true;
				owner.coroutines.Remove (this);
				return;
			}
			waiting = routine.Current;
			if (waiting is WaitForSeconds) {
				((WaitForSeconds)waiting).until = Time.time + ((WaitForSeconds)waiting).seconds;
			}
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		internal float until;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class ScriptableObject : Object
	{	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type type;

		public RequireComponent (Type type)
		{
			this.type = type;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName)
		{
		}
	}
}
