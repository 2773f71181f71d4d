/*
 * Plays the AudioSource's assigned clip as a one-shot, so repeated calls overlap instead of
 * restarting.
 */
using UnityEngine;

//AudioSourceを必須にすることで、未アタッチの場合はアタッチする
[RequireComponent(typeof(AudioSource))]
//SE管理のクラス
//SEを利用する際にはこの記法を用いれば良い
//呼び出し方
//SingletonMonoBehaviour<MoneySEManager>.Instance.PlayMoneySE();
public class MoneySEManager : SingletonMonoBehaviour<MoneySEManager>
{
	public void PlayMoneySE(){
		audio.PlayOneShot(this.audio.clip);
	}
}
