using UnityEngine;

//class used to display some gui text info for the samples of iTween:
public class SampleInfo : MonoBehaviour {

	/// <summary>
	/// Draws the sample help text each GUI pass; the button opens the iTween page in the external
	/// browser.
	/// </summary>
	void OnGUI () {
		GUILayout.Label("iTween can spin, shake, punch, move, handle audio, fade color and transparency \nand much more with each task needing only one line of code.");
		GUILayout.BeginHorizontal();
		GUILayout.Label("iTween works with C#, JavaScript and Boo. For full documentation and examples visit:");
		// Begin and EndHorizontal must stay paired or the GUILayout group throws.
		if (GUILayout.Button("http://itween.pixelplacement.com")) Application.OpenURL("http://itween.pixelplacement.com");
		GUILayout.EndHorizontal();
	}
	
}
