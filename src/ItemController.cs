using UnityEngine;

/// <summary>
/// Tells whatever enters this trigger which item it touched, by passing this object's name.
/// </summary>
public class ItemController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider collision)
	{
		// SendMessage requires a receiver by default, so the entering object needs an
		// OnItemEnter(string) method.
		collision.gameObject.SendMessage("OnItemEnter",gameObject.name);
	}

}
