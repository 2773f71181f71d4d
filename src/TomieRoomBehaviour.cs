/*
 * Tracks touches on this object. While touched, a single-finger drag stores its delta, converted
 * from pixels by the object's world height, in preDeltaPos. After release, that value decays
 * toward zero at one unit per second. Start records the initial scale, position and half sizes,
 * and OnMouseDown records the tap time and mouse position.
 */
using UnityEngine;

public class TomieRoomBehaviour : MonoBehaviour
{
	public Camera TomieCamera;
	private Vector3 defScale;
	private Vector3 defPos;
	private float zoom = 1.0f;
	public float zoomMax = 5.0f;
	public float zoomMin = 1.0f;
	private float h;
	private float w;
	private float preDist;
	Vector3 preDeltaPos = Vector3.zero;
	private bool isTouch;
	private Vector3 preMousePos;
	private float tapTime;

	// Use this for initialization
	void Start ()
	{
		defScale = this.transform.localScale;
		defPos = this.transform.localPosition;
		// h and w are half the world-space size, so Screen.height / (h*2) is the number of screen
		// pixels per world unit of the object's height.
		this.h = this.transform.lossyScale.y / 2;
		this.w = this.transform.lossyScale.x / 2;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isTouch) {
			if (Input.touchCount == 2) {
			} else if (Input.touchCount > 0) {
				//d&d
				this.preDeltaPos = (Vector2)(Input.GetTouch (0).deltaPosition / (Screen.height / (h*2)));
			}
		} else {
			//inertarial move by d&d
			if(preDeltaPos.magnitude > 0.0f){
				preDeltaPos = Vector3.MoveTowards(preDeltaPos, Vector3.zero, 1.0f*Time.deltaTime);
			}
		}

	}
	
	void OnMouseDown ()
	{
		this.isTouch = true;
		this.preDist = -1.0f;
		
		float t = Time.time;
		if(t - tapTime < 0.3f){
		}
		tapTime = t;
		this.preMousePos = Input.mousePosition;
	}
	void OnMouseDrag ()
	{

	}
	void OnMouseUp ()
	{
		this.isTouch = false;
	}
}
