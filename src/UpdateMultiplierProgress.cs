/*
 * Stretches this object's x scale to the controller's multiplier progress, 0 empty to 1 full.
 */
using UnityEngine;

public class UpdateMultiplierProgress : MonoBehaviour {
	public ScoreMultiplierController controller;

	void Update () {
		if (controller == null) {
			return;
		}
		
		Vector3 scale = transform.localScale;
		scale.x = controller.progressToNextMultiplier;
		transform.localScale = scale;
	}
}
