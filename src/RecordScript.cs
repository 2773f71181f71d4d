/*
 * Shows a bobbing tap icon while the record bought status is 1. On mouse release, unless the
 * camera is being dragged, it opens the native record view and sets the status to 2.
 */
using UnityEngine;
using System.Collections;


public class RecordScript : MonoBehaviour {
	
	public GameObject tapIcon;
	
	// ----------------------------------------
	void Start () {
		RecordBoughtStatusDidChange( ParameterManager.Instance.recordBoughtStatus() );
	}
	
	void OnMouseUp(){
		if (!TManager.Instance.isMoveCamera) {
			OpenRecord();
		}
	}
	
	private void OpenRecord(){
		//This is UnityiPhoneXcodeで定義した関数郡
		NativeMethods.OpenRecordView();
		ParameterManager.Instance.ChangeRecordBoughtStatus(2);
	}
	
	/// <summary>
	/// Only status 1 shows the icon and starts its loop; any other value hides it.
	/// </summary>
	public void RecordBoughtStatusDidChange( int recordBoughtStatus ){
		if ( recordBoughtStatus == 1){
			tapIcon.SetActive( true );
			StartTapIconAnimation();
			
		} else {
			tapIcon.SetActive( false );
			
		}
	}
	
	/// <summary>
	/// Tweens y from 0.7 down to 0.55 over half a second with cubic easing and writes each value to
	/// the icon's local position.
	/// </summary>
	void StartTapIconAnimation(){
		Vector3 fromVector3 = new Vector3( 0.2f, 0.7f, 0 );
		Vector3 toVector3 = new Vector3( 0.2f, 0.55f, 0 );
		Hashtable tapIconHashTable = new Hashtable();
		tapIconHashTable.Add("from", fromVector3);
		tapIconHashTable.Add("to", toVector3);
		tapIconHashTable.Add("time", 0.5f);
		tapIconHashTable.Add("easetype", "easeInOutCubic");
		tapIconHashTable.Add("onupdate","TapIconAnimationOnUpdate");
		tapIconHashTable.Add("oncomplete","TapIconAnimationOnComplete");
		iTween.ValueTo(this.gameObject,tapIconHashTable);
		
	}
	
	void TapIconAnimationOnUpdate( Vector3 v3 ){
		tapIcon.transform.localPosition = v3;
		
	}
	
	/// <summary>
	/// Restarts only while the icon is active, so hiding it ends the loop after the current pass.
	/// </summary>
	void TapIconAnimationOnComplete(){
		if ( tapIcon.activeSelf ){
			StartTapIconAnimation();
		}
	}
	
}
