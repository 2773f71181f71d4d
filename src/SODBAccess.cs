using UnityEngine;

/// <summary>
/// Holds the item and record tables (Resources/TomieItems and Resources/TomieRecords).
/// </summary>
public class SODBAccess : SingletonMonoBehaviour<SODBAccess> {

	public TomieItems tomieItems;
	public TomieRecords tomieRecords;
}
