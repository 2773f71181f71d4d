/*
 * Keeps a GUIText on its parent's screen position through guiCam and sets its text, wrapped by
 * default every maxLengthInLine characters.
 */
using UnityEngine;

public class InputTextOtherCam : MonoBehaviour
{
	public Camera guiCam;
	public int maxLengthInLine = 20;
	public bool autoBR = true;
	
	void Start ()
	{
		this.setText (guiText.text);
	}
	
	void LateUpdate ()
	{
		this.transform.position = guiCam.WorldToViewportPoint (this.transform.parent.position);
	}

	public void setFont ()
	{
		
	}
	
	public void setText (string str)
	{

		// Only the wrapped path skips assigning an unchanged text; the unwrapped path assigns on
		// every call.
		if (autoBR == true) {
			string a = string.Empty;
			int i = 0;
			for (; str.Length - maxLengthInLine * i > maxLengthInLine; i++) {
				a = a + str.Substring (i * maxLengthInLine, maxLengthInLine) + "\n";		
			}
			a += str.Substring (i * maxLengthInLine);
			if (!a.Equals (guiText.text))
				guiText.text = a;
		}else{
			guiText.text = str;		
		}

	}

	
	
}
