/*
 * Moves a character around a room on a NavMeshAgent, lets the player tap or drag it with the
 * mouse, and plays activities by swapping the RuntimeAnimatorController on a child 2D object. Each
 * frame, Update shows the 2D object only while the game runs. CheckAnimationState then either
 * rolls random wander and activity walks or detects the end of an action, and CheckParameter keeps
 * the work animation and the props in step with the ParameterManager singleton. OnItemEnter, given
 * an area name, starts that area's activity after a drag or on arrival from a random walk. State
 * is shared through flags on the TomieDataController and ParameterManager singletons. In this
 * class, only ChangeAnimatorController sets the work, cleaning, eating and rank flags and applies
 * mood gains.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(TomieDataController))]
[RequireComponent(typeof(Animator))]
public class TomieMainController : MonoBehaviour
{
	/// <summary>
	/// Name of the Animator bool raised while dragging outside normal mode.
	/// </summary>
	string draggingParameterName = "Dragging";
	Animator animator;					// Animationをコントロールするためのオブジェクト
	CharacterController character;		// CharacterControllerオブジェクト
	public NavMeshAgent navMeshAgent;
	private string defaultAnimatorControllerName;

	// Use this for initialization
	void Awake()
	{
		// Both the 2D controller and the shadow Projector are fetched only in normal mode.
		if (SingletonMonoBehaviour<TomieDataController>.Instance.isNormalMode) {
			tomie2DController = this.gameObject.GetComponent<Tomie2DController>();

			tomie2DShadow = tomie2DShadowGameObject.GetComponent<Projector> ();
		}
	}
	
	void Start()
	{
		// The Animator is read from the child 2D object, not from this object's own required
		// Animator, and ChangeAnimatorController fetches it again after every swap.
		animator = tomie2DGameObject.GetComponent<Animator>();
		defaultAnimatorControllerName = "Tomie2DAnimator";
		character = GetComponent<CharacterController>();
		// Must be set before RandomPositon is first called on the next line, because it bounds the
		// random range.
		floorSize = floorGameObject.GetComponent<BoxCollider>().size;
		
		// 目標地点を設定
		navMeshAgent.Warp(RandomPositon());
		
		// Faces a second, independent random point, not the spawn point chosen by Warp.
		tomie2DController.Tomie2DLookAt(RandomPositon());
		// Work seat, offset by half a unit in +x and -z from the sit marker; work states are
		// pinned here.
		sitPoint = sitPointGameObject.transform.position + new Vector3(0.5f, 0, -0.5f);

		Vector3 candlePoint = GameObject.Find ("AreaCandle").transform.position;
		// Each area target is flattened to y = 0 so the agent's destinations lie on the floor
		// plane; the ready points are the approach spots for the random walks (candle +0.5 x,
		// cleaning -1 x, mirror +2 z, seat -2 z).
		candlePosition = new Vector3 (candlePoint.x, 0, candlePoint.z);
		readyForCandlePosition = new Vector3 (candlePoint.x + 0.5f, 0, candlePoint.z);

		Vector3 cleaningPoint = GameObject.Find ("AreaCleaning").transform.position;
		cleaningPosition = new Vector3 (cleaningPoint.x, 0, cleaningPoint.z);
		readyForCleaningPosition = new Vector3 (cleaningPoint.x - 1, 0, cleaningPoint.z);

		Vector3 clothingPoint = GameObject.Find ("AreaMirror").transform.position;
		clothingPosition = new Vector3 (clothingPoint.x, 0, clothingPoint.z);
		readyForClothingPosition = new Vector3 (clothingPoint.x, 0, clothingPoint.z + 2);

		Vector3 workingPoint = GameObject.Find ("SitArea").transform.position;
		readyForWorkingPosition = new Vector3 (workingPoint.x, 0, workingPoint.z - 2);
		
		// Saved so every non-special state can restore the shadow to where it began.
		defaultShadowPosition = tomie2DShadow.transform.localPosition;

		// When work was running through sleep, work is resumed; otherwise saved products are
		// loaded and mood is recomputed from the sleep time span.
		if (SingletonMonoBehaviour<ParameterManager>.Instance.isWorkingSleepFlag == true) {
			SingletonMonoBehaviour<ParameterManager>.Instance.StartWork();
		} else {
			SingletonMonoBehaviour<ParameterManager>.Instance.InitProductItemsFormPlayerPref();
			SingletonMonoBehaviour<ParameterManager>.Instance.CalculateMoodBySleepTimeSpan();
		}
		
		ChangeAnimatorController(defaultAnimatorControllerName);
		
		// Lifts the sprite's parent by half the height times sin 60°, plus 0.25. With tomieHeight
		// 2 that is 2 × 0.5 × 0.866 + 0.25 ≈ 1.116.
		float tomieY = tomieHeight * 0.5f * Mathf.Sin(60 * Mathf.Deg2Rad);
		tomieY = tomieY + 0.25f;

		tomie2DGameObject.transform.parent.localPosition = new Vector3 (0.0f, tomieY, 0.0f);

		tomie2DHeadAnimator = tomie2DHead.GetComponent<Animator> ();

		// Runs DoRandomAction again at start if the ParameterManager flag isRandomActionFlag is
		// set.
		if (SingletonMonoBehaviour<ParameterManager>.Instance.isRandomActionFlag == true) {
			DoRandomAction();
		}
	}
	
	void Update()
	{
		// The 2D visuals follow the game state every frame; CheckParameter below runs even while
		// the game is off.
		tomie2D.SetActive(SingletonMonoBehaviour<TManager>.Instance.isGame);

		if (SingletonMonoBehaviour<TManager>.Instance.isGame == true) {
			CheckAnimationState();
		}

		CheckParameter ();
	}
	
	/// <summary>
	/// Passes the current time to ParameterManager, then keeps the work animation and the prop
	/// objects consistent with its values.
	/// </summary>
	void CheckParameter() {
		SingletonMonoBehaviour<ParameterManager>.Instance.CheckParameter(Time.time);

		if (SingletonMonoBehaviour<ParameterManager>.Instance.isWorkFlag == true) {
			// Work ends when mood hits zero, and again whenever the work flag is off while the
			// work controller is still loaded. The name compared is the loaded controller asset's
			// name.
			if (SingletonMonoBehaviour<ParameterManager>.Instance.mood == 0 && animator.runtimeAnimatorController.name == "Tomie2DWork") {
				animator.SetTrigger("Finish");
			}

			if (animator.runtimeAnimatorController.name == "Tomie2DWork") {
				animator.SetBool("IsBoost", SingletonMonoBehaviour<ParameterManager>.Instance.isBoost);
			}
		} else {
			if (animator.runtimeAnimatorController.name == "Tomie2DWork") {
				animator.SetTrigger("Finish");
			}
		}

		// The cleaning prop is hidden while cleaning is under way or when there is no cleaning
		// rank; the cooking and clothing props show only when their rank is above zero.
		if (SingletonMonoBehaviour<ParameterManager>.Instance.isEfficiencyFlag == true ||
				SingletonMonoBehaviour<ParameterManager>.Instance.cleaningRank == 0) {
			objCleaning.SetActive(false);
		} else {
			objCleaning.SetActive(true);
		}

		if (SingletonMonoBehaviour<ParameterManager>.Instance.cookingRank == 0) {
			objCooking.SetActive(false);
		} else {
			objCooking.SetActive(true);
		}

		if (SingletonMonoBehaviour<ParameterManager>.Instance.clothingRank == 0) {
			objClothing.SetActive(false);
		} else {
			objClothing.SetActive(true);
		}

		// The product prop shows during work or while any product item remains.
		if (SingletonMonoBehaviour<ParameterManager>.Instance.isWorkFlag == true ||
			SingletonMonoBehaviour<ParameterManager>.Instance.productItems.Count > 0) {
			objProduct.SetActive(true);
		} else {
			objProduct.SetActive(false);
		}
	}
	
	private void CheckAnimationState() {
		// Nothing here runs while the 2D controller is walking to an item point.
		if (SingletonMonoBehaviour<TomieDataController>.Instance.isMoveToItemPoint == true) return;

		if (SingletonMonoBehaviour<TomieDataController>.Instance.isDefaultAnimatorController == true) {
			// One roll in 0..1023 per frame picks at most one event. Values 0–2 (3/1024) start a
			// wander, at 60 fps about one every 5.7 s. 100, 150, 200, 250 and 300–450 in steps of
			// 50 each have a 1/1024 chance, and 1001–1023 (23/1024) try auto work.
			int randomValue = Random.Range(0, 1024);
			if (randomValue < 3) {
				AnimatorStateInfo animState = tomie2DHeadAnimator.GetCurrentAnimatorStateInfo(0);
				if (animState.IsName("Base Layer.Tomie2DCrying") == false && 
			    	animState.IsName("Base Layer.Tomie2DLookUp") == false) {
					// A new wander target is chosen only when the agent is idle: it has no path,
					// or it has a path but zero velocity.
					if (navMeshAgent.hasPath == true) {
						if (navMeshAgent.velocity == Vector3.zero) {
							ChangeDestinationWithDrag(false);
						}
					} else {
						ChangeDestinationWithDrag(false);
					}
				}
			}
			else if (randomValue == 100) {
				// Crying only starts while standing still, and it disables the agent so the
				// character stays in place.
				if (SingletonMonoBehaviour<TomieDataController>.Instance.isWalking == false) {
					SetTomie2DHeadTrigger("Crying");
					navMeshAgent.enabled = false;
				}
			}
			else if (randomValue == 150) {
				SetTomie2DHeadTrigger("Smiling");
				SetTomie2DHeadActionType(0);
			}
			else if (randomValue == 200) {
				SetTomie2DHeadTrigger("Smiling");
				SetTomie2DHeadActionType(1);
			}
			else if (randomValue == 250) {
				SetTomie2DHeadActionType(2);
				navMeshAgent.enabled = false;
			}
			if (randomValue == 300) {
				// The lying walk is allowed only once at a time; on arrival OnItemEnter reads
				// isDoingLyingAction to start lying.
				if (navMeshAgent.enabled == true &&
					SingletonMonoBehaviour<TomieDataController>.Instance.isDoingLyingAction == false) {
					SingletonMonoBehaviour<TomieDataController>.Instance.isDoingLyingAction = true;
					tomie2DController.Tomie2DLookAt(tomie2DLyingPosition);
					navMeshAgent.SetDestination(tomie2DLyingPosition);
				}
			} else if (randomValue == 350) {
				// Candle, cleaning and clothing walks exclude each other: none starts while any of
				// the three flags is set, and cleaning and clothing also need a rank above zero.
				if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCandleAction == false &&
				    SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCleaningAction == false &&
				    SingletonMonoBehaviour<TomieDataController>.Instance.isDoingClothingAction == false &&
					navMeshAgent.enabled == true) {
					SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCandleAction = true;
					tomie2DController.Tomie2DLookAt(readyForCandlePosition);
					navMeshAgent.SetDestination(readyForCandlePosition);
				}
			} else if (randomValue == 400) {
				if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCandleAction == false &&
				    SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCleaningAction == false &&
				    SingletonMonoBehaviour<TomieDataController>.Instance.isDoingClothingAction == false &&
				    SingletonMonoBehaviour<ParameterManager>.Instance.cleaningRank > 0 &&
					navMeshAgent.enabled == true) {
					SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCleaningAction = true;
					tomie2DController.Tomie2DLookAt(readyForCleaningPosition);
					navMeshAgent.SetDestination(readyForCleaningPosition);
				}
			} else if (randomValue == 450) {
				if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCandleAction == false &&
				    SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCleaningAction == false &&
				    SingletonMonoBehaviour<TomieDataController>.Instance.isDoingClothingAction == false &&
				    SingletonMonoBehaviour<ParameterManager>.Instance.clothingRank > 0 &&
					navMeshAgent.enabled == true) {
					SingletonMonoBehaviour<TomieDataController>.Instance.isDoingClothingAction = true;
					tomie2DController.Tomie2DLookAt(readyForClothingPosition);
					navMeshAgent.SetDestination(readyForClothingPosition);
				}
			} else if (randomValue > 1000) {
				// Auto work is tried only when ParameterManager allows it and its product check
				// passes.
				if (SingletonMonoBehaviour<ParameterManager>.Instance.isAutoWorkingFlag == true &&
				    SingletonMonoBehaviour<ParameterManager>.Instance.CheckProductBeforeAutoWork()) {
					CheckAnimationStateInAutoWorkingForDefault();
				}
			}

			// isWalking is derived from agent velocity, and crying reads it on later frames.
			SingletonMonoBehaviour<TomieDataController>.Instance.isWalking = navMeshAgent.velocity != Vector3.zero;
			ChangeTomie2DDirection();

			// In the default controller the shadow always uses its original shape and position.
			tomie2DShadow.aspectRatio = 1.0f;
			tomie2DShadow.transform.localPosition = defaultShadowPosition;
		} else {
			AnimatorStateInfo animState = animator.GetCurrentAnimatorStateInfo(0);
			// ActionEnd marks the end of an action controller. The character then returns to the
			// default controller, the agent is re-enabled and every action flag is cleared so new
			// random walks can start.
			if (animState.IsName("Base Layer.ActionEnd") == true) {
				ChangeAnimatorController(defaultAnimatorControllerName);
				navMeshAgent.enabled = true;
				if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingLyingAction == true) {
					SingletonMonoBehaviour<TomieDataController>.Instance.isDoingLyingAction = false;
				}
				if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCandleAction == true) {
					SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCandleAction = false;
				}
				if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCleaningAction == true) {
					SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCleaningAction = false;
				}
				if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingClothingAction == true) {
					SingletonMonoBehaviour<TomieDataController>.Instance.isDoingClothingAction = false;
				}
				if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingAutoWorkingAction == true) {
					SingletonMonoBehaviour<TomieDataController>.Instance.isDoingAutoWorkingAction = false;
				}
			} else {
				// While an action animation plays, the agent stays disabled so navigation cannot
				// move the character.
				navMeshAgent.enabled = false;
			}

			// Lying, sitting-back, listless and crying-body poses each stretch and shift the
			// projected shadow to match the pose; any other state uses the default.
			if (animState.IsName("Base Layer.Tomie2DLyingShirt") == true) {
				tomie2DShadow.aspectRatio = 3.0f;
				tomie2DShadow.transform.localPosition = new Vector3(-.2f, 1.6f, -1.3f);
			} else if (animState.IsName("Base Layer.Tomie2DSitBackShirt") == true) {
				tomie2DShadow.aspectRatio = 1.0f;
				tomie2DShadow.transform.localPosition = new Vector3(0.0f, 1.6f, 0.75f);
			} else if (animState.IsName("Base Layer.Tomie2DLyingStarted") == true) {
				tomie2DShadow.aspectRatio = 3.0f;
				tomie2DShadow.transform.localPosition = new Vector3(-.2f, 1.6f, -1.3f);
			} else if (animState.IsName("Base Layer.Tomie2DListlessness") == true) {
				tomie2DShadow.aspectRatio = 2.0f;
				tomie2DShadow.transform.localPosition = new Vector3(0.75f, 1.6f, 1.3f);
			} else if (animState.IsName("Base Layer.Tomie2DCryingBody") == true) {
				tomie2DShadow.aspectRatio = 2.0f;
				tomie2DShadow.transform.localPosition = new Vector3(0.0f, 1.6f, 1.6f);
			} else {
				tomie2DShadow.aspectRatio = 1.0f;
				tomie2DShadow.transform.localPosition = defaultShadowPosition;
			}
			
			// Both work states pin the character to the seat every frame.
			if (animState.IsName("Base Layer.Tomie2DWork") == true || 
				animState.IsName("Base Layer.Tomie2DWorkHyper") == true) {
				this.transform.position = sitPoint;
			}
		}
	}

	private void CheckAnimationStateInAutoWorkingForDefault() {
		// The flag stops the frequent auto-work rolls from picking the seat again once a walk to
		// it is under way; OnItemEnter at SitArea reads it to start work.
		if (SingletonMonoBehaviour<ParameterManager>.Instance.isWorkFlag == false &&
		    SingletonMonoBehaviour<TomieDataController>.Instance.isDoingAutoWorkingAction == false) {
			SingletonMonoBehaviour<TomieDataController>.Instance.isDoingAutoWorkingAction = true;
			// The controller is reset here so a walk can start even from a non-default controller.
			ChangeAnimatorController(defaultAnimatorControllerName);
			tomie2DController.Tomie2DLookAt(readyForWorkingPosition);
			navMeshAgent.enabled = true;
			navMeshAgent.SetDestination(readyForWorkingPosition);
		}
	}

	/// <summary>
	/// Head triggers fire only in normal mode, with the head active and the default controller
	/// loaded; otherwise the call does nothing.
	/// </summary>
	private void SetTomie2DHeadTrigger(string triggerName) {
		if (SingletonMonoBehaviour<TomieDataController>.Instance.isNormalMode == true) {
			if (tomie2DHead.activeSelf == true &&
			    SingletonMonoBehaviour<TomieDataController>.Instance.isDefaultAnimatorController == true)
				tomie2DHeadAnimator.SetTrigger(triggerName);
		}
	}

	/// <summary>
	/// Same guards as SetTomie2DHeadTrigger, applied to the head's ActionType integer.
	/// </summary>
	private void SetTomie2DHeadActionType(int intValue) {
		if (SingletonMonoBehaviour<TomieDataController>.Instance.isNormalMode == true) {
			if (tomie2DHead.activeSelf == true &&
			    SingletonMonoBehaviour<TomieDataController>.Instance.isDefaultAnimatorController == true)
				tomie2DHeadAnimator.SetInteger("ActionType", intValue);
		}
	}

	private void ChangeTomie2DDirection() {
		// Turns the sprite only while moving, so it keeps facing its last heading when stopped.
		if (tomie2DController != null && navMeshAgent.velocity != Vector3.zero) {
			tomie2DController.DoRotation(navMeshAgent.velocity);
		}
	}
	
	// Characterがクリックされた時の処理
	void OnMouseDown()
	{
		if (SingletonMonoBehaviour<TManager>.Instance.isTappable == true) {
			// Time and position of the press are stored: OnMouseDrag and OnMouseUp compare against
			// them to tell a tap from a drag.
			mouseDownPosition = Input.mousePosition;
			// isDragged is set at once; OnMouseUp clears it again if the press turns out to be a
			// tap.
			SingletonMonoBehaviour<TomieDataController>.Instance.isDragged = true;
			sinceOnMouseDown = Time.time;
			
			SingletonMonoBehaviour<TomieDataController>.Instance.isTapped = true;
			
			// クリックした位置と自分の中心との差を計算しておく
			// （あとでドラッグ中にクリックした位置と自分の中心の相対位置を保つ）
			Vector3 selfPosition = tomieCamera.WorldToScreenPoint(transform.position);
			// The screen-space offset keeps the grab point under the cursor, so the character does
			// not jump to centre on the pointer.
			offset = Input.mousePosition - new Vector3(selfPosition.x, selfPosition.y, 0);
			
			if (SingletonMonoBehaviour<TomieDataController>.Instance.isDefaultAnimatorController == false) {
				ChangeAnimatorController(defaultAnimatorControllerName);
			}
			
			if(SingletonMonoBehaviour<TomieDataController>.Instance.isNormalMode == true) {
				SetTomie2DHeadTrigger("Expression");
			}

			if(navMeshAgent.enabled == true) {
				// The agent is halted so it does not keep walking while held.
				navMeshAgent.Stop(true);
			}
		}
	}
	
	// Characterがドラッグされている間の処理
	void OnMouseDrag()
	{
		if (SingletonMonoBehaviour<TManager>.Instance.isTappable == true) {
			// For the first timeThreshold seconds (0.15 by default) the press is treated as a
			// possible tap and nothing moves.
			if (Time.time - sinceOnMouseDown < timeThreshold) {
				return;
			}

			if (SingletonMonoBehaviour<TomieDataController>.Instance.isMoveToItemPoint == true) return;

			// Lifting to y = 2 disables the agent inside ChangePositionY, so the
			// CharacterController can move the character freely.
			if (mouseDownPosition != Input.mousePosition) {
				ChangePositionY(2.0f);
			}
			
			// In normal mode the dragged controller is loaded on every drag frame; in the other
			// mode only the Dragging bool is raised, once.
			if (SingletonMonoBehaviour<TomieDataController>.Instance.isNormalMode == true) {
				ChangeAnimatorController("Tomie2D/Tomie2DDragged");
			} else {
				if (animator.GetBool(draggingParameterName) == false) {
					animator.SetBool(draggingParameterName, true);
				}
			}

			// The ray passes through the grab point corrected by the offset, against layer 20
			// first and then layer 21.
			Ray ray = tomieCamera.ScreenPointToRay(Input.mousePosition - offset);
			RaycastHit hit;
			float dis = 0.0f;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 20)) {
				Vector3 hitPos = hit.point;
				hitPos.y = this.transform.position.y;
				character.Move(hitPos - this.transform.position);
				
				dis = Vector3.Distance(this.transform.position, hitPos);
				
				// Only a layer-20 hit is stored, so StopAction warps the agent to the last point
				// found on that layer.
				hitPosition = hitPos;
			} else if (Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 21)) {
				Vector3 hitPos = hit.point;
				hitPos.y = this.transform.position.y;
				character.Move(hitPos - this.transform.position);
				
				dis = Vector3.Distance( this.transform.position, hitPos );
			}
		}
	}
	
	// Characterのドラッグが完了した時
	void OnMouseUp()
	{
		if (SingletonMonoBehaviour<TManager>.Instance.isTappable == true) {
			SingletonMonoBehaviour<TomieDataController>.Instance.isTapped = false;
			
			// Example: press at 10.00 s, release at 10.10 s gives 0.10 < 0.15, so it counts as a
			// tap; releasing at 10.20 s counts as a drag.
			if (Time.time - sinceOnMouseDown < timeThreshold) {
				// ドラッグしていない、タップした
				SingletonMonoBehaviour<TomieDataController>.Instance.isDragged = false;
				
				if (SingletonMonoBehaviour<TomieDataController>.Instance.isNormalMode == true) {
					
				} else {
					if (SingletonMonoBehaviour<TomieDataController>.Instance.isDefaultAnimatorController == true) {
						// In the non-normal mode a tap plays the Tapped trigger, but only on the
						// default controller.
						animator.SetTrigger("Tapped");
					}
				}

				// The agent may have been disabled by crying or an action; a tap turns it back on.
				if (navMeshAgent.enabled == false)
					navMeshAgent.enabled = true;

			} else {
				SingletonMonoBehaviour<TomieDataController>.Instance.isDragged = true;

				// After a drag the agent lands at the drop point and heads to a random destination
				// with isDragged still true, so OnItemEnter treats an area reached next as a drop;
				// every action flag is then cleared.
				StopAction();

				SingletonMonoBehaviour<TomieDataController>.Instance.isDoingLyingAction = false;
				SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCandleAction = false;
				SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCleaningAction = false;
				SingletonMonoBehaviour<TomieDataController>.Instance.isDoingClothingAction = false;
				
				SingletonMonoBehaviour<TomieDataController>.Instance.isDoingAutoWorkingAction = false;
			}
			
			// In normal mode the dragged controller is always swapped back on release, whether it
			// was a tap or a drag.
			if (SingletonMonoBehaviour<TomieDataController>.Instance.isNormalMode == true) {
				ChangeAnimatorController(defaultAnimatorControllerName);
			}
		}
	}

	private void StopAction() {
		// Warp needs an enabled agent, so it is turned on first.
		if (navMeshAgent.enabled == false)
			navMeshAgent.enabled = true;

		navMeshAgent.Warp (hitPosition);

		ChangeDestinationWithDrag (true);
	}

	private void ChangePositionY(float newPositionY) {
		// The agent is turned off before the height changes, so navigation does not pull the
		// character back down to the mesh.
		if (navMeshAgent.enabled == true) {
			navMeshAgent.enabled = false;
		}

		// A local copy of the position; the field of the same name is not touched.
		Vector3 candlePosition = this.transform.position;
		candlePosition.y = newPositionY;
		this.transform.position = candlePosition;
	}
	
	private void OnItemEnter(string itemName) {
		// With isDragged set, the area was reached by a drop or drag follow-up: the flag is
		// consumed, isDraggedFlagForWork is raised and the agent is stopped before the area's
		// action starts.
		if (SingletonMonoBehaviour<TomieDataController>.Instance.isDragged == true) {
			SingletonMonoBehaviour<TomieDataController>.Instance.isDragged = false;
			SingletonMonoBehaviour<TomieDataController>.Instance.isDraggedFlagForWork = true;
			
			navMeshAgent.enabled = false;
			GameObject itemObject = GameObject.Find(itemName);
			
			switch (itemName) {
			case "AreaCooking":
				// Cooking only raises the ready flag; the eating animation starts later through
				// StartCooking.
				this.ReadyForCooking();
				break;
			case "AreaCleaning":
				tomie2DController.Tomie2DLookAt(new Vector3(5.0f, 0, 10.0f));
				ChangeAnimatorController("Tomie2DCleaning");
				break;
			case "AreaLying":
				tomie2DController.TomieBack();
				ChangeAnimatorController("Tomie2D/Tomie2DLying");
				break;
			case "SitArea":
				// The seat starts work if the auto-work product check passes, otherwise if the
				// manual product check passes; if neither passes, no action starts.
				if (SingletonMonoBehaviour<ParameterManager>.Instance.isAutoWorkingFlag == true &&
				    SingletonMonoBehaviour<ParameterManager>.Instance.CheckProductBeforeAutoWork()) {
					tomie2DController.MoveToItemPoint(sitPoint, "Tomie2DWork");
				} else if (SingletonMonoBehaviour<ParameterManager>.Instance.CheckProductBeforeWork()) {
					tomie2DController.MoveToItemPoint(sitPoint, "Tomie2DWork");
				}
				break;
			case "SitBackArea":
				tomie2DController.Tomie2DLookAt(new Vector3(3.5f, 0, 3.5f));
				ChangeAnimatorController("Tomie2DSitBack");
				break;
			case "AreaMirror":
				tomie2DController.Tomie2DLookAt(new Vector3(-4.5f, 0, 4.5f));
				ChangeAnimatorController("Tomie2DMakeUp");
				break;
			case "AreaCandle":
				// The candle action needs no cleaning under way and the product prop hidden.
				if (SingletonMonoBehaviour<ParameterManager>.Instance.isEfficiencyFlag == false &&
				    objProduct.activeSelf == false) {
					tomie2DController.MoveToItemPoint(GameObject.Find(itemName).transform.position, "Tomie2D/Tomie2DLookAtCandle");
				}
				break;
				
			default:
				break;
			}
		} else {
			// Without a drag, an action starts only when its flag from a random walk matches the
			// area entered, so passing through other areas does nothing.
			if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingLyingAction == true && itemName == "AreaLying") {
				tomie2DController.TomieBack();
				ChangeAnimatorController("Tomie2D/Tomie2DLying");
			}
			
			if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCandleAction == true &&
				itemName == "AreaCandle" &&
			    SingletonMonoBehaviour<ParameterManager>.Instance.isEfficiencyFlag == false &&
			    objProduct.activeSelf == false ) {
				tomie2DController.MoveToItemPoint(GameObject.Find(itemName).transform.position, "Tomie2D/Tomie2DLookAtCandle");
			}

			if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingCleaningAction == true && itemName == "AreaCleaning") {
				tomie2DController.Tomie2DLookAt(new Vector3(5.0f, 0, 10.0f));
				ChangeAnimatorController("Tomie2DCleaning");
			}
			
			if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingClothingAction == true && itemName == "AreaMirror") {
				tomie2DController.Tomie2DLookAt(new Vector3(-4.5f, 0, 4.5f));
				ChangeAnimatorController("Tomie2DMakeUp");
			}

			if (SingletonMonoBehaviour<TomieDataController>.Instance.isDoingAutoWorkingAction == true && itemName == "SitArea") {
				tomie2DController.MoveToItemPoint(sitPoint, "Tomie2DWork");
			}
		}
	}
	
	private Vector3 RandomPositon() {
		// 移動範囲はタイルのサイズに依存
		float randomX	= Random.Range(floorSize.x * -0.5f, floorSize.x * 0.5f);
		float randomZ	= Random.Range(floorSize.y * -0.5f, floorSize.y * 0.5f);
		
		return new Vector3(randomX, 0, randomZ );
	}
	
	private void ChangeDestinationWithDrag(bool boolValue) {
		// The caller decides isDragged: true after a drop, false for a normal wander.
		SingletonMonoBehaviour<TomieDataController>.Instance.isDragged = boolValue;
		targetPosition = RandomPositon();
		// The agent is re-enabled first, since SetDestination needs an active agent.
		if(navMeshAgent.enabled == false) navMeshAgent.enabled = true;
		navMeshAgent.SetDestination(targetPosition);
	}
	
	public void ChangeAnimatorController(string animatorControllerName) {
		// Rank and efficiency restart at zero whenever work begins.
		if (animatorControllerName == "Tomie2DWork") {
			SingletonMonoBehaviour<ParameterManager>.Instance.rank = 0;
			SingletonMonoBehaviour<ParameterManager>.Instance.efficiency = 0;
		}
		
		// The body sprite is hidden and cleared while the controller is swapped, so no frame of
		// the previous animation shows.
		tomie2DBodySprite.renderer.enabled = false;
		tomie2DBodySprite.sprite = null;
		// The name is a Resources path, so names with a folder prefix such as
		// "Tomie2D/Tomie2DLying" also load.
		tomie2DGameObject.GetComponent<Animator>().runtimeAnimatorController = Resources.Load(animatorControllerName) as RuntimeAnimatorController;

		animator = tomie2DGameObject.GetComponent<Animator>();
		
		tomie2DController.Change2DAnimatorController ();
		
		// Each flag is true only for its own controller, so every swap, including back to default,
		// clears the other activity flags.
		if (animatorControllerName == "Tomie2DWork") {
			SingletonMonoBehaviour<ParameterManager>.Instance.isWorkFlag = true;
		} else {
			SingletonMonoBehaviour<ParameterManager>.Instance.isWorkFlag = false;
		}
		
		tomie2DBodySprite.renderer.enabled = true;
		
		if (animatorControllerName == "Tomie2DCleaning") {
			SingletonMonoBehaviour<ParameterManager>.Instance.isEfficiencyFlag = true;
		} else {
			SingletonMonoBehaviour<ParameterManager>.Instance.isEfficiencyFlag = false;
		}
		
		if (animatorControllerName == "Tomie2DEat") {
			SingletonMonoBehaviour<ParameterManager>.Instance.isEatingFlag = true;
		} else {
			SingletonMonoBehaviour<ParameterManager>.Instance.isEatingFlag = false;
		}
		
		if (animatorControllerName == "Tomie2DMakeUp") {
			SingletonMonoBehaviour<ParameterManager>.Instance.isRankFlag = true;
		} else {
			SingletonMonoBehaviour<ParameterManager>.Instance.isRankFlag = false;
		}

		if (animatorControllerName == "Tomie2DCleaning") {
			if (SingletonMonoBehaviour<ParameterManager>.Instance.cleaningRank > 0) {
				animator.SetInteger("Rank", SingletonMonoBehaviour<ParameterManager>.Instance.cleaningRank);
				int cleaningValue = SingletonMonoBehaviour<ParameterManager>.Instance.cleaningRank + 1;
				// Cleaning raises mood by rank + 1, capped at 60 + 5 × rank, and only when mood is
				// below that cap. With rank 2 the cap is 70, so mood 68 becomes min(70, 71) = 70,
				// and mood 75 stays 75. With rank 0 the Rank parameter is 1 and mood is unchanged.
				if (SingletonMonoBehaviour<ParameterManager>.Instance.mood < 60 + SingletonMonoBehaviour<ParameterManager>.Instance.cleaningRank * 5) {
					SingletonMonoBehaviour<ParameterManager>.Instance.mood = Mathf.Min(60 + SingletonMonoBehaviour<ParameterManager>.Instance.cleaningRank * 5,
					                                                                   SingletonMonoBehaviour<ParameterManager>.Instance.mood + cleaningValue);
				}
			} else {
				animator.SetInteger("Rank", 1);
			}
		}
		
		if (animatorControllerName == "Tomie2DEat") {
			int cookingRank = SingletonMonoBehaviour<ParameterManager>.Instance.cookingRank;

			// Eating adds 10 × (cookingRank + 1) with no cap here; rank 0 gives +10 and rank 2
			// gives +30.
			SingletonMonoBehaviour<ParameterManager>.Instance.mood += 10 * (cookingRank + 1);
		}
		
		if (animatorControllerName == "Tomie2DMakeUp") {
			// Make-up follows the cleaning rule with clothingRank, but sets no animator parameter;
			// rank 0 gives no gain.
			if (SingletonMonoBehaviour<ParameterManager>.Instance.clothingRank > 0) {
				int clothingValue = SingletonMonoBehaviour<ParameterManager>.Instance.clothingRank + 1;
				if (SingletonMonoBehaviour<ParameterManager>.Instance.mood < 60 + SingletonMonoBehaviour<ParameterManager>.Instance.clothingRank * 5) {
					SingletonMonoBehaviour<ParameterManager>.Instance.mood = Mathf.Min(60 + SingletonMonoBehaviour<ParameterManager>.Instance.clothingRank * 5,
					                                                                   SingletonMonoBehaviour<ParameterManager>.Instance.mood + clothingValue);
				}
			}
		}
	}
	
	private void ReadyForCooking() {
		SingletonMonoBehaviour<TomieDataController>.Instance.isReadyForCooking = true;
	}
	
	public void StartCooking(string itemIdString) {
		// Cooking uses a fixed spot and facing, not the area's position.
		this.transform.position = new Vector3(3.2f, 0, -2.2f);
		tomie2DController.Tomie2DLookAt(new Vector3(5.0f, 0, 10.0f));
		ChangeAnimatorController("Tomie2DEat");
	}
	
	public void DoRandomAction() {
		SingletonMonoBehaviour<TomieDataController>.Instance.isDragged = false;
		// Work is ended first, so a random pose never overlaps the work controller.
		StopWorkAnimation();
		
		SingletonMonoBehaviour<ParameterManager>.Instance.isRandomActionFlag = true;
		
		int randomAction = Random.Range(0, 3);
		
		// A roll in 0..29 picks the pose; only 0–5 act, about a 20% chance, and 4 and 5 also need
		// their rank. Any other value leaves the character as it was.
		int randomPosition = Random.Range(0, 30);
		
		switch (randomPosition) {
		case 0:
			SingletonMonoBehaviour<ParameterManager>.Instance.isBackwardStartFlag = false;
			tomie2DController.TomieFront();
			navMeshAgent.enabled = false;
			this.transform.position = tomie2DLyingPosition;
			ChangeAnimatorController("Tomie2DSitBack");
			break;
		case 1:
			SingletonMonoBehaviour<ParameterManager>.Instance.isBackwardStartFlag = true;
			tomie2DController.TomieBack();
			navMeshAgent.enabled = false;
			this.transform.position = tomie2DLyingPosition;
			ChangeAnimatorController("Tomie2D/Tomie2DLying");
			// Type is set after the swap because ChangeAnimatorController replaces the controller
			// and refreshes the animator reference.
			animator.SetInteger("Type", 1);
			break;
		case 2:
			SingletonMonoBehaviour<ParameterManager>.Instance.isBackwardStartFlag = false;
			tomie2DController.TomieFront();
			navMeshAgent.enabled = false;
			this.transform.position = tomie2DLyingPosition;
			ChangeAnimatorController("Tomie2DListlessness");
			break;
		case 3:
			SingletonMonoBehaviour<ParameterManager>.Instance.isBackwardStartFlag = false;
			tomie2DController.TomieFront();
			navMeshAgent.enabled = false;
			this.transform.position = candlePosition;
			ChangeAnimatorController("Tomie2DCryingBody");
			break;
		case 4:
			if (SingletonMonoBehaviour<ParameterManager>.Instance.cleaningRank > 0) {
				SingletonMonoBehaviour<ParameterManager>.Instance.isBackwardStartFlag = false;
				tomie2DController.TomieFront();
				navMeshAgent.enabled = false;
				this.transform.position = readyForCleaningPosition;
				ChangeAnimatorController("Tomie2DCleaning");
			}
			break;
		case 5:
			if (SingletonMonoBehaviour<ParameterManager>.Instance.clothingRank > 0) {
				SingletonMonoBehaviour<ParameterManager>.Instance.isBackwardStartFlag = false;
				tomie2DController.TomieFront();
				navMeshAgent.enabled = false;
				this.transform.position = readyForClothingPosition;
				ChangeAnimatorController("Tomie2DMakeUp");
			}
			break;
		default:break;
		}
	}

	public void StopWorkAnimation() {
		// Acts only when the work controller is loaded: the Finish trigger is set, then the
		// default controller is loaded and the agent is re-enabled.
		if (animator.runtimeAnimatorController.name == "Tomie2DWork") {
			animator.SetTrigger("Finish");
			ChangeAnimatorController(defaultAnimatorControllerName);
			
			navMeshAgent.enabled = true;
		}
	}

	public void ShowTutorial() {
		// The tutorial starts from the default controller; only normal mode then walks to the seat
		// and sits.
		if (SingletonMonoBehaviour<TomieDataController>.Instance.isDefaultAnimatorController == false) {
			ChangeAnimatorController(defaultAnimatorControllerName);
		}
		
		if (SingletonMonoBehaviour<TomieDataController>.Instance.isNormalMode == true) {
			tomie2DController.MoveToItemPoint(sitPoint, "Tomie2D/Tomie2DSit", 47);
		}
	}

	public void HideTutorial() {
		// Always loads the default controller and resumes navigation, whatever state the tutorial
		// left.
		ChangeAnimatorController(defaultAnimatorControllerName);
		navMeshAgent.enabled = true;
	}
	
	/// <summary>
	/// The last random wander destination.
	/// </summary>
	public Vector3 targetPosition;

	/// <summary>
	/// Screen-space distance between the press point and the character's screen position.
	/// </summary>
	Vector3	offset;
	
	/// <summary>
	/// Tap/drag boundary in seconds, used by both OnMouseDrag and OnMouseUp.
	/// </summary>
	public float timeThreshold = 0.15f;
	private float sinceOnMouseDown;
	/// <summary>
	/// Last drag point on layer 20; StopAction warps the agent here.
	/// </summary>
	private Vector3 hitPosition;
	
	public Camera tomieCamera;
	public GameObject floorGameObject;
	public Vector3 floorSize;
	
	public GameObject tomie2D;
	public GameObject tomie2DGameObject;
	Tomie2DController tomie2DController;
	
	public float tomieHeight;

	/// <summary>
	/// Target of the lying walk and the position used by the first three random poses.
	/// </summary>
	Vector3 tomie2DLyingPosition = new Vector3(2.3f, 0, -1.0f);
	Vector3 tomie2DCandleNavPosition = new Vector3(2.0f, 0, 1.5f);
	/// <summary>
	/// Work seat, set in Start from sitPointGameObject.
	/// </summary>
	Vector3 sitPoint;
	
	Vector3 mouseDownPosition;
	
	public GameObject tomie2DHead;
	public GameObject tomie2DHeadBack;
	 
	/// <summary>
	/// Head Animator, used for expression triggers and read for the crying and look-up states.
	/// </summary>
	Animator tomie2DHeadAnimator;

	public GameObject tomie2DShadowGameObject;
	Projector tomie2DShadow;

	/// <summary>
	/// Shadow localPosition captured in Start.
	/// </summary>
	Vector3 defaultShadowPosition;

	public GameObject sitPointGameObject;
	public Vector3 tutorialPosition;

	public GameObject areaCleaning;
	public GameObject areaCooking;
	public GameObject areaClothing;
	
	public GameObject objCleaning;
	public GameObject objCooking;
	public GameObject objClothing;
	public GameObject objProduct;

	public SpriteRenderer tomie2DBodySprite;

	/// <summary>
	/// Floor-level area points and their approach spots, all computed once in Start from scene
	/// objects.
	/// </summary>
	private Vector3 candlePosition;
	private Vector3 readyForCandlePosition;
	private Vector3 cleaningPosition;
	private Vector3 readyForCleaningPosition;
	private Vector3 clothingPosition;
	private Vector3 readyForClothingPosition;

	private Vector3 readyForWorkingPosition;
}
