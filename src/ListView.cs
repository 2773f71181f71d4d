using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scrolls a vertical list whose rows are the children of the object named List, viewed by the
/// orthographic lvCam. Rows sit deltaY apart by index, and the list's y is clamped between listMinY
/// and listMaxY. A drag moves the list by the touch delta converted to world units. On release, the
/// last delta becomes a velocity that Update decays by listDrag each frame. ListChild calls the
/// public MouseDown, MouseDrag and MouseUp so drags started on a row scroll the list too.
/// </summary>
public class ListView : MonoBehaviour
{
	/// <summary>
	/// リスト内アイテム数
	/// </summary>
	public float num;

	public Camera lvCam;

	/// <summary>
	/// リスト表示域の幅自動計算
	/// </summary>
	float height;
	/// <summary>
	/// アイテム配置間隔自動計算
	/// </summary>
	float deltaY;
	/// <summary>
	/// 生成したリストアイテム
	/// </summary>
	GameObject lists;
	/// <summary>
	/// 管理用リストアイテム
	/// </summary>
	List<ListItem> objs;

	/// <summary>
	/// ドラッグ可能判定：max
	/// </summary>
	float listMaxY;
	/// <summary>
	/// ドラッグ可能判定：min
	/// </summary>
	float listMinY;
	/// <summary>
	/// 美観の慣性移動量設定用
	/// </summary>
	float listVelY;
	/// <summary>
	/// ドラッグ距離
	/// </summary>
	float dy;
	/// <summary>
	/// リストのドラッグ減速係数
	/// </summary>
	float listDrag = 0.01f;

	// Use this for initialization
	void Start ()
	{
		// The view's height in world units is twice the orthographic size, and num is the number
		// of rows per screen. For example, size 5 and num 10 put rows 1 unit apart.
		height = lvCam.orthographicSize * 2;
		deltaY = height / num;

		lists = GameObject.Find ("List");

		objs = new List<ListItem> ();
		int i = 0;
		// Indices follow the children's hierarchy order at start.
		foreach (Transform tr in lists.transform) {
			objs.Add (new ListItem (tr.gameObject, i));
			i++;
		}
		resetItemsPos ();
		listMinY = lists.transform.localPosition.y;
		// This is the upper scroll limit; the next step raises it to listMinY when it falls lower,
		// so a list shorter than the view cannot scroll.
		listMaxY = (lists.transform.localPosition.y + (deltaY * ((i + 1) - num / lvCam.aspect)));
		if (listMinY > listMaxY) {
			listMaxY = listMinY;
		}
		//初期位置
		Vector3 pPos = lists.transform.localPosition;
		pPos.y = listMinY;
		lists.transform.localPosition = pPos;


	}

	void OnMouseDown ()
	{
		Debug.Log ("ListTap");
		this.MouseDown ();
	}

	public void MouseDown ()
	{
		dy = 0;
	}

	void OnMouseDrag ()
	{
		this.MouseDrag ();
	}

	public void MouseDrag ()
	{
		if (Input.touchCount < 1)
			return;

		// Only the last frame's delta is kept so MouseUp can reuse it as the fling velocity. It is
		// scaled from pixels to world units by height / Screen.height.
		dy = Input.GetTouch (0).deltaPosition.y;
		//deltaにて稼動量が一致していないため調整
		dy = (dy * height) / Screen.height;

		Vector3 pos = lists.transform.localPosition;
		pos.y += dy;
		if (pos.y > listMaxY) {
			pos.y = listMaxY;
		}
		if (pos.y < listMinY) {
			pos.y = listMinY;
		}
		lists.transform.localPosition = pos;

	}

	void OnMouseUp ()
	{
		this.MouseUp ();
	}

	public void MouseUp ()
	{
		listVelY = dy;
		Debug.Log ("ListVel:" + listVelY);
	}

	
	// Update is called once per frame	
	void Update ()
	{
		//リスト外だった場合の補正、終了済み
		Vector3 pos = lists.transform.localPosition;
		// Velocity moves toward zero by listDrag per frame, is zeroed once under 0.1 in magnitude,
		// and is stopped when either limit is reached.
		if (listVelY > 0) {
			listVelY -= listDrag;
			pos.y += listVelY;
		} else if (listVelY < 0) {
			listVelY += listDrag;
			pos.y += listVelY;	
		}	
		if (Mathf.Abs (listVelY) < 0.1f) {
			listVelY = 0.0f;
		}
		if (pos.y > listMaxY) {
			pos.y = listMaxY;
			listVelY = 0;
		} else if (pos.y < listMinY) {
			pos.y = listMinY;
			listVelY = 0;
		}		

		lists.transform.localPosition = pos;
	}

	public void AddItem (GameObject obj)
	{
		// AddItem can run before Start, so Start is invoked here to create lists and objs first.
		if (lists == null) {
			this.Start ();
		}
		obj.transform.parent = lists.transform;
		obj.transform.localScale = new Vector3 (1, 1, 1);
		objs.Add (new ListItem (obj, objs.Count));
		resetItemsPos ();
	}
	/// <summary>
	/// Indices at or after index shift up by one. The new item is appended to objs, but its
	/// placement follows its index rather than its order in objs.
	/// </summary>
	public void InsertItem (GameObject obj, int index)
	{
		foreach (ListItem li in objs) {
			if (li.index >= index) {
				li.index += 1;
			}
		}
		obj.transform.parent = lists.transform;
		objs.Add (new ListItem (obj, index));
		resetItemsPos ();
	}
	/// <summary>
	/// Finds the item's index by object reference and deletes by index; an object not in the list
	/// is ignored.
	/// </summary>
	public void DeleteItem (GameObject obj)
	{
		int num = -1;
		foreach (ListItem li in objs) {
			if (obj.Equals (li.obj)) {
				num = li.index;
			}
		}
		if (num == -1)
			return;
		this.DeleteItem (num);
	}
	/// <summary>
	/// Removes the item with index i and closes the gap by moving every later index down by one.
	/// </summary>
	public void DeleteItem (int i)
	{
		ListItem li = null;
		foreach (ListItem l in objs) {
			if (i == l.index) {
				li = l;
			} else if (l.index > i) {
				l.index -= 1; 
			}
		}
		if (li != null) {
			objs.Remove (li);
			Destroy (li.obj);
			resetItemsPos ();
		}
	}



	void resetItemsPos ()
	{
		foreach (ListItem li in objs) {
			// Rows go downward from the list origin, deltaY per index.
			Vector3 pos = new Vector3 (0, 0 - deltaY * li.index, lists.transform.localPosition.z);
			li.obj.transform.localPosition = pos;
		}
		//リスト座標最大値更新
		listMaxY = listMinY + deltaY * (objs.Count - num);
		if (listMinY > listMaxY) {
			listMaxY = listMinY;
		}
	}


	private class ListItem
	{
		public GameObject obj;
		public int index;

		public ListItem (GameObject obj, int index)
		{
			this.obj = obj;
			this.index = index;
		}
		GameObject Obj {
			get {
				return this.obj;
			}
		}
		int Index {
			get {
				return this.index;
			}
			set {
				this.index = value;
			}
		}
	}





}
