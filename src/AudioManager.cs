/*
 * Plays the tap sound once through the AudioSource's own clip, set when the scene is built.
 */
using UnityEngine;

//AudioSourceを必須にすることで、未アタッチの場合はアタッチする
[RequireComponent(typeof(AudioSource))]
//タップ音の管理クラス
//SingletonMonoBehaviour<AudioManager>.Instance.TapSE();
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	public void TapSE(){
		audio.PlayOneShot(this.audio.clip);
	}
}
