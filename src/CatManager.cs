/*
 * On Start, shows one sprite picked at random from the array; an empty array leaves the renderer
 * unchanged.
 */
using UnityEngine;

public class CatManager : SingletonMonoBehaviour<CatManager> {

	public SpriteRenderer spriteRenderer;
	public Sprite[] sprite;

	// Use this for initialization
	void Start () {
		if(sprite.Length > 0){
			int i = Random.Range(0, sprite.Length);
			spriteRenderer.sprite = sprite[i];
		}
	}

}
