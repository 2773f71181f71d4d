using UnityEngine;

public class CameraSlide : MonoBehaviour
{
	Camera cam;
	public float dist;
	public float sec = 1;
	public bool IsDestroy = true;
	public System.Action OnMoveEnd;
	bool isInit = false;
	float x = 0;
	
	void Awake ()
	{
		// Kept across scene loads so the slide can finish after a level change.
		DontDestroyOnLoad (this.gameObject);
		if (!(cam = this.GetComponent<Camera> ())) {
			Destroy (this);
		}
	}
	
	void Update ()
	{
		if (!isInit) {
			isInit = true;
			x = 1.1f;
			// Starts the viewport just off the right edge.
			cam.rect = new Rect (x, 0.0f, 1.0f, 1.0f);
		}
	}
	
	void LateUpdate ()
	{
		Debug.Log ("sec:" + sec);
		// Slides left by one full viewport width every sec seconds.
		x = x - Time.deltaTime / sec;
		// Past dist, the viewport snaps to full screen, the end callback runs once, and the camera
		// object is removed if IsDestroy is set.
		if (x < dist) {

			cam.rect = new Rect (0.0f, 0.0f, 1.0f, 1.0f);
			if (this.OnMoveEnd != null) {
				this.OnMoveEnd ();
			}
			if (this.IsDestroy) {
				Destroy (this.gameObject);
			}
			this.enabled = false;
		} else {
			cam.rect = new Rect (x, 0.0f, 1.0f, 1.0f);     
		}
	}
}
