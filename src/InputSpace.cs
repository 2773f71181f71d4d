/*
 * When tapped, opens the on-screen keyboard prefilled with the linked InputText's text minus line
 * breaks. Each frame it copies the keyboard's text back through InputText.setText.
 */
using UnityEngine;

public class InputSpace : MonoBehaviour
{
	public InputText it;

	TouchScreenKeyboard ts;

	string textSend;
	string textBr;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
		if (ts != null) {
			it.setText (ts.text);	
		}
	}
	void OnMouseDown ()
	{
		if (ts == null || !ts.active) {
			ts = TouchScreenKeyboard.Open (it.guiText.text.Replace ("\n", string.Empty));
		}
	}

	public string getText ()
	{
		return it.guiText.text;
	}

	public void setText (string text)
	{
		it.guiText.text = text;
	}


}
