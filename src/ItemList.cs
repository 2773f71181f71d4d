using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The album's chips, one per row of the item table, keyed by its ItemId.
/// </summary>
public class ItemList : SingletonMonoBehaviour<ItemList>
{
	public Dictionary<string, ItemChip> getList ()
	{
		Dictionary<string, ItemChip> dic = new Dictionary<string, ItemChip> ();
		foreach (TomieItems.Param item in SingletonMonoBehaviour<SODBAccess>.Instance.tomieItems.param) {
			ItemChip chip = new ItemChip ();
			chip.ItemName = item.ItemName;
			// GetItem and GetPremiumItem count what the player holds under "ItemCount" + ItemId.
			chip.Status = PlayerPrefs.GetInt ("ItemCount" + item.ItemId.ToString ()) > 0 ? 1 : 0;
			dic [item.ItemId.ToString ()] = chip;
		}
		return dic;
	}
}
