/*
 * Keeps a GUIText on its parent's screen position and sets its text, optionally wrapped every
 * maxLengthInLine characters, always followed by fixText.
 */
using UnityEngine;

public class InputTextAddFix : MonoBehaviour
{
	public Camera guiCam;
	public bool autoBR = false;
	public string fixText = "¥naaaaaaaa";
	public int maxLengthInLine = 20;
	
	// Use this for initialization
	void Start ()
	{
		this.setText (guiText.text);
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		//位置更新
		this.transform.position = guiCam.WorldToViewportPoint (this.transform.parent.position);
	}
	
	public void setFont ()
	{
		return;
	}

	
	public void setText (string str)
	{	
		string a = string.Empty;
		if (autoBR) {
			int i = 0;
			for (; str.Length - maxLengthInLine * i > maxLengthInLine; i++) {
				a = a + str.Substring (i * maxLengthInLine, maxLengthInLine) + "\n";		
			}
			a += str.Substring (i * maxLengthInLine);
		}else{
			a = str;
		}
		// fixText is appended on every call, so str must be the text without it; passing the
		// displayed text back in would add fixText again.
		guiText.text = a + fixText;
	}
	
}
