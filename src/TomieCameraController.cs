/*
 * Pans and zooms the orthographic camera, but only while TManager allows taps, the game is active
 * and no Tomie tap is in progress. The pointer must also be inside the vertical band or already
 * dragging. Two touches pinch-zoom within the orthographicSize limits. One pointer drags the
 * camera, clamped by four edge markers, and after release the camera glides on by the last frame's
 * movement. Two releases in quick succession step through three zoom levels with iTween.
 * orthographicSize[0] is the largest size allowed, [2] the smallest, and Start uses [1].
 */
using System.Collections;
using UnityEngine;

public class TomieCameraController : MonoBehaviour {

	/// <summary>
	/// Time of the last release; set to -1 after a double click so a third click cannot pair with
	/// the second.
	/// </summary>
	private float doubleClickStart;

	private Vector2 fromPosition;
	
	private Vector3 defaultCameraPosition;

	private float beganDistance;

	/// <summary>
	/// Read at indices 0, 1 and 2, so it needs at least three entries.
	/// </summary>
	public float[] orthographicSize;
	
	private int scaleIndex;

	private Vector3 screenPoint = Vector3.zero;

	private Vector3 offset = Vector3.zero;

	private Vector3 offsetMoveCameraForZoom = Vector3.zero;

	public GameObject dummy;
	
	public float pinchDistanceBuffer = 0.3f;
	
	/// <summary>
	/// Viewport y limits: presses outside 0.12 to 0.94 are ignored, and the top and bottom markers
	/// clamp drags against the same values.
	/// </summary>
	public float bufferTop = 0.94f;
	public float bufferButtom = 0.12f;

	public float scrollBufferY;

	/// <summary>
	/// Set on a press inside the band so a drag keeps working after the pointer leaves the band.
	/// </summary>
	public bool isAcceptedMouseDown;

	public GameObject dummyTop;

	public GameObject dummyLeft;

	public GameObject dummyBottom;

	public GameObject dummyRight;

	private bool isSlide;
	private Vector3 slideStartPosition;
	/// <summary>
	/// Target of the glide after release: the last position plus the last frame's movement.
	/// </summary>
	private Vector3 slideEndPosition;

	private bool isZoom;
	
	void Start () {
		defaultCameraPosition = transform.position;
		camera.orthographicSize = orthographicSize[1];
	}
	
	void Update() {
		if ( TManager.Instance.isTappable ) {
			if ( TManager.Instance.isGame && (CheckYPosition() || isAcceptedMouseDown) && !TomieDataController.Instance.isTapped){
				
				if ( Input.touchCount == 2 ) {
					// A new finger resets the reference distance so the first pinch frame does not
					// jump.
					if ( Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began ) {
						beganDistance = Vector2.Distance( Input.GetTouch(0).position, Input.GetTouch(1).position );
					}  else {
						float endDistance = Vector2.Distance( Input.GetTouch(0).position, Input.GetTouch(1).position );
						if ( endDistance > beganDistance ) {
							// Size scales by began over end distance: fingers spreading from 100
							// to 125 pixels turn size 5 into 4; a result outside the limits snaps
							// to the smallest size.
							if ( camera.orthographicSize * beganDistance / endDistance > orthographicSize[2] && camera.orthographicSize * beganDistance / endDistance <= orthographicSize[0] ){
								camera.orthographicSize = camera.orthographicSize * beganDistance / endDistance;
								// The camera shifts toward the pointer only when the fingers moved
								// more than one pixel since the last frame.
								if ( endDistance - beganDistance > 1 ){
									MoveCameraForPinch( camera.orthographicSize, endDistance - beganDistance );
								}
							} else {
								camera.orthographicSize = orthographicSize[2];
							}
						} else {
							// Pinching in grows the size by the same ratio; a result outside the
							// limits snaps to the largest size.
							if ( (camera.orthographicSize * beganDistance / endDistance) < orthographicSize[0] && (camera.orthographicSize * beganDistance / endDistance) >= orthographicSize[2] ){
								camera.orthographicSize = camera.orthographicSize * beganDistance / endDistance;
								if ( beganDistance - endDistance > 1 ){
									// The negative size shifts the camera away from the pointer
									// when zooming out.
									MoveCameraForPinch( camera.orthographicSize * -1, beganDistance - endDistance );
								}
							} else {
								camera.orthographicSize = orthographicSize[0];
							}
						}
						// Each frame is measured against the previous one, so the zoom builds up
						// step by step.
						beganDistance = endDistance;
					}
				} else {
					if (Input.GetMouseButtonDown(0)) {
						isAcceptedMouseDown = true;
						screenPoint = camera.WorldToScreenPoint( transform.position );
						// The offset from the pointer's world point keeps the grabbed spot under
						// the pointer during the drag.
						offset = transform.position - camera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, screenPoint.z ) );
					}
					
					if ( Input.GetMouseButton(0) && isAcceptedMouseDown ){
						MoveCamera();
						isSlide = false;
						isZoom = false;
						// slideEndPosition minus position equals this frame's movement, so any
						// movement flags a camera drag.
						if ( (slideEndPosition- transform.position).magnitude > 0){
							TManager.Instance.isMoveCamera = true;
						}
					}
					if (Input.GetMouseButtonUp(0)) {
						if (isAcceptedMouseDown) {
							CheckClick();
							isSlide = true;
						}
						isAcceptedMouseDown = false;
						TManager.Instance.isMoveCamera = false;
					}
					// Moving 20% of the remaining way each frame eases the camera to the glide
					// target; a new drag or a zoom stops it.
					if ( !isZoom && isSlide ) {
						if ( (slideEndPosition - transform.position).magnitude > 0 ){
							transform.position = Vector3.Lerp( transform.position, slideEndPosition, 0.2f);
						}
					}
				}
				
			}
		}
	}
	
	private bool CheckYPosition(){
		Vector3 mousePosition = camera.ScreenToViewportPoint(Input.mousePosition);
		if ( mousePosition.y < bufferButtom ) {
			return false;
		} else if ( mousePosition.y > bufferTop ) {
			return false;
		}
		return true;
		
	}
	
	private void MoveCamera() {
		Vector3 currentPosition = transform.position;

		Vector3 mousePosition = new Vector3( Input.mousePosition.x, Input.mousePosition.y, screenPoint.z );
		Vector3 targetPos = camera.ScreenToWorldPoint( mousePosition ) + offset;
		// The move is the negative of the pointer's world movement, so the scene follows the
		// pointer: dragging right by 1 unit moves the camera left by 1 unit.
		dummy.transform.position = transform.position * 2 - targetPos;
		
		Vector3 dummyLocalPosition = dummy.transform.localPosition - transform.localPosition;  
		
		Vector3 dummyViewportPosition = camera.WorldToViewportPoint( dummyTop.transform.position );
		// Each axis of the move is dropped when it would go further past an edge whose marker is
		// already within its limit: top at bufferTop, left at 0, bottom at bufferButtom, right at
		// 1.
		if ( dummyViewportPosition.y <= bufferTop && dummyLocalPosition.y > 0 ){
			dummyLocalPosition.y = 0;
		}
		Vector3 dummyViewportPosition2 = camera.WorldToViewportPoint( dummyLeft.transform.position );
		if ( dummyViewportPosition2.x >= 0 && dummyLocalPosition.x < 0 ){
			dummyLocalPosition.x = 0;
		}
		Vector3 dummyViewportPosition3 = camera.WorldToViewportPoint( dummyBottom.transform.position );
		if ( dummyViewportPosition3.y >= bufferButtom && dummyLocalPosition.y < 0 ){
			dummyLocalPosition.y = 0;
		}
		Vector3 dummyViewportPosition4 = camera.WorldToViewportPoint( dummyRight.transform.position );
		if ( dummyViewportPosition4.x <= 1 && dummyLocalPosition.x > 0 ){
			dummyLocalPosition.x = 0;
		}
			
		transform.Translate( dummyLocalPosition  , Space.World);
		
		// Recomputed after the move so the next frame measures from the new position.
		offset = transform.position - camera.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, screenPoint.z ) );
		dummy.transform.position = transform.position;
		slideStartPosition = transform.position;
		// Extends this frame's movement by one more step: moving from x 2 to x 3 gives a glide
		// target of x 4.
		slideEndPosition = slideStartPosition - currentPosition + slideStartPosition;
	}
	
	void CheckClick()
	{
		// Two releases within 0.3 seconds count as a double click.
		if (Time.time - doubleClickStart < 0.3f) {
			OnDoubleClick();
			doubleClickStart = -1;
		} else {
			doubleClickStart = Time.time;
		}
	}
	
	void OnDoubleClick(){
		DoZoomAction();
		
	}
	void DoZoomAction(){
		isZoom = true;
		// At the smallest size it goes back to the largest size and tweens to the start position;
		// at or below [1] it goes to [2]; otherwise it goes to [1].
		if ( camera.orthographicSize <= orthographicSize[2]) {
			scaleIndex = 0;
			ZoomTo(orthographicSize[0]);
			Hashtable TomieCameraHashTable = new Hashtable();
			TomieCameraHashTable.Add("from", transform.position);
			TomieCameraHashTable.Add("to", defaultCameraPosition);
			TomieCameraHashTable.Add("time", 0.3f);
			TomieCameraHashTable.Add("onupdate","ResetCameraPosition");
			iTween.ValueTo(this.gameObject,TomieCameraHashTable);
		} else if ( camera.orthographicSize <= orthographicSize[1]){
			scaleIndex = 2;
			ZoomTo(orthographicSize[scaleIndex]);
		} else {
			scaleIndex = 1;
			ZoomTo(orthographicSize[scaleIndex]);
		}
	}
	
	void ZoomTo( float f ){
		Hashtable TomieCameraHashTable = new Hashtable();
		TomieCameraHashTable.Add("from", camera.orthographicSize );
		TomieCameraHashTable.Add("to", f );
		TomieCameraHashTable.Add("time", 0.3f);
		TomieCameraHashTable.Add("onupdate","UpdateOrthographicSize");
		iTween.ValueTo(this.gameObject,TomieCameraHashTable);
		// Zooming to the largest size skips the shift toward the pointer.
		if ( f != orthographicSize[0]) {
			MoveCameraForZoom(f);
		}
	}
	
	void UpdateOrthographicSize( float f ){
		camera.orthographicSize = f;
	}
	
	void ResetCameraPosition( Vector3 v3 ){
		transform.position = v3;
	}
	
	void MoveCameraForZoom( float nextOrthographicSize ){
		Vector3 mousePosition = camera.ScreenToViewportPoint(Input.mousePosition);	
		Hashtable TomieCameraHashTable = new Hashtable();
		TomieCameraHashTable.Add("from", transform.localPosition );
		// Shifts by the pointer's offset from the centre times the new size: viewport x 0.8 at
		// size 3 moves 0.9 units.
		TomieCameraHashTable.Add("to", transform.localPosition + new Vector3( ( mousePosition.x - 0.5f ) * nextOrthographicSize, ( mousePosition.y - 0.5f ) * nextOrthographicSize , 0 ) );
		TomieCameraHashTable.Add("time", 0.3f);
		TomieCameraHashTable.Add("onupdate","UpdateLocalPosition");
		// When the shift ends, the edge markers are checked and the view resets if one has left
		// the screen.
		TomieCameraHashTable.Add("oncomplete","CheckDummyPosition");
		iTween.ValueTo(this.gameObject,TomieCameraHashTable);
	}
	
	private void UpdateLocalPosition( Vector3 v3 ){
		transform.localPosition = v3;
	}

	void MoveCameraForPinch( float nextOrthographicSize, float buffer ){
		// A larger finger movement gives a smaller shift per call: a 10 pixel change scales the
		// step by 0.01.
		float bufferedBuffer = 0.1f / buffer;
		Vector3 mousePosition = camera.ScreenToViewportPoint(Input.mousePosition);	
		transform.localPosition = transform.localPosition + new Vector3( ( mousePosition.x - 0.5f ) * nextOrthographicSize * bufferedBuffer , ( mousePosition.y - 0.5f ) * nextOrthographicSize * bufferedBuffer , 0 );
	}
	
	void CheckDummyPosition(){
		// Any marker fully past the far edge of the viewport triggers a reset to the largest size
		// and the start position.
		if ( camera.WorldToViewportPoint( dummyTop.transform.position).y < 0){
			ResetCameraPositionForZoom();
		} else if ( camera.WorldToViewportPoint( dummyLeft.transform.position).x > 1 ){
			ResetCameraPositionForZoom();
		} else if ( camera.WorldToViewportPoint( dummyBottom.transform.position).y > 1 ){
			ResetCameraPositionForZoom();
		} else if ( camera.WorldToViewportPoint( dummyRight.transform.position).x < 0 ){
			ResetCameraPositionForZoom();
		}
	}
	
	void ResetCameraPositionForZoom(){
		scaleIndex = 0;
		ZoomTo(orthographicSize[0]);
		Hashtable TomieCameraHashTable = new Hashtable();
		TomieCameraHashTable.Add("from", transform.position);
		TomieCameraHashTable.Add("to", defaultCameraPosition);
		TomieCameraHashTable.Add("time", 0.3f);
		TomieCameraHashTable.Add("onupdate","ResetCameraPosition");
		iTween.ValueTo(this.gameObject,TomieCameraHashTable);
	}
}
