using UnityEngine;

public class NumPicker : MonoBehaviour
{

	/// <summary>
	/// 表示数値
	/// </summary>
	public int number = 10;

	/// <summary>
	/// 最小値
	/// </summary>
	public int min = 0;	
	/// <summary>
	/// 最大値
	/// </summary>
	public int max = 200;
	/// <summary>
	/// ステップ数
	/// </summary>
	public int step = 10;

	InputText it;

	// Use this for initialization
	void Start ()
	{
		it = this.GetComponentInChildren<InputText> ();
		var butts = this.GetComponentsInChildren<DefaultButton> ();
		foreach (DefaultButton butt in butts) {
			if (butt.name.Equals ("Arrow_UP")) {
				butt.OnClick += () => {
					// Each press moves by step and stops at the limit rather than wrapping, e.g.
					// 195+10 becomes 200.
					number += step;
					if (number > max) {
						number = max;	
					}			
				};
			} else if (butt.name.Equals ("Arrow_DOWN")) {
				butt.OnClick += () => {
					number -= step;
					if (number < min) {
						number = min;	
					}			
				};
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The label is refreshed every frame from number, so changes show without further calls.
		it.setText (number + "");
	
	}
}
