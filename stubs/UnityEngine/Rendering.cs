// Stand-in for the Unity engine's cameras, renderers, animators, audio, GUI text, resources and
// downloads (see README). Nothing is drawn or heard: each member keeps the state that a frame would
// show, computed from its input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	// Orthographic only: the view is 2 * orthographicSize high around the camera's position.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect (0, 0, 1, 1);

		public float aspect {
			get { return (Screen.width * rect.width) / (Screen.height * rect.height); }
		}

		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 local = Quaternion.Rotate (Quaternion.Inverse (transform.rotation), -transform.position, position, Vector3.zero);
			return new Vector3 (local.x / (2 * orthographicSize * aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 v = WorldToViewportPoint (position);
			return new Vector3 (Screen.width * (rect.x + v.x * rect.width), Screen.height * (rect.y + v.y * rect.height), v.z);
		}

		public Vector3 ScreenToViewportPoint (Vector3 position)
		{
			return new Vector3 ((position.x / Screen.width - rect.x) / rect.width, (position.y / Screen.height - rect.y) / rect.height, position.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint (position);
			Vector3 local = new Vector3 ((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, position.z);
			return Quaternion.Rotate (transform.rotation, Vector3.zero, local, transform.position);
		}

		public Ray ScreenPointToRay (Vector3 position)
		{
			return new Ray (ScreenToWorldPoint (new Vector3 (position.x, position.y, 0)), transform.forward);
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// The width and height are ignored and no pixels are kept, whereas Unity's constructor
		/// allocates a texture of that size.
		/// </summary>
		public Texture2D (int width, int height)
		{
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public int renderQueue = 2000;
	}

	public class Sprite : Object
	{
		public Rect rect;

		/// <summary>
		/// Only the rect is kept; the texture and pivot are dropped, while a Unity sprite keeps
		/// both.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite ();
			sprite.rect = rect;
			return sprite;
		}
	}

	// Each renderer holds its own materials, as Unity's renderer.material(s) give.
	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField]
		Material[] materialArray = { new Material () };

		public Material material {
			get { return materialArray [0]; }
			set { materialArray [0] = value; }
		}

		public Material[] materials {
			get { return materialArray; }
			set { materialArray = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Projector : Behaviour
	{
		public float aspectRatio = 1;
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		string state;

		internal AnimatorStateInfo (string state)
		{
			this.state = state;
		}

		public bool IsName (string name)
		{
			return name == state || name == "Base Layer." + state;
		}
	}

	// A new controller starts in the state of its own name; other states are reached by Play, as
	// the host plays the controller's animations.
	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		string state = "";
		Dictionary<string, object> parameters = new Dictionary<string, object> ();

		public RuntimeAnimatorController runtimeAnimatorController {
			get { return controller; }
			set {
				controller = value;
				parameters.Clear ();
				state = value == null ? "" : value.name;
			}
		}

		public void SetBool (string name, bool value)
		{
			parameters [name] = value;
		}

		public bool GetBool (string name)
		{
			object value;
			return parameters.TryGetValue (name, out value) && (bool)value;
		}

		public void SetInteger (string name, int value)
		{
			parameters [name] = value;
		}

		/// <summary>
		/// The trigger stays true until it is set again, whereas Unity resets a trigger once a
		/// transition consumes it.
		/// </summary>
		public void SetTrigger (string name)
		{
			parameters [name] = true;
		}

		public void Play (string stateName)
		{
			state = stateName.Replace ("Base Layer.", "");
		}

		/// <summary>
		/// The layer index is ignored and the one state is returned for every layer, unlike Unity,
		/// where each layer has its own state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			return new AnimatorStateInfo (state);
		}

		public override string ToString ()
		{
			string shown = "";
			foreach (KeyValuePair<string, object> p in parameters) {
				shown += " " + p.Key + "=" + p.Value;
			}
			return (controller == null ? "none" : controller.name) + ":" + state + shown;
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		bool playing;
		float oneShotUntil = -1;

		public bool isPlaying {
			get { return playing || Time.time < oneShotUntil; }
		}

		public void Play ()
		{
			playing = clip != null;
		}

		public void Stop ()
		{
			playing = false;
		}

		public void PlayOneShot (AudioClip shot)
		{
			if (shot != null) {
				oneShotUntil = Time.time + shot.length;
			}
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}

	// Assets by path: prefabs the host registers, blank *.controller files, and *.json tables that
	// fill the ScriptableObject type asked for, from the Resources folder beside the build.
	public static class Resources
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static void Register (string path, GameObject prefab)
		{
			MarkAsset (prefab);
			assets [path] = prefab;
		}

		internal static void MarkAsset (GameObject go)
		{
			go.asset = true;
			GameObject.all.Remove (go);
			foreach (Transform child in go.transform) {
				MarkAsset (child.gameObject);
			}
		}

		internal static void Clear ()
		{
			assets.Clear ();
		}

		public static Object Load (string path)
		{
			return Load (path, typeof(Object));
		}

		public static T Load<T> (string path) where T : Object
		{
			return Load (path, typeof(T)) as T;
		}

		public static Object Load (string path, Type type)
		{
			Object found;
			if (assets.TryGetValue (path, out found)) {
				return found;
			}
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			if (File.Exists (file + ".controller")) {
				found = new RuntimeAnimatorController ();
			} else if (File.Exists (file + ".json") && type.IsSubclassOf (typeof(ScriptableObject))) {
				JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
				found = (Object)JsonSerializer.Deserialize (File.ReadAllText (file + ".json"), type, options);
			} else {
				return null;
			}
			found.name = Path.GetFileName (path);
			assets [path] = found;
			return found;
		}
	}

	public static class Caching
	{
		public static bool ready {
			// Always true here; Unity reports whether its cache is actually ready.
			get { return true; }
		}
	}

	// A bundle file lists its assets, one "Type Name" a line; the first is the main asset.
	public class AssetBundle
	{
		string[] lines;

		internal AssetBundle (string[] lines)
		{
			this.lines = lines;
		}

		public Object mainAsset {
			get { return Make (lines [0]); }
		}

		public Object Load (string name)
		{
			foreach (string line in lines) {
				if (line.Substring (line.IndexOf (' ') + 1) == name) {
					return Make (line);
				}
			}
			return null;
		}

		static Object Make (string line)
		{
			string type = line.Substring (0, line.IndexOf (' '));
			string name = line.Substring (line.IndexOf (' ') + 1);
			Object asset;
			if (type == "GameObject") {
				GameObject go = new GameObject (name);
				Resources.MarkAsset (go);
				asset = go;
			} else {
				asset = (Object)Activator.CreateInstance (typeof(Object).Assembly.GetType ("UnityEngine." + type));
			}
			asset.name = name;
			return asset;
		}

		/// <summary>
		/// Does nothing, unlike Unity, which unloads the bundle and, when asked, the objects loaded
		/// from it.
		/// </summary>
		public void Unload (bool unloadAllLoadedObjects)
		{
		}
	}

	// The download server is a folder: DOWNLOAD_SERVER names it, else the server folder beside
	// the build. A URL is looked up there by its file name; a missing file is a failed download.
	public class WWW : IDisposable
	{
		public string error;
		public string text = "";
		public AssetBundle assetBundle;
		public bool isDone = true;

		public static WWW LoadFromCacheOrDownload (string url, int version)
		{
			WWW www = new WWW ();
			string path = url.Split ('?') [0];
			string server = Environment.GetEnvironmentVariable ("DOWNLOAD_SERVER") ?? Path.Combine (AppContext.BaseDirectory, "server");
			string file = Path.Combine (server, path.Substring (path.LastIndexOf ('/') + 1));
			if (path.Length == 0 || !File.Exists (file)) {
				www.error = "404 Not Found: " + url;
			} else {
				www.text = File.ReadAllText (file);
				www.assetBundle = new AssetBundle (File.ReadAllLines (file));
			}
			return www;
		}

		/// <summary>
		/// Releases nothing, whereas Unity's Dispose frees the download.
		/// </summary>
		public void Dispose ()
		{
		}
	}
}
