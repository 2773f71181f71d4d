/*
 * On Start, shows the sprite for the saved cookingRank, which is 1-based. ChangeRank changes only
 * the sprite.
 */
using UnityEngine;

public class CookingManager : SingletonMonoBehaviour<CookingManager> {

	public SpriteRenderer spriteRenderer;
	public Sprite[] sprite;

	// Use this for initialization
	void Start () {
		ChangeRank (SingletonMonoBehaviour<ParameterManager>.Instance.cookingRank);
	}

	public void ChangeRank (int rank)
	{
		// A rank of 0 or below leaves the sprite as it is.
		if (rank > 0) {
			//選択されたランク画像をスプライトに投入
			spriteRenderer.sprite = sprite [rank - 1];
		}
	}
}
