/*
 * A singleton whose public methods take their arguments as strings, parse numbers with int.Parse
 * and forward the work to other singleton managers. Two methods return item data serialized to
 * JSON with MiniJSON. It also holds the flags isTappable, isMoveCamera and isGame, which other
 * scripts read to decide whether input counts. Two helpers find the Tomie object and its camera by
 * name to get its viewport or screen position.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using MiniJSON;

public class TManager : SingletonMonoBehaviour<TManager> {
	
	private WebViewObject webViewObject;
	
	private WebViewObject webViewFullObject;

	/// <summary>
	/// Set true by CloseInformation and set to the inverse of the tutorial flag by
	/// TomieDataController; TomieCameraController ignores all input while it is false.
	/// </summary>
	public bool isTappable = true;

	/// <summary>
	/// Set by TomieCameraController while a drag moves the camera and cleared on release;
	/// ProductScript and RecordScript skip their tap while it is true.
	/// </summary>
	public bool isMoveCamera;
	
 	private bool _isGame = true;
    /// <summary>
    /// Setting this also reapplies the stored backward flag to the animator through
    /// ResetIsBackWard.
    /// </summary>
    public bool isGame{
		get{ return _isGame; }
		set{ _isGame = value; 
				TomieDataController.Instance.ResetIsBackWard();
			}
	}
	
	/// <summary>
	/// Forwards to TomieDataController.isTutorial, whose setter also toggles isTappable and shows
	/// or hides the tutorial.
	/// </summary>
	public bool isTutorial{
		get{ return TomieDataController.Instance.isTutorial; }
		set{ TomieDataController.Instance.isTutorial = value; }
	}
	
	/// <summary>
	/// Falls back to the viewport centre (0.5, 0.5) when either object cannot be found by name.
	/// </summary>
	public Vector3 tomieViewportPoint(){
		GameObject cameraObject = GameObject.Find("TomieCamera");
		GameObject tomieObject = GameObject.Find("Tomie2DParent");
		if ( cameraObject && tomieObject) {
			return cameraObject.camera.WorldToViewportPoint( tomieObject.transform.position );
		} else {
			return new Vector3( 0.5f, 0.5f, 0 );
		}
	}
	
	public Vector3 tomieScreenPoint(){
		GameObject cameraObject = GameObject.Find("TomieCamera");
		GameObject tomieObject = GameObject.Find("Tomie2DParent");
		if ( cameraObject && tomieObject) {
			Vector3 vv = cameraObject.camera.WorldToScreenPoint( tomieObject.transform.position );
			// Raised 75 pixels above the object's origin; the fallback is the screen centre, e.g.
			// (540, 960) on a 1080 by 1920 screen.
			vv.y += 75;
			return vv;
		} else {
			return new Vector3( Screen.width*0.5f, Screen.height*0.5f, 0 );
		}
	}
	
	/// <summary>
	/// Read by TomieDataController.animationType, which has no value of its own.
	/// </summary>
	public int animationType;
	
	public AudioSource audio;
	
	public void SaveScreenShot(){}
	public void OpenInformation(String filename){}
	public void CloseInformation(String text){
		isTappable = true;
	}
	
	public void OpenEntry(){}
	public void CloseEntry(String text){}
	
	public void GetTruth(String text){
		SingletonMonoBehaviour<AudioManager>.Instance.TapSE();
		Application.OpenURL("http://tomie-app.example/lp/");
	}
	
	public void OpenURL(String url){}
	
	/// <summary>
	/// Builds one dictionary with eleven fixed keys per item row, so the result is a JSON array of
	/// objects in the table's order; an empty table gives an empty array.
	/// </summary>
	public string SendJSON(){
		List<TomieItems.Param> params2 = SingletonMonoBehaviour<SODBAccess>.Instance.tomieItems.param;
		List<object> jsonObjectList = new List<object>();
		foreach (TomieItems.Param paramInstance in params2){
			Dictionary<string, object> prsDictionary = new Dictionary<string, object>();
			prsDictionary["ItemId"]           = paramInstance.ItemId;
			prsDictionary["ItemName"]         = paramInstance.ItemName;
			prsDictionary["ItemCategory"]     = paramInstance.ItemCategory;
			prsDictionary["ItemSubCategory"]  = paramInstance.ItemSubCategory;
			prsDictionary["Rank"]             = paramInstance.Rank;
			prsDictionary["Price"]            = paramInstance.Price;
			prsDictionary["ItemImageName"]    = paramInstance.ItemImageName;
			prsDictionary["ItemDescription"]  = paramInstance.ItemDescription;
			prsDictionary["ItemProductId"]    = paramInstance.ItemProductId;
			prsDictionary["ItemDisplayNo"]    = paramInstance.ItemDisplayNo;
			prsDictionary["BookCategory"]     = paramInstance.BookCategory;
			jsonObjectList.Add(prsDictionary);
		}
		string jsonString = Json.Serialize(jsonObjectList);
		return jsonString;
	}
	
	public string SendProductJSON(){
		string jsonString = Json.Serialize(ParameterManager.Instance.productItems);
		return jsonString;
	}
	
	public void SendDownloadRecordId(String recordId){
		// int.Parse throws on text that is not a whole number, so a bad id stops here before
		// either manager is called.
		int recordInt = int.Parse(recordId);
		// The record is registered with ParameterManager before its download is started.
		ParameterManager.Instance.GetRecordFromManager(recordInt);
		GetBGMController.Instance.StartDownload(recordInt);
	}
	public void SendStartRecordId(String recordId){
		int recordInt = int.Parse(recordId);
		GetBGMController.Instance.StartDownloadPlay(recordInt);
	}
	
	public void PlaySE(){
		SingletonMonoBehaviour<AudioManager>.Instance.TapSE();
	}
	
	public void ChangeMoneyFromNative(){
		// Three ParameterManager calls in this order: work start time, then product reset, then
		// the PlayerPrefs counterpart of that reset.
		SingletonMonoBehaviour<ParameterManager>.Instance.SetWorkStartTime();
		SingletonMonoBehaviour<ParameterManager>.Instance.ResetProduct();
		SingletonMonoBehaviour<ParameterManager>.Instance.ResetProductPlayerPref();
	}
	
	public void ReceiveStartCooking(string itemId){
		TomieDataController.Instance.SendMainStartCooking(itemId);
	}
	
	public void StartBoost(){
		SingletonMonoBehaviour<ParameterManager>.Instance.isBoost = true;
	}
	
	public void GetItem(string itemId){
		SingletonMonoBehaviour<ParameterManager>.Instance.GetItemFromManager( int.Parse( itemId ) );
	}
	
	public void GetPremiumItem(string itemId){
		SingletonMonoBehaviour<ParameterManager>.Instance.GetPremiumItemFromManager( int.Parse( itemId ) );
	}
	
	public void PlayBGM(){
		// Playback is driven by the inverted isNotBGM flag, so playing clears it and StopBGM sets
		// it.
		SingletonMonoBehaviour<BGMManager>.Instance.isNotBGM = false;
	}
	
	public void StopBGM(){
		SingletonMonoBehaviour<BGMManager>.Instance.isNotBGM = true;
	}
	
	public void SetDefaultBGM(){
		SingletonMonoBehaviour<BGMManager>.Instance.SetDefault();
	}
	
	public void LayoutCleaning(string rankString){
		// Each Layout method stores the parsed rank in ParameterManager first and then hands the
		// same value to that area's manager, so both hold the same rank.
		int rankInt = int.Parse(rankString);
		SingletonMonoBehaviour<ParameterManager>.Instance.cleaningRank = rankInt;
		SingletonMonoBehaviour<CleaningManager>.Instance.ChangeRank( rankInt );
	}
	
	public void LayoutCooking(string rankString){
		int rankInt = int.Parse(rankString);
		SingletonMonoBehaviour<ParameterManager>.Instance.cookingRank = rankInt;
		SingletonMonoBehaviour<CookingManager>.Instance.ChangeRank( rankInt );
	}
	
	public void LayoutClothing(string rankString){
		int rankInt = int.Parse(rankString);
		SingletonMonoBehaviour<ParameterManager>.Instance.clothingRank = rankInt;
		SingletonMonoBehaviour<ClothingManager>.Instance.ChangeRank( rankInt );
	}
	
	public void RemoveItemFromNative( string itemBoxIndexString ){
		int itemBoxIndexInt = int.Parse( itemBoxIndexString );
		SingletonMonoBehaviour<ParameterManager>.Instance.RemoveItemAtIndex(itemBoxIndexInt);
	}
	
	public void PlayMoneySEFromNative(){
		SingletonMonoBehaviour<MoneySEManager>.Instance.PlayMoneySE();
	}
	
	public void SetProductBoxIndexFromNative(){
		SingletonMonoBehaviour<ParameterManager>.Instance.SetProductBoxIndex();
	}
	
	public void CheckActivationTime(){
		SingletonMonoBehaviour<ParameterManager>.Instance.CheckActivationTime();
	}
	

}
