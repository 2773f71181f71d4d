/*
 * Stores a serializable list of entries with a numeric Id, message and author.
 */
using UnityEngine;
using System.Collections.Generic;

public class Test : ScriptableObject
{
	[System.Serializable]
	public class Param {
		public double Id;
		public string Message;
		public string Author;
	}
	
	public List<Param> param = new List<Param>();

}
