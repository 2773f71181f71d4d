using UnityEngine;

public class TestScript : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		var butt = this.GetComponent<DefaultButton> ();
		butt.OnClick += () => {
			// The three handlers are positive, neutral and negative, in that order.
			MessageDialog.MakeDialog (this.transform, "aiueo",
				() => {
				// Choosing positive removes the object that opened the dialog.
				Destroy (this.gameObject);
				},
				() => {
				
				},
				() => {
				
				}
			);
		};
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
