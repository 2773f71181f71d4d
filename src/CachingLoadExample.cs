/*
 * Waits for Unity's cache, then loads an AssetBundle from BundleURL at the given version. With an
 * empty AssetName, the bundle's main asset becomes tomie's animator controller; otherwise the
 * named asset is instantiated.
 */
using UnityEngine;
using System.Collections;

public class CachingLoadExample : MonoBehaviour{
    
	//【重要】環境やBundleのURLによっては、iOS9以降だと通らない可能性があります
	public string BundleURL  = "";

	public string AssetName = "";
	public int version = 0;
	public GameObject parentObject;

	public GameObject tomie;

    
    void Start() {
		Debug.Log ("[CachingLoadExample]Start");
		StartCoroutine (DownloadAndCache ());
    }

    IEnumerator DownloadAndCache() {
		while (!Caching.ready){
			yield return null;
		}
		
		// With the same URL and version, the cached copy is reused; raising version forces a new
		// download.
		using (WWW www = WWW.LoadFromCacheOrDownload (BundleURL, version)) {
			yield return www;
			if (www.error != null) {
				throw new System.Exception ("WWW download had an error:" + www.error);
			}
			AssetBundle bundle = www.assetBundle;
			if (AssetName == "") {
				tomie.GetComponent<Animator> ().runtimeAnimatorController = (RuntimeAnimatorController)bundle.mainAsset;
				
			} else {
				Instantiate (bundle.Load(AssetName));
			}
			// Passing false frees the bundle but keeps objects already loaded from it.
			bundle.Unload(false);
			Debug.Log ("[CachingLoadExample]www.text" + www.text);
		}
    }
}
