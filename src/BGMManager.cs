/*
 * Plays background music through the required AudioSource and keeps the on/off switch stored in
 * PlayerPrefs under "IsNotBGM". On Start, a nonzero "CurrentRecord" pref is looked up in the
 * SODBAccess records and handed to GetBGMController, which downloads the clip and comes back
 * through ChangeBGM. Otherwise initBGM plays or stops the default clip. The isNotBGM setter is the
 * single path that stops or plays, flips the record_player animator's IsBGM flag and saves the
 * pref.
 */
using UnityEngine;
using System.Linq;

//AudioSourceを必須にすることで、未アタッチの場合はアタッチする
[RequireComponent(typeof(AudioSource))]
//BGM管理クラス
//シーン開始直後に再生を開始し、 マスタ音量が変更される度に音量を変更する
public class BGMManager : SingletonMonoBehaviour<BGMManager>
{
	private bool _isNotBGM = false;//BGMオフ用変数

	//デフォルトBGM
	public AudioClip defaultAudioClip;
	
	public void Start ()
	{
		//10/07２回目以降一時オフできない点を修正。2回目に進む場合はDLや変更処理をしないため
		//最後に再生した曲のrecordIdを保存してあれば、そのIDを使って再生
		if (PlayerPrefs.GetInt("CurrentRecord") != 0) {
			int recordId = PlayerPrefs.GetInt("CurrentRecord");
			var items = from param in SingletonMonoBehaviour<SODBAccess>.Instance.tomieRecords.param
				            where (param.RecordId == recordId)
				        select param;
			if (items.Count () > 0) {
				SingletonMonoBehaviour<GetBGMController>.Instance.StartDownloadPlay(items.First().RecordId);				
			}
		} else {
			initBGM ();
		}
	}

	//再生処理
	public void initBGM () {
		//初期は再生するように見えてしなかった点を修正。スイッチ判定を初期処理
		if (PlayerPrefs.GetInt("IsNotBGM") == 0) {	//BGMオフ処理
			// Going through the property also updates the record_player animation and rewrites and
			// saves the pref.
			isNotBGM = false;
			this.audio.Play ();
		} else {
			isNotBGM = true;
			this.audio.Stop ();
		}	
	}


	//BGMオフ用プロパティ
	public bool isNotBGM {
		get {
			// The getter always rereads the pref, so the backing field only mirrors PlayerPrefs.
			if (PlayerPrefs.GetInt("IsNotBGM") == 0) {	//BGMオフ処理
				_isNotBGM = false;
			} else {
				_isNotBGM = true;
			}

			return _isNotBGM;
		}
		set {
			_isNotBGM = value;

			//BGMオフ処理
			if (value) {
				//BGMオフ画面で押下時the "AudioClip.get clip" can only be called from the main threadエラー対応
				BGMManagerStop();
				PlayerPrefs.SetInt("IsNotBGM", 1);
				
			} else {
				//BGMオフ画面で押下時the "AudioClip.get clip" can only be called from the main threadエラー対応
				BGMManagerPlay();
				PlayerPrefs.SetInt("IsNotBGM", 0);
			}
			PlayerPrefs.Save ();
		}
	}

	public void BGMManagerPlay(){
		this.audio.Play();
		
		
		// If no object named record_player exists in the scene, only the audio changes.
		GameObject player = GameObject.Find("record_player");
		if (player) {
			Animator animator = player.GetComponent<Animator> ();
			animator.SetBool ("IsBGM", true);
		}
	}

	public void BGMManagerStop(){
		this.audio.Stop();
		
		GameObject player = GameObject.Find("record_player");
		if (player) {
			Animator animator = player.GetComponent<Animator> ();
			animator.SetBool ("IsBGM", false);
		}
	}

	public void ChangeBGM (AudioClip clip)
	{
		this.audio.clip = clip;
		// A new clip stays silent while the saved switch is off.
		initBGM ();
	}
	
	public void SetDefault ()
	{
		this.audio.clip = defaultAudioClip;
		// Unlike initBGM, this touches only the AudioSource, not the animator or the pref.
		if (this.isNotBGM) {			
			this.audio.Stop();		
		} else this.audio.Play();
	}

}
