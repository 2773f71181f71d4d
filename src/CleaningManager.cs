/*
 * On Start, applies the saved cleaningRank. ChangeRank shows the sprite for a 1-based rank and
 * writes the rank to ParameterManager.efficiency.
 */
using UnityEngine;

public class CleaningManager : SingletonMonoBehaviour<CleaningManager> {

	public SpriteRenderer spriteRenderer;
	public Sprite[] sprite;

	// Use this for initialization
	void Start () {
		ChangeRank(SingletonMonoBehaviour<ParameterManager>.Instance.cleaningRank);
	}

	public void ChangeRank (int rank)
	{
		// A rank of 0 or below keeps the current sprite; rank 3 shows sprite[2].
		if (rank > 0) {
			//選択されたランク画像をスプライトに投入
			spriteRenderer.sprite = sprite [rank - 1];
		}
		SingletonMonoBehaviour<ParameterManager>.Instance.efficiency = rank;
	}
}
