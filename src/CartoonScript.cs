/*
 * Pages through a texture strip of four panels by shifting the renderer's main texture offset in
 * quarter steps. Dragging moves the offset with the finger. Releasing either steps one panel in
 * the drag direction or snaps to the nearest quarter. Update eases the offset toward the chosen
 * target only while no touch is held.
 */
using UnityEngine;

public class CartoonScript : MonoBehaviour
{
	/// <summary>
	/// ループ時端合わせ
	/// </summary>
	Vector2 distPos = Vector2.zero;
	/// <summary>
	/// スクロールの速度・指に合わせるため計算
	/// </summary>
	float speed = 0.0f;
	
	/// <summary>
	/// These are the four panel offsets; only Koma1 is read, as the starting target.
	/// </summary>
	Vector2 Koma1 = new Vector2 (0.0f, 0.0f);
	Vector2 Koma2 = new Vector2 (0.25f, 0.0f);
	Vector2 Koma3 = new Vector2 (0.5f, 0.0f);
	Vector2 Koma4 = new Vector2 (0.75f, 0.0f);
	
	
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
		distPos = Koma1;
		// Dragging across 80% of the screen width moves one panel (0.25). For example, on a
		// 1000-pixel-wide screen a 100-pixel drag shifts the offset by 0.03125.
		speed = 0.25f / (Screen.width * 0.8f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		Vector2 pos = this.renderer.material.mainTextureOffset;
		if (!isTouch) {
			if (!Mathf.Approximately (pos.x, distPos.x)) {
				this.renderer.material.mainTextureOffset = Vector2.MoveTowards (pos, this.distPos, 1.0f * Time.deltaTime);			
			}
		}
	}
	
	public void GoNext ()
	{
		distPos = new Vector2 (Mathf.Clamp (distPos.x + 0.25f, 0.0f, 0.75f), 0.0f);
	}
	
	public void GoPrev ()
	{
		distPos = new Vector2 (Mathf.Clamp (distPos.x - 0.25f, 0.0f, 0.75f), 0.0f);
	}
	
	
	void OnMouseDown ()
	{
		isTouch = true;
		count = 0;
	}
	
	void OnMouseDrag ()
	{
		if (Input.touchCount > 0) {
			float next = Mathf.Clamp (renderer.material.mainTextureOffset.x - (speed * Input.GetTouch (0).deltaPosition.x), 0.0f, 0.75f); 
			this.renderer.material.mainTextureOffset = new Vector2 (next, 0.0f);
		}
		count++;
	}
	
	void OnMouseUp ()
	{
		// A drag of 4 to 9 frames counts as a flick and moves one panel toward where the finger
		// pushed the offset. Any other length snaps to the nearest multiple of 0.25, e.g. 0.4
		// becomes 0.5.
		if (count > 3 && count < 10) {
			if (renderer.material.mainTextureOffset.x > this.distPos.x) {
				this.GoNext ();
			} else if (renderer.material.mainTextureOffset.x < this.distPos.x) {
				this.GoPrev ();
			}
		} else {
			this.distPos = new Vector2 (Mathf.RoundToInt (renderer.material.mainTextureOffset.x * 4f) / 4.0f, 0.0f);
		}
		this.isTouch = false;
	}
}
