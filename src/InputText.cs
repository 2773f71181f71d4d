/*
 * Keeps a GUIText on its parent's screen position through guiCam and sets its text, optionally
 * breaking lines every maxLengthInLine characters.
 */
using UnityEngine;
using System;

public class InputText : MonoBehaviour
{
	public Camera guiCam;
	public bool autoBR = false;
	public int maxLengthInLine = 20;
	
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
		string a = string.Empty;
		if (autoBR) {
			int i = 0;
			// Full chunks are emitted while more than one line's worth remains. For example, 45
			// characters at 20 per line give two 20-character lines plus a 5-character tail, and
			// exactly 20 characters get no break.
			for (; str.Length - maxLengthInLine * i > maxLengthInLine; i++) {
				a = a + str.Substring (i * maxLengthInLine, maxLengthInLine) + "\n";		
			}
			a += str.Substring (i * maxLengthInLine);
		}else{
			a = str;
		}
		// The text is assigned only on change, because callers such as InputSpace push text every
		// frame.
		if (!a.Equals (guiText.text))
			guiText.text = a;		
	}
	
}
