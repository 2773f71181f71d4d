using UnityEngine;

public class TestScript2 : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		var butt = this.GetComponent<DefaultButton> ();
		butt.OnClick += () => {
			// The three-button layout with no handlers; every button only closes it.
			MessageDialog.MakeDialog (this.transform, "aiueo", null, null, null);
		};
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
