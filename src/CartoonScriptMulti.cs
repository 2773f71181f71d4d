/*
 * Pages a row of images horizontally by moving the images object's local x between 0 (first page)
 * and 1 - pages (last page), one unit per page. Touch drags move the row directly, and a release
 * picks the target page. While no touch is held, Update eases the row toward that target. Update
 * also hides the next arrow on the last page and the prev arrow on the first.
 */
using UnityEngine;

public class CartoonScriptMulti : MonoBehaviour
{
	/// <summary>
	/// ページの幅
	/// </summary>
	float max = 0;
	float min = -3;
	/// <summary>
	/// ループ時端合わせ
	/// </summary>
	Vector3 distPos = Vector3.zero;
	/// <summary>
	/// スクロールの速度・指に合わせるため計算
	/// </summary>
	float speed = 0.0f;
	
	/// <summary>
	/// 前後表示用
	/// </summary>
	public GameObject images;
	public Renderer next;
	public Renderer prev;
	public int pages;
	
	public Camera cam;
	/// <summary>
	/// タッチ中フラグ
	/// </summary>
	bool isTouch = false;
	/// <summary>
	/// タッチ時間
	/// </summary>
	int count;
	
	// Use this for initialization
	void Start ()
	{
		distPos = Vector3.zero;
		// With pages = 4, min is -3, so the targets are 0, -1, -2 and -3.
		min = 1 - pages;
		// Dragging across 80% of the screen width moves one page.
		speed = (1f / (Screen.width * 0.8f));
	}
	
	// Update is called once per frame
	void Update ()
	{
		//next or prev check
		if (Mathf.Approximately (distPos.x, min)) {
			prev.enabled = true;
			next.enabled = false;
		} else if (Mathf.Approximately (distPos.x, max)) {
			prev.enabled = false;
			next.enabled = true;
		} else {
			prev.enabled = true;
			next.enabled = true;
		}
				
		Vector3 pos = this.images.transform.localPosition;
		if (!isTouch) {
			if (!Mathf.Approximately (pos.x, distPos.x)) {
				this.images.transform.localPosition = Vector3.MoveTowards (pos, this.distPos, 3.0f * Time.deltaTime);			
			}
		}
	}
	
	public void GoPrev ()
	{
		distPos = new Vector3 (Mathf.Clamp (distPos.x + 1f, min, max), 0.0f);
	}
	
	public void GoNext ()
	{
		distPos = new Vector3 (Mathf.Clamp (distPos.x - 1f, min, max), 0.0f);
	}
	
	
	void OnMouseDown ()
	{
		isTouch = true;
		count = 0;		
	}
	
	void OnMouseDrag ()
	{
		if (Input.touchCount > 0) {

			Vector3 pos = images.transform.localPosition;
			float x = Mathf.Clamp ((pos.x + (speed * Input.GetTouch (0).deltaPosition.x)), min, max);
			pos.x = x;
			this.images.transform.localPosition = pos;
		}
		count++;
	}
	
	void OnMouseUp ()
	{
		// A drag of 4 to 9 frames flicks one page: x above the target (finger moved right) goes to
		// the previous page, and x below goes to the next. Any other length snaps to the nearest
		// integer x.
		if (count > 3 && count < 10) {
			if (images.transform.localPosition.x > this.distPos.x) {
				this.GoPrev ();
			} else if (images.transform.localPosition.x < this.distPos.x) {
				this.GoNext ();
			}
		} else {
			this.distPos = new Vector3 (Mathf.RoundToInt (images.transform.localPosition.x), images.transform.localPosition.y, images.transform.localPosition.z);
		}
		this.isTouch = false;
	}
}
