/*
 * Stores a serializable list of action rows that name an item and controller, point to a message
 * by ID, and pair two flags with look-at and move-to coordinates.
 */
using UnityEngine;
using System.Collections.Generic;

public class TomieActions : ScriptableObject
{
	
	[System.Serializable]
	public class Param {
		public int Id;
		public string Action_Name;
		public string Item_Name;
		public string Controller_Name;
		public int Message_ID;
		public bool FLG_LOOKAT;
		public float LookAt_X;
		public float LookAt_Y;
		public float LookAt_Z;
		public bool FLG_MoveTo;
		public float MoveTo_X;
		public float MoveTo_Y;
		public float MoveTo_Z;
	}
	
	public List<Param> param = new List<Param>();
}
