/*
 * Drives the kit scene's UI pieces one test at a time: scrolling and click handling in the list
 * view, labels that fit, the album list, dialogs, the number picker, wrapped texts and keyboard
 * input, cartoon panels, the nine-slice frame, camera slides and stretching, the mask, moving
 * samples, bundles and the room behaviour. Each test builds the scene with the base class's Kit,
 * which also runs one frame. It then sends simulated input through Host and advances frames before
 * it reads positions, texts or the captured output. A trailing 3 on a float assert compares to
 * three decimal places.
 */
using UnityEngine;
using Xunit;

public class KitTests : Scene
{
	/// <summary>
	/// Looked up by name on each access, so it always reads the list's current transform; its local
	/// y moves as the list scrolls.
	/// </summary>
	static Transform List { get { return GameObject.Find ("List").transform; } }

	static GameObject Clone ()
	{
		// Each call makes a new album item instance, and Unity gives it a (Clone) suffix, which is
		// the name later lookups use to find it.
		return (GameObject)Object.Instantiate (Resources.Load ("ListItemPrefab/AlbumListItem"));
	}

	[Fact]
	public void TheListStacksItsItemsAndScrollsWithinItsBounds ()
	{
		Kit ();
		ListView listView = GameObject.Find ("ListView").GetComponent<ListView> ();
		// After one MouseDrag with no pointer movement the items are still stacked two units
		// apart, with ListItem1 at y = -2.
		listView.MouseDrag ();
		Assert.Equal (-2, GameObject.Find ("ListItem1").transform.localPosition.y, 3);
		GameObject inserted = Clone ();
		// Inserting at index 1 puts the new item in ListItem1's slot at -2 and, after a frame,
		// pushes ListItem1 down one step to -4, while the list itself stays at 0.
		listView.InsertItem (inserted, 1);
		Host.Frames (1);
		Assert.Equal (0, List.localPosition.y, 3);
		Assert.Equal (-2, inserted.transform.localPosition.y, 3);
		Assert.Equal (-4, GameObject.Find ("ListItem1").transform.localPosition.y, 3);
		// Five more items make the list taller than its view, so it can scroll; deleting the
		// inserted item moves ListItem1 back up to -2.
		for (int i = 0; i < 5; i++) {
			listView.AddItem (Clone ());
		}
		listView.DeleteItem (inserted);
		Host.Frames (1);
		Assert.Equal (-2, GameObject.Find ("ListItem1").transform.localPosition.y, 3);
		// A 600 px upward swipe over 6 frames leaves the list above 0 on release, and 20 more
		// frames bring it to rest at 6, its upper bound for this many items.
		Host.Swipe ("ListItem1", 0, 600, 6);
		float released = List.localPosition.y;
		Assert.True (released > 0);
		Host.Frames (20);
		Assert.Equal (6, List.localPosition.y, 3);
		// A pan far downward, from y 568 to -1500, ends with the list held at its lower bound 0.
		Host.Pan (new Vector3 (320, 568, 0), new Vector3 (320, -1500, 0));
		Assert.Equal (0, List.localPosition.y, 3);
		Host.Swipe ("ListItem1", 0, 120, 6);
		Host.Frames (20);
		float scrolled = List.localPosition.y;
		// A press held for 12 frames with no movement must not scroll, so the offset reached after
		// the 120 px swipe stays the same.
		Host.Swipe ("ListItem1", 0, 0, 12);
		Host.Frames (20);
		Assert.Equal (scrolled, List.localPosition.y, 3);
	}

	[Fact]
	public void AShortPressOnAnItemIsAClickAndALongDragIsNot ()
	{
		Kit ();
		Host.Click ("ListItem0");
		Assert.Contains ("ListItemClick!", output.ToString ());
		// Cleared so that the next check sees only what the swipe printed.
		output.GetStringBuilder ().Clear ();
		// A 300 px drag over 12 frames counts as a drag, so no click message is printed.
		Host.Swipe ("ListItem0", 0, -300, 12);
		Assert.DoesNotContain ("ListItemClick!", output.ToString ());
	}

	[Fact]
	public void EachLabelFitsItsItem ()
	{
		Kit ();
		ListViewItemString label = GameObject.Find ("ListItem0").GetComponentInChildren<ListViewItemString> ();
		Assert.Equal (28, label.guiText.fontSize);
		// 28 is the font size for the short initial text; the longer text makes the label shrink
		// its font to 10 so it stays within its item.
		label.setText ("A much longer label");
		Assert.Equal (10, label.guiText.fontSize);
	}

	[Fact]
	public void TheAlbumListsHeldItemsAndATapTogglesThem ()
	{
		// Saved before Kit builds the scene so the album picks them up; with these two counts set,
		// the list holds five ListChild entries.
		PlayerPrefs.SetInt ("ItemCount1003", 1);
		PlayerPrefs.SetInt ("ItemCount1004", 1);
		Kit ();
		ListChild[] entries = List.GetComponentsInChildren<ListChild> ();
		Assert.Equal (5, entries.Length);
		GameObject entry = GameObject.Find ("AlbumListItem(Clone)");
		Assert.Equal ("Glass Bead", entry.GetComponentInChildren<GUIText> ().text);
		// Each tap toggles the entry's texture, from doSetable to unSetable and back; the first
		// tap prints the chip's name with Status:2 and no exception.
		Host.Click ("AlbumListItem(Clone)");
		Assert.Equal ("unSetable", entry.renderer.material.mainTexture.name);
		Assert.Contains ("CL CHIP:Glass Bead, Status:2", output.ToString ());
		Assert.DoesNotContain ("exception", output.ToString ());
		Host.Click ("AlbumListItem(Clone)");
		Assert.Equal ("doSetable", entry.renderer.material.mainTexture.name);
		// The fifth entry is tapped at its screen point rather than by name, because every clone
		// has the same name.
		Vector3 second = Host.ScreenPoint (entries [4].gameObject);
		Host.Tap (second.x, second.y);
		Assert.Contains ("CL CHIP:Silver Ring, Status:2", output.ToString ());
	}

	[Fact]
	public void DialogsOpenWithTheirButtonsAndCloseOnAClick ()
	{
		Kit ();
		Host.Click ("TestButton1");
		Assert.Equal ("aiueo", GameObject.Find ("TwoDialog(Clone)").GetComponentInChildren<GUIText> ().text);
		Host.Click ("Negative");
		// Assert.False on a GameObject uses Unity's implicit bool, which is false for a missing or
		// destroyed object, so this checks that the dialog closed.
		Assert.False (GameObject.Find ("TwoDialog(Clone)"));
		Host.Click ("TestButton2");
		Host.Click ("Newtral");
		Assert.False (GameObject.Find ("ThreeDialog(Clone)"));
		// On the plain TestButton's dialog, Negative keeps the button, while Positive destroys the
		// button together with its dialog.
		Host.Click ("TestButton");
		Host.Click ("Negative");
		Assert.True (GameObject.Find ("TestButton"));
		Host.Click ("TestButton");
		Host.Click ("Positive");
		Assert.False (GameObject.Find ("TestButton"));
		Assert.False (GameObject.Find ("ThreeDialog(Clone)"));
	}

	[Fact]
	public void TheNumberPickerStepsWithinItsLimits ()
	{
		Kit ();
		Host.Click ("Arrow_UP");
		Host.Click ("Arrow_UP");
		// Two steps up read 30; four steps down end at 0 rather than below it, and 21 steps up
		// stop at 200.
		Assert.Equal ("30", GameObject.Find ("Number").guiText.text);
		for (int i = 0; i < 4; i++) {
			Host.Click ("Arrow_DOWN");
		}
		Assert.Equal ("0", GameObject.Find ("Number").guiText.text);
		for (int i = 0; i < 21; i++) {
			Host.Click ("Arrow_UP");
		}
		Assert.Equal ("200", GameObject.Find ("Number").guiText.text);
	}

	[Fact]
	public void TextsBreakIntoLinesOverTheirParentsAndTheKeyboardTypesIntoThem ()
	{
		Kit ();
		// Each text is wrapped to its parent's width, so the break points differ from object to
		// object; the literal ¥n in the second expected string is not a line break.
		Assert.Equal ("The quick \nbrown fox \njumps over\n the dog", GameObject.Find ("InputText").guiText.text);
		Assert.Equal ("The quick brown\n fox jumps over\n the dog¥naaaaaaaa", GameObject.Find ("InputTextAddFix").guiText.text);
		Assert.Equal ("The quick brown fox \njumps over the dog", GameObject.Find ("InputTextOtherCam").guiText.text);
		Camera gui = GameObject.Find ("GUICamera").camera;
		// InputText is placed at the viewport point of Texts as seen by the GUI camera.
		Assert.Equal (gui.WorldToViewportPoint (Position ("Texts")), Position ("InputText"));
		// Clicking the input area opens the touch keyboard, and typed text appears in
		// InputSpaceText.
		Host.Click ("InputSpace");
		Assert.NotNull (TouchScreenKeyboard.current);
		Host.Type ("hello");
		Assert.Equal ("hello", GameObject.Find ("InputSpaceText").guiText.text);
	}

	[Fact]
	public void CartoonsTurnOnAFlickAndSnapOnARelease ()
	{
		Kit ();
		Material panel = GameObject.Find ("Cartoon").renderer.material;
		// A 200 px flick turns the strip by a quarter of the texture; the next flick, though 400
		// px long, moves it only one more quarter, to 0.5.
		Host.Swipe ("Cartoon", -200, 0, 6);
		Host.Frames (10);
		Assert.Equal (0.25f, panel.mainTextureOffset.x, 3);
		Host.Swipe ("Cartoon", -400, 0, 12);
		Host.Frames (10);
		Assert.Equal (0.5f, panel.mainTextureOffset.x, 3);

		Transform pages = GameObject.Find ("Pages").transform;
		Renderer next = GameObject.Find ("Next").renderer;
		Renderer prev = GameObject.Find ("Prev").renderer;
		// On the first page only Next is shown; after one flick the pages move one unit left and
		// both arrows show.
		Assert.True (!prev.enabled && next.enabled);
		Host.Swipe ("CartoonMulti", -200, 0, 6);
		Host.Frames (20);
		Assert.Equal (-1, pages.localPosition.x, 3);
		Assert.True (prev.enabled && next.enabled);
		// A long 1500 px flick stops on the last page at -3 and goes no further, and there only
		// Prev is shown.
		Host.Swipe ("CartoonMulti", -1500, 0, 12);
		Host.Frames (30);
		Assert.Equal (-3, pages.localPosition.x, 3);
		Assert.True (prev.enabled && !next.enabled);
	}

	[Fact]
	public void TheNineSliceFrameIsLaidOutForItsSize ()
	{
		Kit ();
		// These values are the layout for the frame's starting size; AppllySize(4, 2) lays the
		// slices out again and moves Frame_2 to x 3.8.
		Assert.Equal (new Vector3 (2.8f, -1.8f, 0), GameObject.Find ("Frame_8").transform.localPosition);
		Assert.Equal (new Vector3 (26, 16, 1), GameObject.Find ("Frame_4").transform.localScale);
		GameObject.Find ("NineSlice").GetComponent<NineSlice> ().AppllySize (4, 2);
		Assert.Equal (new Vector3 (3.8f, 0, 0), GameObject.Find ("Frame_2").transform.localPosition);
	}

	[Fact]
	public void TheSlidingCameraComesInThenCallsBackAndGoes ()
	{
		Kit ();
		int ended = 0;
		// Both callbacks bump the same counter, so ended == 2 shows that each of the two slides
		// reported its end once.
		GameObject.Find ("CameraSlide").GetComponent<CameraSlide> ().OnMoveEnd = () => ended++;
		CameraSlide kept = GameObject.Find ("GUICamera").AddComponent<CameraSlide> ();
		// With IsDestroy false, this second slide stays on GUICamera and finishes with rect.x 0,
		// while the scene's own slide destroys its object.
		kept.IsDestroy = false;
		kept.OnMoveEnd = () => ended++;
		Host.Frames (10);
		// After 10 frames the scene's slide camera is still coming in, with rect.x between 0.1 and
		// 1.
		Assert.InRange (GameObject.Find ("CameraSlide").camera.rect.x, 0.1f, 1.0f);
		Assert.True (Until (() => !GameObject.Find ("CameraSlide"), 60));
		Host.Frames (5);
		Assert.Equal (2, ended);
		Assert.Equal (0, kept.camera.rect.x);
	}

	[Fact]
	public void GuiCamerasStretchTheirChildrenOnce ()
	{
		Kit ();
		float aspect = GameObject.Find ("GUICamera").camera.aspect;
		// After the first frame, the anchor's x and the panel's x scale both equal the camera
		// aspect.
		Assert.Equal (aspect, GameObject.Find ("GUIAnchor").transform.localPosition.x, 4);
		Assert.Equal (aspect, GameObject.Find ("GUIPanel").transform.localScale.x, 4);
		// Two more frames must not stretch them again, and by then the control component has been
		// removed from the camera.
		Host.Frames (2);
		Assert.Equal (aspect, GameObject.Find ("GUIAnchor").transform.localPosition.x, 4);
		Assert.Null (GameObject.Find ("GUICamera").GetComponent<GUICAMERA_CONTROL> ());
	}

	[Fact]
	public void TheMaskSetsTheQueuesOfItsMaterials ()
	{
		Kit ();
		Material[] materials = GameObject.Find ("Mask").renderer.materials;
		Assert.Equal (3000, materials [0].renderQueue);
		Assert.Equal (2000, materials [1].renderQueue);
	}

	[Fact]
	public void TheSamplesMoveAndRotateBackAndForthAndShowTheirInfo ()
	{
		Kit ();
		// Seconds(1.1) runs 33 frames; MoveSample is then at x 502, within one decimal, and one
		// second later it is back at 500.
		Seconds (1.1f);
		Assert.Equal (502, Position ("MoveSample").x, 1);
		Assert.NotEqual (Quaternion.identity, GameObject.Find ("RotateSample").transform.rotation);
		Seconds (1);
		Assert.Equal (500, Position ("MoveSample").x, 1);
		// The label shows the link in brackets, and pressing the button prints the same link with
		// a url: prefix.
		Assert.Contains ("[http://itween.pixelplacement.com]", GUILayout.labels);
		Host.Button ("http://itween.pixelplacement.com");
		Assert.Contains ("url: http://itween.pixelplacement.com", output.ToString ());
	}

	[Fact]
	public void BundlesGiveTheAnimatorControllerOrAnInstantiatedAsset ()
	{
		Kit ();
		// After two frames the animator has the bundle's controller and the bundle's prop has been
		// instantiated.
		Host.Frames (2);
		Assert.Equal ("Tomie2DMakeUp", GameObject.Find ("Tomie").GetComponent<Animator> ().runtimeAnimatorController.name);
		Assert.True (GameObject.Find ("BundleProp(Clone)"));
	}

	[Fact]
	public void TheRoomBehaviourKeepsADragsVelocityAndBringsItToRest ()
	{
		Kit ();
		// Reads the private preDeltaPos field by reflection; if the field is renamed, GetField
		// returns null and the test fails at GetValue.
		System.Reflection.FieldInfo velocity = typeof(TomieRoomBehaviour).GetField ("preDeltaPos", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		TomieRoomBehaviour room = GameObject.Find ("TomieRoom").GetComponent<TomieRoomBehaviour> ();
		// A 100 px swipe over 5 frames leaves a non-zero drag velocity, and 5 more frames bring it
		// to exactly zero.
		Host.Swipe ("TomieRoom", 0, 100, 5);
		Assert.True (((Vector3)velocity.GetValue (room)).magnitude > 0);
		Host.Frames (5);
		Assert.Equal (Vector3.zero, (Vector3)velocity.GetValue (room));
	}
}
