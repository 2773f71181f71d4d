/*
 * Runs an insect that appears at random, wanders the floor and changes ParameterManager.mood. Each
 * frame, Update rolls a number from 0 to 511. A roll of 1 spawns the insect unless work is
 * flagged. A roll of 0 sends it away once it has moved five times, costing 30 mood unless boosted.
 * While it is visible, MoveInsect tweens it to a random point every second. Insect2DLookAt picks
 * the facing, which Update applies each frame. A tap gives 10 mood and hides it.
 */
using UnityEngine;
using System.Collections;

public class InsectManager : SingletonMonoBehaviour<InsectManager> {
	
	public GameObject tomieCameraParent;
	public Camera tomieCamera;

	public GameObject insectEffect;
	private Quaternion insectQuaternion;
	public Animator animator;

	private int moveCount;

	//移動中の前後を制御する変数
	private bool _isBackward;
	public bool isBackward {
		get {
			return _isBackward;
		}
		set {
			_isBackward = value;
			// animator must be assigned before the first set, since each set is pushed to the
			// IsBackward parameter.
			animator.SetBool ("IsBackward", value);
		}		
	}

	//対象が登場しているフラグ
	private bool _isInsect = false;
	public bool isInsect {
		get {
			return _isInsect;
		}
		set {
			_isInsect = value;
			// The renderer is enabled before the coroutine starts because MoveInsect loops only
			// while it is enabled.
			if (value) {
				moveCount = 0;
				renderer.enabled = true;
				StartCoroutine ("MoveInsect");
			} else {
				// The coroutine was started by name, so it can be stopped by name.
				StopCoroutine ("MoveInsect");
				
				//移動先を元に前後の向きを変更
				Insect2DLookAt(Vector3.zero);

				Hashtable param = new Hashtable ();
				param.Add ("position", Vector3.zero);//移動先を画面外に指定するために中央を設定する
				param.Add ("speed", 0.5f);
				// HideInsect runs when the tween reaches the origin, so the insect stays visible
				// while walking off.
				param.Add ("oncomplete", "HideInsect");
				iTween.MoveTo (gameObject, param);
				moveCount = 0;
			}
		}
	}


	// Use this for initialization
	void Start () {
		transform.rotation = tomieCamera.transform.rotation;
	
	}
	
	// Update is called once per frame
	void Update () {

		// This overrides the rotation set in Start on every frame.
		transform.rotation = insectQuaternion;

		//判定用の数値をランダムで取得
		int random = Random.Range (0, 512);
		switch (random) {
		case 0:
			//画面の外に5回移動したら消える。つかまると1.0秒以内に常に消える
			if(moveCount >= 5) {
				isInsect = false;
				
				//ランク減少の処理
				if (!SingletonMonoBehaviour<ParameterManager>.Instance.isBoost) {
					// Any later roll of 0 after five moves ends the visit, so the penalty can come
					// well after the fifth move.
					SingletonMonoBehaviour<ParameterManager>.Instance.mood -= 30;
				}
			}
			break;
		case 1:
			//お手伝いフラグが立っている時は登場しない		
			if (!SingletonMonoBehaviour<ParameterManager>.Instance.isWorkFlag && !isInsect){
				isInsect = true;
			}
			break;
		default:
			break;
		}
	}

	//画面タッチ時
	void OnMouseDown(){
		// Tapping counts only while the insect is visible; StartEffect hides it after a 0.1-second
		// flash.
		if (renderer.enabled) {
			StopCoroutine("MoveInsect");
			StartCoroutine(StartEffect());
			//移動回数リセット
			moveCount = 0;
			isInsect = false;
			SingletonMonoBehaviour<ParameterManager>.Instance.mood += 10;
		}
	}

	private IEnumerator MoveInsect(){	
		while (renderer.enabled) {
			// This counter is what Update compares with 5; it counts moves started, not moves
			// finished.
			moveCount++;

			animator.SetBool ("IsMoving", true);
			Vector3 targetPosition = this.RandomPositon ();		

			//移動先を元に前後の向きを変更
			Insect2DLookAt(targetPosition);

			Hashtable param = new Hashtable ();
			param.Add ("position", targetPosition);
			param.Add ("speed", 0.5f);
			param.Add ("oncomplete", "StopMoving");
			iTween.MoveTo (gameObject, param);
			// The next target is chosen after one second whether or not the tween has finished.
			yield return new WaitForSeconds (1.0f);
		}
	}

	private void StopMoving(){
		animator.SetBool ("IsMoving", false);
	}

	//upで作成する処理に伴いdownは処理を配置。消す度にアルファ値を上げていくことも可能かもしれない
	private void HideInsect(){
		renderer.enabled = false;
	}

	private IEnumerator StartEffect(){
		insectEffect.SetActive (true);
		yield return new WaitForSeconds(0.1f);
		insectEffect.SetActive (false);
		renderer.enabled = false;
	}

	//出現位置をランダムに決定
	private Vector3	RandomPositon(){
		//x軸、z軸に対してランダムの値を取得
		float x = Random.Range (-4.526298f, 4.526298f);
		// Both axes share one symmetric range and y is fixed at 0.2, so targets fall in a square
		// centred on the origin.
		float z = Random.Range (-4.526298f, 4.526298f);

		return new Vector3 (x, 0.2f, z);
	}

	//前後の向きで画像を切り替えるという、iTweenには無い方法のため自作
	public void Insect2DLookAt (Vector3 targetWorldPoint)
	{
		Vector3 targetScreenPoint = tomieCamera.WorldToScreenPoint(targetWorldPoint);
		Vector3 cameraScreenPoint = tomieCamera.WorldToScreenPoint(transform.position);
		Quaternion cameraParentRotation = tomieCameraParent.transform.rotation;

		//前後判定
		isBackward = targetScreenPoint.y > cameraScreenPoint.y;

		//左右判定
		if (targetScreenPoint.x > cameraScreenPoint.x) {
			if(isBackward) {
				insectQuaternion = cameraParentRotation;
			} else {
				insectQuaternion = cameraParentRotation * Quaternion.AngleAxis(180f, Vector3.up);
			}
		} else {
			if(isBackward) {
				insectQuaternion = cameraParentRotation * Quaternion.AngleAxis(180f, Vector3.up);
			} else {
				insectQuaternion = cameraParentRotation;
			}
		}
	}
}
