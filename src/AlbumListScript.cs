/*
 * Builds the album list at start from the shared item list, adding one row per chip whose status
 * is 1 or 2. Each row's button calls SetButton, which toggles its chip between those statuses and
 * swaps the button texture so look and status stay matched.
 */
using UnityEngine;

public class AlbumListScript : MonoBehaviour
{
	public Texture2D unSetable;
	public Texture2D doSetable;

	// Use this for initialization
	void Start ()
	{
		Debug.Log(GetType().Name+":"+System.Reflection.MethodBase.GetCurrentMethod().Name+"()");
		ListView listView = gameObject.GetComponent<ListView>();
		var dic = (SingletonMonoBehaviour<ItemList>.Instance).getList ();
		foreach (string key in dic.Keys) {
			ItemChip chip = dic [key];
			if (chip != null ) {
				Debug.Log ("CHIP:" + chip.ItemName + ", Status:" + chip.Status);
				// Statuses -1 and 0, like any other value, get no row; a status 2 row starts with
				// the unSetable texture, while a status 1 row keeps the prefab's own.
				switch (chip.Status) {
				case -1:
				case  0:
					break;
				case 1:
					GameObject Item = (GameObject)(Instantiate (Resources.Load ("ListItemPrefab/AlbumListItem")));
					DefaultButton button = Item.GetComponentInChildren<DefaultButton> ();
					ListViewItemString listViewItem = Item.GetComponentInChildren<ListViewItemString> ();
					listViewItem.setText (chip.ItemName);
					button.OnClick += () => {
						SetButton(button,chip);
					};
					listView.AddItem (Item);
					break;
				case 2:
					GameObject Item2 = (GameObject)(Instantiate (Resources.Load ("ListItemPrefab/AlbumListItem")));
					DefaultButton button2 = Item2.GetComponentInChildren<DefaultButton> ();
					ListViewItemString listViewItem2 = Item2.GetComponentInChildren<ListViewItemString> ();
					button2.renderer.material.mainTexture	= unSetable;
					listViewItem2.setText (chip.ItemName);
					button2.OnClick += () => {
						SetButton(button2,chip);
					};
					listView.AddItem (Item2);
					break;
				default:
					break;
				}
			}
		}
	}
	/// <summary>
	/// Flips status 1 to 2 or 2 to 1 and sets the matching texture; any other status changes
	/// nothing.
	/// </summary>
	private void SetButton(DefaultButton button, ItemChip chip){
		switch (chip.Status) {
		case 1:
			button.renderer.material.mainTexture	= unSetable;
			chip.Status = 2;
			Debug.Log ("CL CHIP:" + chip.ItemName + ", Status:" + chip.Status);
			break;
		case 2:
			button.renderer.material.mainTexture	= doSetable;
			chip.Status = 1;
			Debug.Log ("CL CHIP:" + chip.ItemName + ", Status:" + chip.Status);
			break;
		}
	}
}
