/*
 * Once at start, multiplies each direct child's local x by the camera aspect so horizontal
 * placements scale with screen shape, then removes this component.
 */
using UnityEngine;


/// <summary>
/// GUICAMERAのCHILD借景点の調整
/// オープニング限定
/// </summary>
public class GUICAMERA_CONTROL : MonoBehaviour
{
	float aspectRatio;
	public Camera cam;
	
	void Start ()
	{
		foreach (Transform tr in this.transform) {
			Vector3 pPos = tr.localPosition;
			pPos.x = pPos.x * cam.aspect;
			tr.localPosition = pPos;
		}
		Destroy (this);
	}
	
	void Update ()
	{
		if (Application.platform.Equals (RuntimePlatform.Android) && Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit ();
		}
	}

}
