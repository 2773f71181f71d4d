/*
 * Checks panning with its glide, pinch zoom and double-tap zoom on the TomieCamera.
 */
using UnityEngine;
using Xunit;

public class CameraTests : Scene
{
	static Camera Cam { get { return GameObject.Find ("TomieCamera").camera; } }

	[Fact]
	public void APanStopsAtTheEdgeMarkersAndGlidesAfterRelease ()
	{
		Room ();
		Vector3 start = Cam.transform.position;
		Host.Pan (new Vector3 (360, 600, 0), new Vector3 (300, 600, 0));
		Vector3 released = Cam.transform.position;
		Assert.NotEqual (start, released);
		Host.Frames (10);
		Assert.NotEqual (released, Cam.transform.position);
		for (int i = 0; i < 5; i++) {
			// Five 560-pixel leftward drags push the view to its right edge, where DummyRight must
			// still show in the right fifth of the view.
			Host.Pan (new Vector3 (600, 600, 0), new Vector3 (40, 600, 0));
		}
		Assert.InRange (Cam.WorldToViewportPoint (Position ("DummyRight")).x, 0.8f, 1);
	}

	[Fact]
	public void APinchZoomsWithinTheSizes ()
	{
		Room ();
		Host.Pinch (100, 120);
		// 7.5 is 9 * 100 / 120; the far larger spreads after it expect the bounds 6 and 12.
		Assert.Equal (7.5f, Cam.orthographicSize, 2);
		Host.Pinch (100, 1000);
		Assert.Equal (6, Cam.orthographicSize, 2);
		Host.Pinch (1000, 100);
		Assert.Equal (12, Cam.orthographicSize, 2);
	}

	[Fact]
	public void ADoubleTapCyclesTheZoom ()
	{
		Room ();
		Vector3 home = Cam.transform.position;
		float[] sizes = { 6, 12, 9 };
		foreach (float size in sizes) {
			// Two taps at the screen centre, 640 / 2 and 1136 / 2; the sizes cycle 6, 12, 9 and
			// the camera ends where it started.
			Host.Tap (320, 568);
			Host.Tap (320, 568);
			Host.Frames (20);
			Assert.Equal (size, Cam.orthographicSize, 2);
		}
		Assert.Equal (home, Cam.transform.position);
	}
}
