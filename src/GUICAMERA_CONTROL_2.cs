/*
 * Adjusts each direct child once at start according to sType, then removes this component.
 * FILL_HOR multiplies the whole local scale by the camera aspect, while HOR_FIT multiplies only
 * the local x position.
 */
using UnityEngine;

public class GUICAMERA_CONTROL_2 : MonoBehaviour
{
	public enum ShowType
	{
		FILL_HOR,
		HOR_FIT
	}

	float aspectRatio;
	public ShowType sType;
	public Camera cam;

	void Start ()
	{
		foreach (Transform tr in this.transform) {
			switch (this.sType) {
			case ShowType.FILL_HOR:
				Vector3 pScale = tr.transform.localScale;
				pScale *= cam.aspect;
				tr.transform.localScale = pScale;
				break;
			case ShowType.HOR_FIT:
				Vector3 pPos = tr.localPosition;
				pPos.x = pPos.x * cam.aspect;
				tr.localPosition = pPos;
				break;
			}
		}
		Destroy (this);
	}

}
