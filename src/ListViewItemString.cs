/*
 * Keeps a GUIText on its parent's screen position through the ListView camera and fits the font
 * size to the parent's on-screen width.
 */
using UnityEngine;

public class ListViewItemString : MonoBehaviour
{

	Camera lvCam;
	float parentWidth;

	public int fontMax = 30;
	public int fontMin = 10;

	// Use this for initialization
	void Start ()
	{
		this.lvCam = GameObject.Find ("ListView").GetComponent<Camera> ();
		this.setFontSize ();
	
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{

		this.transform.position = lvCam.WorldToViewportPoint (this.transform.parent.position);
	
	}

	public void setFontSize ()
	{
		if (lvCam == null) {
			this.lvCam = GameObject.Find ("ListView").GetComponent<Camera> ();
		}
		// bw is the parent's width as a fraction of the camera's view width; multiplied by the
		// viewport's pixel width, it gives parentWidth in pixels.
		float bw = (this.transform.parent.lossyScale.x / (lvCam.orthographicSize * 2 * lvCam.aspect));
		float camw = Screen.width * lvCam.rect.width;
		this.parentWidth = camw * bw;

		//guitext width calc
		int num = (int)(parentWidth / this.guiText.text.Length * 1.5f);
		if (num > fontMax)
			num = fontMax;
		if (num < fontMin)
			num = fontMin;

		this.guiText.fontSize = (num);
	}

	public void setText (string str)
	{
		this.guiText.text = str;
		this.setFontSize ();
	}

}
