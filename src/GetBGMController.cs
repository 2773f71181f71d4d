/*
 * Downloads record AssetBundles listed in the SODBAccess tomieRecords, using each record's
 * RecordForAndroid as the URL. StartDownload and StartDownloadPlay find the record by ID, set the
 * pref "RecordStatus"+ID to 1, put the URL and ID in shared fields and start a coroutine. The
 * coroutine waits for the cache, downloads and sets the status to 2. DownloadAndPlay also passes
 * the bundle's main asset to BGMManager.ChangeBGM. GetRecordList turns the same records into a
 * JSON array.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

//iTunesからダウンロードしてくるJSONのマッピングをするクラス
//削除不可
public class GetBGMController : SingletonMonoBehaviour<GetBGMController>
{
	public string json_url = "https://files.example/bgm.txt";

	private string BundleURL = "";
	public int version = 0;
	public int downloadRecordId;


	/// <summary>
	/// Each record becomes one JSON object with the same field names, in list order.
	/// </summary>
	public string GetRecordList(){
		//DBの内容を元にJSONを作り、リストの取得を試みる

		List<TomieRecords.Param> items = SingletonMonoBehaviour<SODBAccess>.Instance.tomieRecords.param;

		var jsonList = new List<object>();
		foreach(TomieRecords.Param item in items)
		{
			var jsonRow = new Dictionary<string, object>();
			jsonRow["RecordId"] = item.RecordId;
			jsonRow["RecordName"] = item.RecordName;
			jsonRow["RecordArtist"] = item.RecordArtist;
			jsonRow["RecordImageName"] = item.RecordImageName;
			jsonRow["RecordDescription"] = item.RecordDescription;
			jsonRow["RecordForAndroid"] = item.RecordForAndroid;
			jsonRow["RecordFile"] = item.RecordFile;
			jsonRow["RecordURL"] = item.RecordURL;
			jsonRow["RecordPrice"] = item.RecordPrice;
			jsonList.Add(jsonRow);
		}

		string json = Json.Serialize(jsonList);

		return json;
	}

    void GetJson(string json)
    {
		var dict = Json.Deserialize(json) as Dictionary<string, object>;
		var jsonList = new List<object>();
		
		object bgmListObject;
		List<object> bgmList = new List<object>();
		if (dict.TryGetValue("bgm", out bgmListObject))
		{
			bgmList = (List<object>)bgmListObject;			
			// Each element of "bgm" must be a dictionary with "id" and "name" keys; otherwise the
			// cast or the indexer throws.
			foreach (Dictionary<string, object> dicRow in bgmList){
				var jsonRow = new Dictionary<string, object>();
				
				jsonRow["id"] = dicRow["id"];			
				jsonRow["name"] = dicRow["name"];
				
				jsonList.Add(jsonRow);
			}		
			string json_retype = Json.Serialize(jsonList);
		}
    }
	
	public void StartDownload(int recordId){		

		downloadRecordId = recordId;
		
		var items = from param in SingletonMonoBehaviour<SODBAccess>.Instance.tomieRecords.param
			        where (param.RecordId == recordId)
			        select param;
		
		if (items.Count () > 0) {			
			// Status 1 is saved before the download and becomes 2 only on success, so a failed
			// download leaves 1.
			PlayerPrefs.SetInt("RecordStatus" + recordId.ToString(), 1);
			PlayerPrefs.Save ();
			// If several records share the ID, the first one's URL is used.
			BundleURL = items.First().RecordForAndroid;
			
			StartCoroutine (DownloadAndCache ());
		}
	}
	
	/// <summary>
	/// BundleURL and downloadRecordId are shared fields, so this start's values are kept before a
	/// second start changes them.
	/// </summary>
	IEnumerator DownloadAndCache ()
	{
		int recordId = downloadRecordId;
		string url = BundleURL;
		while (!Caching.ready){
			yield return null;
		}
		
		// version is one shared field, so every record uses the same number; a bundle already
		// cached for that URL and version loads without a download.
		using (WWW www = WWW.LoadFromCacheOrDownload (url, version)) {
			yield return www;
			if (www.error != null) {
				// Throwing ends the coroutine, so the status stays at 1.
				throw new System.Exception ("WWW download had an error:" + www.error);
			}

			PlayerPrefs.SetInt("RecordStatus" + recordId.ToString(), 2);
			PlayerPrefs.Save ();
			www.assetBundle.Unload (false);
		}
	}

	public void StartDownloadPlay(int recordId){		
		
		downloadRecordId = recordId;
		
		var items = from param in SingletonMonoBehaviour<SODBAccess>.Instance.tomieRecords.param
			        where (param.RecordId == recordId)
			        select param;
		
		if (items.Count () > 0) {		
			
			// The music and the record_player animation stop here, so there is silence until the
			// download reaches ChangeBGM.
			SingletonMonoBehaviour<BGMManager>.Instance.BGMManagerStop();

			PlayerPrefs.SetInt("RecordStatus" + recordId.ToString(), 1);
			PlayerPrefs.Save ();
			
			BundleURL = items.First().RecordForAndroid;
			
			StartCoroutine (DownloadAndPlay ());
		}
	}
	
	IEnumerator DownloadAndPlay ()
	{
		int recordId = downloadRecordId;
		string url = BundleURL;
		while (!Caching.ready){
			yield return null;
		}
		using (WWW www = WWW.LoadFromCacheOrDownload (url, version)) {
			yield return www;
			if (www.error != null) {
				throw new System.Exception ("WWW download had an error:" + www.error);
			}

			// The main asset is cast to AudioClip; ChangeBGM plays it only while BGM is switched
			// on.
			SingletonMonoBehaviour<BGMManager>.Instance.ChangeBGM((AudioClip)www.assetBundle.mainAsset);
			PlayerPrefs.SetInt("RecordStatus" + recordId.ToString(), 2);
			PlayerPrefs.Save ();
			// Unloading with false keeps the clip already handed to BGMManager.
			www.assetBundle.Unload (false);
		}
	}

}
