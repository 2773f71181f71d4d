/*
 * A singleton holding Tomie's shared state flags. It keeps the animator's IsWalking and IsBackward
 * parameters in step with those flags, but only while the animator runs the default controller
 * named in Start. Its tutorial setter also blocks taps through TManager and shows or hides the
 * tutorial through the main controller. Setting the cooking flag to true notifies the native side.
 */
using UnityEngine;

public class TomieDataController : SingletonMonoBehaviour<TomieDataController> {
	
	public GameObject tomie2DGameObject;
	public Animator tomieAnimator;
	private string defaultAnimatorControllerName;
	
	public bool isNormalMode;
	public bool isMoveToItemPoint;
	public bool isDragged;
	public bool isDraggedFlagForWork;
	public bool isTapped;
	
	private bool _isWalking;
    public bool isWalking {
		get{ return _isWalking; }
		set{ _isWalking = value; 
				// IsWalking is written only under the default controller; other controllers keep
				// just the stored value.
				if ( isDefaultAnimatorController ){
					tomieAnimator.SetBool("IsWalking", value );
				}
			}
	}
	
	private bool _isBackward;
	public bool isBackward{
		get{ return _isBackward; }
		set{ _isBackward = value; 
				// Written only in normal mode with the default controller; ResetIsBackWard
				// reapplies the stored value later.
				if ( isNormalMode && isDefaultAnimatorController ){
					tomieAnimator.SetBool( "IsBackward" , value );
				}
			}
	}
	
	public void ResetIsBackWard(){
		if ( isNormalMode && isDefaultAnimatorController ){
			tomieAnimator.SetBool( "IsBackward" , _isBackward );
		}
	}
	
	public bool isDefaultAnimatorController{
		get{
			// False when there is no animator, which also stops the walking and backward setters
			// from touching it.
			if ( tomieAnimator ) {
				return tomieAnimator.runtimeAnimatorController.name == defaultAnimatorControllerName;
			} else {
				return false;
			}
		}
	}
	
	public bool isDoingLyingAction;
	public bool isTomieSceneTouched;
	
	public TomieMainController mainCtr;
	
	private bool _isTutorial;
	public bool isTutorial {
		get{ return _isTutorial; }
		set{ _isTutorial = value;
			// Taps stay blocked for the whole tutorial and come back when it ends.
			TManager.Instance.isTappable = !_isTutorial;
			if ( _isTutorial ) {
				mainCtr.ShowTutorial();
			} else {
				mainCtr.HideTutorial();
			}
		}
	}

	public bool isDoingCandleAction;
	public bool isDoingCleaningAction;
	public bool isDoingClothingAction;
	public bool isDoingAutoWorkingAction;
	
	private int _animationType;
	
	public int animationType {
		get{ return TManager.Instance.animationType; }
	}
	
	void Start () {
		_isWalking = false;
		_isBackward = false;
		isMoveToItemPoint = false;
		defaultAnimatorControllerName = "Tomie2DAnimator";
		
		GameObject recordPlayer = GameObject.Find( "record_player" );
		if ( recordPlayer ){
			// The record player's IsBGM animation follows the BGM setting once, at start.
			recordPlayer.GetComponent<Animator>().SetBool( "IsBGM" , !SingletonMonoBehaviour<BGMManager>.Instance.isNotBGM );
		}
		
	}
	
	private bool _isReadyForCooking;
	public bool isReadyForCooking {
		get{ return _isReadyForCooking; }
		// Only setting true notifies the native side; setting false just stores the value.
		set{ _isReadyForCooking = value; if(value){NativeMethods.ReadyForCooking();} }
	}

	public void SendMainStartCooking( string itemId ){
		mainCtr.StartCooking( itemId );
	}
}
