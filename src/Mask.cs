/*
 * On Awake, sets each of the renderer's materials' render queue from m_queues by position;
 * materials beyond the array's length keep their queue.
 */
using UnityEngine;

/// <summary>
/// Mask.
/// マスクシェーダーのための定義ファイル
/// </summary>
/// 
[AddComponentMenu ("Rendering/SetRenderQueue")]
public class Mask : MonoBehaviour
{
	[SerializeField]
	protected int[] m_queues = new int[]{3000};
	protected void Awake ()
	{
		var materials = renderer.materials;
		for (int i = 0, imax = Mathf.Min (materials.Length, m_queues.Length); i < imax; ++i) {
			materials [i].renderQueue = m_queues [i];
		}
	}
}
