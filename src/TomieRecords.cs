/*
 * Stores a serializable list of music record entries with title, artist, image and description,
 * separate iOS and Android strings, a file, a URL and a price.
 */
using UnityEngine;
using System.Collections.Generic;

public class TomieRecords : ScriptableObject
{
	
	[System.Serializable]
	public class Param {
		public int RecordId;
		public string RecordName;
		public string RecordArtist;
		public string RecordImageName;
		public string RecordDescription;
		public string RecordForIOS;
		public string RecordForAndroid;
		public string RecordFile;
		public string RecordURL;
		public int RecordPrice;

	}
	
	public List<Param> param = new List<Param>();
}
