/*
 * Clicking this object opens a fixed web page externally.
 */
using UnityEngine;

public class PosterScript : MonoBehaviour {
	
	void OnMouseDown()
	{
		PosterOpen ();
	}
	
	public void PosterOpen(){
		
		Application.OpenURL("http://tomie-app.example/poster/sample.html");
		
	}
}
