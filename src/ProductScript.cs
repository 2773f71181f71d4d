/*
 * On mouse release, unless a camera drag is under way, sends the product list as JSON to the
 * native product view.
 */
using UnityEngine;


public class ProductScript : MonoBehaviour {
	
	// ----------------------------------------
	void OnMouseUp(){
		if (!TManager.Instance.isMoveCamera) {
			OpenProduct();
		}
	}
	
	void OpenProduct(){
		string productJson = TManager.Instance.SendProductJSON();
		//This is UnityiPhoneXcodeで定義した関数郡
		NativeMethods.OpenProductView( productJson );
	}
	
}
