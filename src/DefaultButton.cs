using UnityEngine;

/// <summary>
/// A button on a collider: OnClick is raised when it is pressed and released on it.
/// </summary>
public class DefaultButton : MonoBehaviour
{
	public event System.Action OnClick;

	void OnMouseUpAsButton ()
	{
		if (this.OnClick != null) {
			this.OnClick ();
		}
	}
}
