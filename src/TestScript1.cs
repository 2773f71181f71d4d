using UnityEngine;

public class TestScript1 : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		var butt = this.GetComponent<DefaultButton> ();
		butt.OnClick += () => {
			// Null handlers are allowed; the button just closes the dialog.
			MessageDialog.MakeDialog (this.transform, "aiueo", null, null);
		};
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
