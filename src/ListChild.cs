/*
 * Makes a list row a tap target while passing drags and releases to the ListView object found by
 * name. A release counts as a click only if the row is enabled, the first touch's ray still hit
 * this row on the last drag frame, and fewer than 10 drag frames passed. Otherwise
 * ListView.MouseUp runs so the list keeps its fling.
 */
using UnityEngine;

public class ListChild : MonoBehaviour
{

	private ListView listParent;
	private int dragCount;
	private bool isEnabled = true;
	private bool isTouch = false;
	public int ListNumber = -1;

	public event System.Action OnChildClick;

	public bool IsEnabled {
		get {
			return isEnabled;
		}
		set {
			isEnabled = value;
		}
	}

	// Use this for initialization
	void Start ()
	{
		listParent = GameObject.Find ("ListView").GetComponent<ListView> ();

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	void OnMouseDown ()
	{
		if (IsEnabled) {
			dragCount = 0;
		}
		listParent.MouseDown ();
	}
	void OnMouseDrag ()
	{
		if (IsEnabled) {

			dragCount++;
			
			if (Input.touchCount < 1)
				return;

					
			Vector2 pos = Input.GetTouch (0).position;
			Ray ray = listParent.lvCam.ScreenPointToRay (pos);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				Debug.Log (hit.transform.name);
				if (hit.transform.gameObject.Equals (this.gameObject)) {
					isTouch = true;
					// Returning here skips listParent.MouseDrag, so the list does not scroll while
					// the touch stays over this row.
					return;
				}
			}
			isTouch = false;
		}
		listParent.MouseDrag ();
	}
	void OnMouseUp ()
	{
		Debug.Log ("CHILD_UP COUNT:" + dragCount);
		if (IsEnabled) {
			if (isTouch && dragCount < 10) {
				Debug.Log ("ListItemClick!");
				if (this.OnChildClick != null) {
					this.OnChildClick ();			
				}			
			} else {
				listParent.MouseUp ();
			}
		} else {
			listParent.MouseUp ();
		}
	}


	

}
