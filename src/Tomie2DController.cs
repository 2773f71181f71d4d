/*
 * Keeps the 2D Tomie sprite facing the camera and mirrored toward where it is heading.
 * Tomie2DLookAt compares a target's screen position with Tomie's to set the backward flag, pick
 * the front or back head and store a rotation. Update applies that rotation every frame while the
 * root stays unrotated. MoveToItemPoint walks Tomie to a point with iTween and switches animator
 * controller on arrival.
 */
using UnityEngine;
using System.Collections;

public class Tomie2DController : MonoBehaviour {

	public Camera tomieCamera;
	
	public GameObject tomieCameraParent;

	private Quaternion tomieQuaternion;
		
	public GameObject tomie2DHead;
	public GameObject tomie2DHeadBack;
	
	private Vector3 tomie2DLogoDefaultPosition;
	private Vector3 tomie2DLogoDefaultScale;
	
	public GameObject tomie2DGameObject;
	public GameObject tomie2DBody;
	
	public TomieMainController tomieMainController;
	
	public GameObject candleGameObject;
		
	public Animator tomie2DAnimator;
	
	void Start () {
		if( ParameterManager.Instance.isBackwardStartFlag ){
			TomieBack();
		} else {
			// Without the backward start flag the stored rotation starts as the camera parent's,
			// facing front.
			tomieQuaternion = tomieCameraParent.transform.rotation;
		}
	}
	
	void Update() {
		// The root stays unrotated each frame, so facing is expressed only through the child's
		// stored rotation.
		transform.rotation = Quaternion.identity;

		tomie2DGameObject.transform.rotation = tomieQuaternion;
		
		Set2DObjectPosition();
		
		// Reapplies the stored backward flag to the animator every frame.
		TomieDataController.Instance.ResetIsBackWard();
		
	}
	
	public void DoRotation( Vector3 velocity ){
		Tomie2DLookAt( transform.position + velocity );
	}
	
	public void Tomie2DLookAt( Vector3 targetWorldPoint ){
		Vector3 targetScreenPoint = tomieCamera.WorldToScreenPoint( targetWorldPoint );
		Vector3 screenPoint = tomieCamera.WorldToScreenPoint( transform.position );
		Quaternion tQua = tomieCameraParent.transform.rotation;
		
		// Screen y grows upward, so a target higher on screen than Tomie counts as backward.
		TomieDataController.Instance.isBackward = ( targetScreenPoint.y > screenPoint.y );
		
		// Only the default controller uses the separate head objects; other controllers hide both.
		if ( TomieDataController.Instance.isDefaultAnimatorController ){
			tomie2DHead.SetActive( !TomieDataController.Instance.isBackward );
			tomie2DHeadBack.SetActive( TomieDataController.Instance.isBackward );
		} else {
			tomie2DHead.SetActive( false );
			tomie2DHeadBack.SetActive( false );
		}
		
		// The sprite is flipped 180 degrees about Y when the target is to the right while facing
		// front, or to the left while facing back; the other two cases keep the camera parent's
		// rotation.
		if ( targetScreenPoint.x > screenPoint.x ) {
			if ( TomieDataController.Instance.isBackward ){
				tomieQuaternion = tQua;
			} else {
				tomieQuaternion = tQua * Quaternion.AngleAxis(180, Vector3.up );
			}
		} else {
			if ( TomieDataController.Instance.isBackward ){
				tomieQuaternion = tQua * Quaternion.AngleAxis(180, Vector3.up );
			} else {
				tomieQuaternion = tQua;
			}
		}
		
	}
	
	public void TomieBack(){
		Quaternion tQua = tomieCameraParent.transform.rotation;
		tomieQuaternion = tQua * Quaternion.AngleAxis(180, Vector3.up );
	}
	
	public void TomieFront(){
		Quaternion tQua = tomieCameraParent.transform.rotation;
		tomieQuaternion = tQua;
	}
	
	public void MoveToItemPoint( Vector3 itemPoint , string animationControllerName , int messageID = -1 ){
		TomieDataController.Instance.isMoveToItemPoint = true;
		// Zeroing y keeps the walk on the ground plane.
		if ( itemPoint.y != 0 ) {
			itemPoint.y = 0;
		}
		Tomie2DLookAt( itemPoint );
		TomieDataController.Instance.isWalking = true;
		Hashtable TomieHashTable = new Hashtable();
		TomieHashTable.Add("position", itemPoint);
		TomieHashTable.Add("speed", 0.5f);
		TomieHashTable.Add("oncomplete","OnCompleteMoveToItemPoint");
		// The controller name reaches OnCompleteMoveToItemPoint as iTween's oncomplete parameter.
		TomieHashTable.Add("oncompleteparams", animationControllerName );
		iTween.MoveTo(this.gameObject,TomieHashTable);
	}
	
	void OnCompleteMoveToItemPoint( string animationControllerName ){
		TomieDataController.Instance.isMoveToItemPoint = false;
		TomieDataController.Instance.isWalking = false;
		tomieMainController.ChangeAnimatorController( animationControllerName );
		// After arriving, Tomie turns toward the fixed point (-4.5, 0, 4.5), which also updates
		// the backward flag and head.
		Tomie2DLookAt( new Vector3(-4.5f,0,4.5f) );
	}
	
	public void Change2DAnimatorController(){
		if ( TomieDataController.Instance.isDefaultAnimatorController ){
			tomie2DHead.SetActive( !TomieDataController.Instance.isBackward );
			tomie2DHeadBack.SetActive( TomieDataController.Instance.isBackward );
		} else {
			tomie2DHead.SetActive( false );
			tomie2DHeadBack.SetActive( false );
		}
	}
	
	public void Set2DObjectPosition(){
		if ( tomie2DAnimator ) {
			// The candle object is shown only while the animator runs the controller named
			// Tomie2DLookAtCandle.
			candleGameObject.SetActive( tomie2DAnimator.runtimeAnimatorController.name == "Tomie2DLookAtCandle");
		}
	}

}
