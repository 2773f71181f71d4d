// The kit scene: the UI pieces and the samples beside the game, each as its code expects, with the
// prefabs that the scripts load by Resources path registered.
using UnityEngine;

/// <summary>
/// Builds the kit scene between Engine.BeginLoad and EndLoad, placing each group of samples around
/// its own x (0, 100, 200 up to 700) with its own camera, so that the groups lie far apart from
/// each other.
/// </summary>
public static class Kit
{
	/// <summary>
	/// Makes an object at (x, y, 0), relative to the parent when one is given and in world space
	/// otherwise.
	/// </summary>
	static GameObject Make (string name, GameObject parent, float x, float y)
	{
		return Room.Make (name, parent, new Vector3 (x, y, 0));
	}

	static Camera View (string name, float x)
	{
		// The camera is made at (x, 0) and then moved back to z -10, so that it stands in front of
		// the pieces, which all lie at z 0 unless moved.
		Camera cam = Make (name, null, x, 0).AddComponent<Camera> ();
		cam.transform.position = new Vector3 (x, 0, -10);
		cam.orthographicSize = 5;
		return cam;
	}

	// A pressable quad: a renderer, a collider, a button.
	static GameObject Button (string name, GameObject parent, float x, float y)
	{
		// The BoxCollider matters: Host finds the pressed object by raycasting colliders, so
		// without one a press reaches nothing and DefaultButton's OnMouseUpAsButton never fires.
		GameObject go = Make (name, parent, x, y);
		go.AddComponent<Renderer> ();
		Room.Box (go, Vector3.one, false);
		go.AddComponent<DefaultButton> ();
		return go;
	}

	static GUIText Label (string name, GameObject parent, string text)
	{
		GUIText label = Make (name, parent, 0, 0).AddComponent<GUIText> ();
		label.text = text;
		return label;
	}

	static void Dialog (string path, params string[] buttons)
	{
		// The dialog object takes its Resources path as its name, so a script that loads that path
		// gets this very object.
		GameObject dialog = Make (path, null, 0, 0);
		dialog.AddComponent<MessageDialog> ();
		Label ("Message", dialog, "");
		for (int i = 0; i < buttons.Length; i++) {
			// The buttons line up at x = i - 1 below the message. For three buttons that gives -1,
			// 0 and 1; a single button sits at -1.
			Button (buttons [i], dialog, i - 1, -1);
		}
		// Registered last, so the registered object already has its message label and all of its
		// buttons.
		Resources.Register (path, dialog);
	}

	static GameObject ListItem (string name, GameObject parent, string text)
	{
		// A list row is a pressable button stretched to 1.5 in height, with its text on a child
		// label that carries ListViewItemString.
		GameObject item = Button (name, parent, 0, 0);
		item.transform.localScale = new Vector3 (1, 1.5f, 1);
		item.AddComponent<ListChild> ();
		Label ("Label", item, text).gameObject.AddComponent<ListViewItemString> ();
		return item;
	}

	public static void Build ()
	{
		Engine.BeginLoad ();
		SODBAccess db = Make ("SODBAccess", null, 0, 0).AddComponent<SODBAccess> ();
		db.tomieItems = Resources.Load<TomieItems> ("TomieItems");
		Make ("ItemList", null, 0, 0).AddComponent<ItemList> ();
		Dialog ("OneDialog", "Positive");
		Dialog ("TwoDialog", "Positive", "Negative");
		Dialog ("ThreeDialog", "Positive", "Newtral", "Negative");
		// This row is not placed under any parent and has empty text; the album loads it by this
		// path.
		Resources.Register ("ListItemPrefab/AlbumListItem", ListItem ("AlbumListItem", null, ""));

		// The list: its camera, its items under List, stacked down by index from the view's top.
		Camera listCam = View ("ListView", 0);
		// The list camera sits 4 below the origin, looking down the rows under List, which start
		// at the origin.
		listCam.transform.position = new Vector3 (0, -4, -10);
		ListView listView = listCam.gameObject.AddComponent<ListView> ();
		listView.num = 5;
		listView.lvCam = listCam;
		AlbumListScript album = listCam.gameObject.AddComponent<AlbumListScript> ();
		// The textures are named so that Show prints texture=unSetable or texture=doSetable for
		// whichever one the album puts on a row.
		album.unSetable = new Texture2D (64, 64);
		album.unSetable.name = "unSetable";
		album.doSetable = new Texture2D (64, 64);
		album.doSetable.name = "doSetable";
		GameObject list = Make ("List", null, 0, 0);
		// Three rows, ListItem0 to ListItem2, all at List's origin, with the text "Item 0" to
		// "Item 2".
		for (int i = 0; i < 3; i++) {
			ListItem ("ListItem" + i, list, "Item " + i);
		}

		// The GUI camera's pieces: dialog openers, the number picker, the texts, the cartoons.
		Camera gui = View ("GUICamera", 100);
		gui.gameObject.AddComponent<GUICAMERA_CONTROL> ().cam = gui;
		Make ("GUIAnchor", gui.gameObject, 1, 0);
		// The dialogs open at the origin at their opener's depth, there in front of the list.
		Button ("TestButton", null, 98, 4).AddComponent<TestScript> ().transform.localPosition = new Vector3 (98, 4, -1);
		Button ("TestButton1", null, 100, 4).AddComponent<TestScript1> ().transform.localPosition = new Vector3 (100, 4, -1);
		Button ("TestButton2", null, 102, 4).AddComponent<TestScript2> ().transform.localPosition = new Vector3 (102, 4, -1);
		GameObject picker = Make ("NumPicker", null, 100, 2);
		picker.AddComponent<NumPicker> ();
		// The arrows sit one unit to either side of the picker, and the Number label shows the
		// starting value of 10.
		Button ("Arrow_UP", picker, 1, 0);
		Button ("Arrow_DOWN", picker, -1, 0);
		GUIText number = Label ("Number", picker, "10");
		number.gameObject.AddComponent<InputText> ().guiCam = gui;
		GameObject texts = Make ("Texts", null, 100, 0);
		InputText inputText = Label ("InputText", texts, "The quick brown fox jumps over the dog").gameObject.AddComponent<InputText> ();
		inputText.guiCam = gui;
		// The two texts start with the same sentence but break lines at different lengths, 10 and
		// 15.
		inputText.autoBR = true;
		inputText.maxLengthInLine = 10;
		InputTextAddFix addFix = Label ("InputTextAddFix", texts, "The quick brown fox jumps over the dog").gameObject.AddComponent<InputTextAddFix> ();
		addFix.guiCam = gui;
		addFix.autoBR = true;
		addFix.maxLengthInLine = 15;
		Label ("InputTextOtherCam", texts, "The quick brown fox jumps over the dog").gameObject.AddComponent<InputTextOtherCam> ().guiCam = gui;
		GameObject space = Make ("InputSpace", null, 100, -1);
		Room.Box (space, Vector3.one, false);
		InputText spaceText = Label ("InputSpaceText", space, "").gameObject.AddComponent<InputText> ();
		spaceText.guiCam = gui;
		// The collider is on InputSpace, so a press there lands on it; "it" points to the text
		// that the press edits.
		space.AddComponent<InputSpace> ().it = spaceText;
		GameObject cartoon = Make ("Cartoon", null, 98, -3);
		cartoon.AddComponent<Renderer> ();
		// The cartoon's 2 by 2 collider has no depth, which still catches rays cast through the
		// GUI camera.
		Room.Box (cartoon, new Vector3 (2, 2, 0), false);
		cartoon.AddComponent<CartoonScript> ().cam = gui;
		GameObject multi = Make ("CartoonMulti", null, 102, -3);
		Room.Box (multi, new Vector3 (2, 2, 0), false);
		CartoonScriptMulti pages = multi.AddComponent<CartoonScriptMulti> ();
		pages.cam = gui;
		// Next and Prev are renderers one unit to either side, and Pages is the object that holds
		// the images.
		pages.pages = 4;
		pages.images = Make ("Pages", multi, 0, 0);
		pages.next = Make ("Next", multi, 1, 0).AddComponent<Renderer> ();
		pages.prev = Make ("Prev", multi, -1, 0).AddComponent<Renderer> ();

		// The nine-slice frame, the mask, the sliding camera, the second GUI camera.
		GameObject frame = Make ("NineSlice", null, 200, 0);
		NineSlice nine = frame.AddComponent<NineSlice> ();
		nine.width = 3;
		nine.height = 2;
		float[] sizes = { 20, 10, 20 };
		for (int i = 0; i < 9; i++) {
			SpriteRenderer part = Make ("Frame_" + i, frame, 0, 0).AddComponent<SpriteRenderer> ();
			// Column i % 3 sets the width and row i / 3 sets the height, each from sizes. For
			// example, part 0 is 20 by 20, part 4 is 10 by 10 and part 5 is 20 wide by 10 high.
			// Each sprite's pivot is its top-left corner.
			part.sprite = Sprite.Create (new Texture2D (20, 20), new Rect (0, 0, sizes [i % 3], sizes [i / 3]), new Vector2 (0, 1));
		}
		GameObject mask = Make ("Mask", null, 200, 3);
		// The mask renderer gets two materials, and Show prints both.
		mask.AddComponent<Renderer> ().materials = new Material[] { new Material (), new Material () };
		mask.AddComponent<Mask> ();
		Camera slide = View ("CameraSlide", 300);
		slide.gameObject.AddComponent<CameraSlide> ();
		Camera gui2 = View ("GUICamera2", 400);
		GUICAMERA_CONTROL_2 control2 = gui2.gameObject.AddComponent<GUICAMERA_CONTROL_2> ();
		control2.cam = gui2;
		control2.sType = GUICAMERA_CONTROL_2.ShowType.FILL_HOR;
		Make ("GUIPanel", gui2.gameObject, 0, 0);

		// The iTween samples, the bundle loads and the room behaviour.
		Make ("MoveSample", null, 500, 0).AddComponent<MoveSample> ();
		Make ("RotateSample", null, 500, 2).AddComponent<RotateSample> ();
		Make ("SampleInfo", null, 500, -2).AddComponent<SampleInfo> ();
		GameObject tomie = Make ("Tomie", null, 600, 0);
		tomie.AddComponent<Animator> ();
		CachingLoadExample load = Make ("CachingLoadExample", null, 600, 0).AddComponent<CachingLoadExample> ();
		load.BundleURL = "https://files.example/bundles/tomie.unity3d";
		load.tomie = tomie;
		CachingLoadExample loadAsset = Make ("CachingLoadExampleAsset", null, 600, 0).AddComponent<CachingLoadExample> ();
		// Both loaders use the same bundle URL; the second one also names an asset to load from
		// it.
		loadAsset.BundleURL = load.BundleURL;
		loadAsset.AssetName = "BundleProp";
		GameObject room = Make ("TomieRoom", null, 700, 0);
		// With a scale of 4, the unit box collider covers 4 by 4 around (700, 0), which the room
		// camera at x 700 looks at.
		room.transform.localScale = new Vector3 (4, 4, 1);
		Room.Box (room, Vector3.one, false);
		room.AddComponent<TomieRoomBehaviour> ().TomieCamera = View ("TomieRoomCamera", 700);
		// Ends the load begun at the top of Build; every object must be made before this call.
		Engine.EndLoad ();
	}
}
