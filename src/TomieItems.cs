/*
 * Stores a serializable list of item rows that combine identity, category, rank and price with
 * display data such as image, description and order, plus a product ID string.
 */
using UnityEngine;
using System.Collections.Generic;

public class TomieItems : ScriptableObject
{
	
	[System.Serializable]
	public class Param {
		public int ItemId;
		public string ItemName;
		public	int ItemCategory;
		public	int ItemSubCategory;
		public int Rank;
		public	int Price;
		public	string ItemImageName;
		public	string ItemDescription;
		public	string ItemProductId;
		public	int ItemDisplayNo;
		public	int BookCategory;
	}
	
	public List<Param> param = new List<Param>();
	
}
