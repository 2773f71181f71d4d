// The room scene, built in code as the scene file would hold it: every object the scripts find by
// name and every inspector field they read, with blank placeholder sprites and clips for the art.
using UnityEngine;

/// <summary>
/// Builds the room scene and provides the small builders that Kit also uses.
/// </summary>
public static class Room
{
	/// <summary>
	/// With a parent, the local rotation and scale are reset so that the child takes on the
	/// parent's. Without one, the local position is the world position.
	/// </summary>
	public static GameObject Make (string name, GameObject parent, Vector3 localPosition)
	{
		GameObject go = new GameObject (name);
		if (parent != null) {
			go.transform.parent = parent.transform;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}
		go.transform.localPosition = localPosition;
		return go;
	}

	public static Sprite Blank (string name)
	{
		// Every blank sprite is a new 100 by 100 texture with its pivot at the centre.
		Sprite sprite = Sprite.Create (new Texture2D (100, 100), new Rect (0, 0, 100, 100), new Vector2 (0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	/// <summary>
	/// The sprites are named by index. For example, Blanks("Cat", 3) gives Cat0, Cat1 and Cat2.
	/// </summary>
	public static Sprite[] Blanks (string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) {
			sprites [i] = Blank (name + i);
		}
		return sprites;
	}

	public static AudioClip Clip (string name)
	{
		AudioClip clip = new AudioClip ();
		clip.name = name;
		return clip;
	}

	public static BoxCollider Box (GameObject go, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static SpriteRenderer Picture (string name, GameObject parent, Vector3 position)
	{
		GameObject go = Make (name, parent, position);
		SpriteRenderer sr = go.AddComponent<SpriteRenderer> ();
		// The sprite takes the object's name, so Show prints sprite=<name> for it.
		sr.sprite = Blank (name);
		return sr;
	}

	static T Single<T> (string name) where T : Component
	{
		return Make (name, null, Vector3.zero).AddComponent<T> ();
	}

	static GameObject Area (string name, float x, float z, float sx, float sz)
	{
		// On the Ignore Raycast layer: a press goes through the area to what stands in it.
		GameObject area = Make (name, null, new Vector3 (x, 0, z));
		// The area is a trigger 0.5 high, centred on the floor at (x, 0, z). For example,
		// AreaCooking covers x from -0.5 to 1.5 and z from 1 to 3.
		area.layer = 2;
		area.AddComponent<ItemController> ();
		Box (area, new Vector3 (sx, 0.5f, sz), true);
		return area;
	}

	public static void Build ()
	{
		Engine.BeginLoad ();
		SODBAccess db = Single<SODBAccess> ("SODBAccess");
		db.tomieItems = Resources.Load<TomieItems> ("TomieItems");
		db.tomieRecords = Resources.Load<TomieRecords> ("TomieRecords");
		Single<TManager> ("TManager");
		Single<ParameterManager> ("ParameterManager");
		BGMManager bgm = Single<BGMManager> ("BGMManager");
		bgm.defaultAudioClip = Clip ("DefaultBGM");
		// The music source starts out holding the default clip.
		bgm.audio.clip = bgm.defaultAudioClip;
		Single<GetBGMController> ("GetBGMController");
		Single<AudioManager> ("AudioManager").audio.clip = Clip ("TapSE");
		Single<MoneySEManager> ("MoneySEManager").audio.clip = Clip ("MoneySE");

		// The camera rig looks down on the room; the camera's own axes are the screen's.
		GameObject rig = Make ("TomieCameraParent", null, Vector3.zero);
		// The rig is tilted down 30 degrees and turned 45 degrees; the camera stands 20 back along
		// the rig's own -z.
		rig.transform.rotation = Quaternion.Euler (30, 45, 0);
		GameObject cameraObject = Make ("TomieCamera", rig, new Vector3 (0, 0, -20));
		Camera cam = cameraObject.AddComponent<Camera> ();
		TomieCameraController cameraController = cameraObject.AddComponent<TomieCameraController> ();
		// Three camera sizes for the controller: 12, 9 and 6.
		cameraController.orthographicSize = new float[] { 12, 9, 6 };
		// The dummy starts where the camera is. The four edge dummies mark 9 up and down and 7
		// left and right in the rig's space.
		cameraController.dummy = Make ("CameraDummy", rig, new Vector3 (0, 0, -20));
		cameraController.dummyTop = Make ("DummyTop", rig, new Vector3 (0, 9, 0));
		cameraController.dummyLeft = Make ("DummyLeft", rig, new Vector3 (-7, 0, 0));
		cameraController.dummyBottom = Make ("DummyBottom", rig, new Vector3 (0, -9, 0));
		cameraController.dummyRight = Make ("DummyRight", rig, new Vector3 (7, 0, 0));

		// The floor is a 10 by 10 quad lying flat, its collider's x and y across the room.
		GameObject floor = Make ("Floor", null, Vector3.zero);
		// Turning 90 degrees about x maps the collider's local y onto world z, so the floor covers
		// x and z from -5 to 5. The walls stand at x = 5 and z = 5, on its edges.
		floor.transform.rotation = Quaternion.Euler (90, 0, 0);
		floor.layer = 20;
		Box (floor, new Vector3 (10, 10, 0), false);
		GameObject wallRight = Make ("WallRight", null, new Vector3 (5, 2.5f, 0));
		wallRight.layer = 21;
		Box (wallRight, new Vector3 (0.1f, 5, 10), false);
		GameObject wallBack = Make ("WallBack", null, new Vector3 (0, 2.5f, 5));
		wallBack.layer = 21;
		Box (wallBack, new Vector3 (10, 5, 0.1f), false);

		GameObject areaCooking = Area ("AreaCooking", 0.5f, 2, 2, 2);
		GameObject areaCleaning = Area ("AreaCleaning", 3.5f, 3.5f, 2.5f, 2.5f);
		Area ("AreaLying", 2.3f, -1, 2.5f, 2.5f);
		GameObject sitArea = Area ("SitArea", -0.5f, -2.5f, 2.5f, 4.2f);
		Area ("SitBackArea", 3.5f, -3.5f, 2, 2);
		GameObject areaMirror = Area ("AreaMirror", -3.5f, -1, 2.5f, 4.5f);
		Area ("AreaCandle", -3.5f, 3.5f, 1.5f, 1.5f);
		// SitPoint sits at the centre of SitArea, at (-0.5, 0, -2.5).
		GameObject sitPoint = Make ("SitPoint", sitArea, Vector3.zero);
		GameObject candle = Make ("Candle", null, new Vector3 (-3.5f, 0.5f, 3.5f));
		candle.AddComponent<SpriteRenderer> ().sprite = Blank ("Candle");
		// While inactive, the candle cannot be found by name through Host.Find, but the view
		// controller still holds a reference to it.
		candle.SetActive (false);

		// The character: the root walks, the 2D body turns to the camera, the heads sit on it.
		GameObject tomie = Make ("Tomie2DParent", null, Vector3.zero);
		TomieMainController main = tomie.AddComponent<TomieMainController> ();
		Tomie2DController view = tomie.AddComponent<Tomie2DController> ();
		TomieDataController data = tomie.GetComponent<TomieDataController> ();
		GameObject holder = Make ("Tomie2D", tomie, Vector3.zero);
		SpriteRenderer body = Picture ("Tomie2DBody", holder, Vector3.zero);
		Animator bodyAnimator = body.gameObject.AddComponent<Animator> ();
		bodyAnimator.runtimeAnimatorController = Resources.Load ("Tomie2DAnimator") as RuntimeAnimatorController;
		// The front and back heads both sit one unit above the body, as its children.
		GameObject head = Picture ("Tomie2DHead", body.gameObject, new Vector3 (0, 1, 0)).gameObject;
		head.AddComponent<Animator> ().runtimeAnimatorController = Resources.Load ("Tomie2DHeadAnimator") as RuntimeAnimatorController;
		GameObject headBack = Picture ("Tomie2DHeadBack", body.gameObject, new Vector3 (0, 1, 0)).gameObject;
		GameObject shadow = Make ("Tomie2DShadow", tomie, new Vector3 (0, 1.6f, 0));
		shadow.AddComponent<Projector> ();
		data.isNormalMode = true;
		data.tomie2DGameObject = body.gameObject;
		data.tomieAnimator = bodyAnimator;
		data.mainCtr = main;
		main.navMeshAgent = tomie.GetComponent<NavMeshAgent> ();
		main.navMeshAgent.speed = 1;
		main.tomieCamera = cam;
		main.floorGameObject = floor;
		main.tomie2D = holder;
		main.tomie2DGameObject = body.gameObject;
		main.tomieHeight = 2;
		main.tomie2DHead = head;
		main.tomie2DHeadBack = headBack;
		main.tomie2DShadowGameObject = shadow;
		main.sitPointGameObject = sitPoint;
		main.areaCleaning = areaCleaning;
		main.areaCooking = areaCooking;
		main.areaClothing = areaMirror;
		main.tomie2DBodySprite = body;
		view.tomieCamera = cam;
		view.tomieCameraParent = rig;
		view.tomie2DHead = head;
		view.tomie2DHeadBack = headBack;
		view.tomie2DGameObject = body.gameObject;
		view.tomie2DBody = body.gameObject;
		view.tomieMainController = main;
		view.candleGameObject = candle;
		view.tomie2DAnimator = bodyAnimator;

		// The furniture that ranks change, and the managers that draw it.
		main.objCleaning = Picture ("Cleaner", null, new Vector3 (4, 1, 4)).gameObject;
		main.objCooking = Picture ("Kitchen", null, new Vector3 (0.5f, 1, 3)).gameObject;
		main.objClothing = Picture ("Closet", null, new Vector3 (-4, 1, -1)).gameObject;
		// Each manager draws onto the same SpriteRenderer that main holds as its furniture object,
		// choosing from five sprites.
		CleaningManager cleaning = Single<CleaningManager> ("CleaningManager");
		cleaning.spriteRenderer = main.objCleaning.GetComponent<SpriteRenderer> ();
		cleaning.sprite = Blanks ("Cleaner", 5);
		CookingManager cooking = Single<CookingManager> ("CookingManager");
		cooking.spriteRenderer = main.objCooking.GetComponent<SpriteRenderer> ();
		cooking.sprite = Blanks ("Kitchen", 5);
		ClothingManager clothing = Single<ClothingManager> ("ClothingManager");
		clothing.spriteRenderer = main.objClothing.GetComponent<SpriteRenderer> ();
		clothing.sprite = Blanks ("Closet", 5);

		SpriteRenderer box = Picture ("ProductBox", null, new Vector3 (-1.5f, 0.5f, -4));
		// The collider makes the box pressable; ProductManager draws it from ten sprites, and
		// ProductScript sits on the same object.
		Box (box.gameObject, Vector3.one, false);
		ProductManager products = box.gameObject.AddComponent<ProductManager> ();
		products.spriteRenderer = box;
		products.sprite = Blanks ("ProductBox", 10);
		box.gameObject.AddComponent<ProductScript> ();
		main.objProduct = box.gameObject;

		GameObject recordPlayer = Picture ("record_player", null, new Vector3 (-2, 1, 4.5f)).gameObject;
		recordPlayer.AddComponent<Animator> ();
		GameObject recordQuad = Picture ("RecordQuad", recordPlayer, Vector3.zero).gameObject;
		// The collider is on the child RecordQuad, so presses land on RecordScript, not on the
		// record player's Animator object.
		Box (recordQuad, Vector3.one, false);
		recordQuad.AddComponent<RecordScript> ().tapIcon = Picture ("TapIcon", recordQuad, new Vector3 (0.2f, 0.7f, 0)).gameObject;

		GameObject poster = Picture ("poster", null, new Vector3 (1, 3, 5)).gameObject;
		Box (poster, Vector3.one, false);
		poster.AddComponent<PosterScript> ();
		SpriteRenderer cat = Picture ("cat", null, new Vector3 (-2, 0.5f, 4));
		CatManager catManager = cat.gameObject.AddComponent<CatManager> ();
		catManager.spriteRenderer = cat;
		catManager.sprite = Blanks ("Cat", 3);

		SpriteRenderer insect = Picture ("insect", null, Vector3.zero);
		// The insect starts out hidden but stays active with its collider, so it can still be
		// found by name and hit.
		insect.enabled = false;
		Box (insect.gameObject, Vector3.one, false);
		InsectManager insectManager = insect.gameObject.AddComponent<InsectManager> ();
		insectManager.tomieCamera = cam;
		insectManager.tomieCameraParent = rig;
		insectManager.animator = insect.gameObject.AddComponent<Animator> ();
		insectManager.insectEffect = Picture ("InsectEffect", insect.gameObject, Vector3.zero).gameObject;
		// The effect starts out inactive, under the insect.
		insectManager.insectEffect.SetActive (false);
		// Ends the load begun at the top of Build, after every reference has been wired.
		Engine.EndLoad ();
	}
}
