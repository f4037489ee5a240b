/*
 * Pushes the public color and scale onto the sibling tk2d sprite whenever they differ, in edit
 * mode too; Start first seeds them from the sprite.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TK2DUnityAnimationAdaptor : MonoBehaviour {
	tk2dBaseSprite sprite;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;

	void Start () {
		sprite = GetComponent<tk2dBaseSprite>();

		if (sprite != null) {
			color = sprite.color;
			scale = sprite.scale;
		}
	}
	
	void Update () {
		if (sprite == null) {
			return;
		}

		if (color != sprite.color) {
			sprite.color = color;
		}

		if (scale != sprite.scale) {
			sprite.scale = scale;
		}
	}
}
