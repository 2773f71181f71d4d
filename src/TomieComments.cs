/*
 * Stores a serializable list of messages, each with an integer Id and Type.
 */
using UnityEngine;
using System.Collections.Generic;

public class TomieComments : ScriptableObject
{
	
	[System.Serializable]
	public class Param {
		public int Id;
		public string Message;
		public int Type;
	}
	
	public List<Param> param = new List<Param>();
}
