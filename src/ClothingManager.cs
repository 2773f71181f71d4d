/*
 * On Start, applies the saved clothingRank. ChangeRank shows the sprite for a 1-based rank and
 * writes the rank to ParameterManager.rank.
 */
using UnityEngine;

public class ClothingManager : SingletonMonoBehaviour<ClothingManager> {

	public SpriteRenderer spriteRenderer;
	public Sprite[] sprite;
	
	// Use this for initialization
	void Start () {
		ChangeRank(SingletonMonoBehaviour<ParameterManager>.Instance.clothingRank);
	}

	public void ChangeRank (int rank)
	{
		// A rank of 0 or below keeps the current sprite; rank 2 shows sprite[1].
		if (rank > 0) {
			//選択されたランク画像をスプライトに投入
			spriteRenderer.sprite = sprite [rank - 1];
		}
		SingletonMonoBehaviour<ParameterManager>.Instance.rank = rank;
	}

}
