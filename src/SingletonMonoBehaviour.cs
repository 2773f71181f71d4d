using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	
	private static T instance;
	
	public static T Instance {
		get {
			if (instance == null) {
				
				//インスタンスが無い場合は生成する
				instance = (T)FindObjectOfType (typeof(T));
				if (instance == null) {
					
					//生成失敗・・・・・・。
					Debug.Log (typeof(T) + " in nothing");
					#if UNITY_ANDROID
                    Application.LoadLevel("SplashScene");
					#endif
				}
			}
			return instance;
		}
	}
	
	protected void Awake ()
	{
		CheckInstance ();
	}
	
	protected bool CheckInstance ()
	{
		if (this == Instance) {
			return true;
		}
		Destroy (this);
		return false;
	}
}
