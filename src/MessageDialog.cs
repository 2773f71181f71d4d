/*
 * Builds one-, two- or three-button dialogs from the Resources prefabs OneDialog, TwoDialog and
 * ThreeDialog, parented under the given transform at its z. The static MakeDialog stores the
 * message and callbacks before Start runs. Start then hooks the child DefaultButtons named
 * Positive, Negative and Newtral and shows the message in the child GUIText. A click invokes that
 * button's callback, if set, and then destroys the dialog.
 */
using UnityEngine;

public class MessageDialog : MonoBehaviour
{

	public string message;

	public event System.Action OnClickPos;
	public event System.Action OnClickNeg;
	public event System.Action OnClickNewt;

	DefaultButton positiveButton;
	GUIText text;

	//OneButton
	public static void MakeDialog (Transform trans, string mes, System.Action posFunc)
	{
		GameObject go = (GameObject)Instantiate (Resources.Load<GameObject> ("OneDialog"), new Vector3 (0f, 0f, trans.position.z), Quaternion.identity);
		go.transform.parent = trans;
		MessageDialog md = go.GetComponent<MessageDialog> ();
		md.message = mes;
		// Assigning the event inside its own class replaces any handlers. A null callback means
		// the button only closes the dialog.
		md.OnClickPos = posFunc;
	}

	//TwoButton
	public static void MakeDialog (Transform trans, string mes, System.Action posFunc, System.Action negFunc)
	{
		GameObject go = (GameObject)Instantiate (Resources.Load<GameObject> ("TwoDialog"), new Vector3 (0f, 0f, trans.position.z), Quaternion.identity);
		go.transform.parent = trans;
		MessageDialog md = go.GetComponent<MessageDialog> ();
		md.message = mes;
		md.OnClickPos = posFunc;
		md.OnClickNeg = negFunc;
	}

	//ThreeButton
	public static void MakeDialog (Transform trans, string mes, System.Action posFunc, System.Action newtralFunc, System.Action negFunc)
	{
		GameObject go = (GameObject)Instantiate (Resources.Load<GameObject> ("ThreeDialog"), new Vector3 (0f, 0f, trans.position.z), Quaternion.identity);
		go.transform.parent = trans;
		MessageDialog md = go.GetComponent<MessageDialog> ();
		md.message = mes;
		md.OnClickPos = posFunc;
		md.OnClickNewt = newtralFunc;
		md.OnClickNeg = negFunc;
	}


	// Use this for initialization
	void Start ()
	{
		// Buttons with any other name are left unhooked.
		DefaultButton[] buttons = this.GetComponentsInChildren<DefaultButton> ();
		foreach (DefaultButton butt in buttons) {
			if (butt.name.Equals ("Negative")) {
				butt.OnClick += OnNegClick;
			} else if (butt.name.Equals ("Positive")) {
				butt.OnClick += OnPosClick;
			} else if (butt.name.Equals ("Newtral")) {
				butt.OnClick += OnNewtClick;
			}
		}

		text = this.GetComponentInChildren<GUIText> ();
		text.text = this.message;

	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void OnPosClick ()
	{
		if (this.OnClickPos != null) {
			this.OnClickPos ();
		}
		// The callback runs first, and the dialog object is destroyed after it returns.
		Destroy (this.gameObject);
	}

	void OnNegClick ()
	{
		if (this.OnClickNeg != null) {
			this.OnClickNeg ();
		}
		Destroy (this.gameObject);
	}
	void OnNewtClick ()
	{
		if (this.OnClickNewt != null) {
			this.OnClickNewt ();
		}
		Destroy (this.gameObject);
	}
}
