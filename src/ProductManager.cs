/*
 * Shows the sprite picked by ParameterManager's product box index, refreshing on Start and
 * whenever the object is enabled.
 */
using UnityEngine;

public class ProductManager : SingletonMonoBehaviour<ProductManager> {
	
	public SpriteRenderer spriteRenderer;
	public Sprite[] sprite;
	
	void Start () {
		ChangeIndex( ParameterManager.Instance.ProductBoxIndex() );
	}
	
	public void ChangeIndex( int index) {
		Debug.Log( "ChangeIndex:"+index );
		spriteRenderer.sprite = sprite[index];
	}
	
	void OnEnable () {
		ChangeIndex( ParameterManager.Instance.ProductBoxIndex() );
	}
}
