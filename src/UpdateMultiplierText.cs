/*
 * Shows the score multiplier as "x N" and plays ThrobUp or ThrobDown when it changes between
 * frames.
 */
using UnityEngine;

public class UpdateMultiplierText : MonoBehaviour {
	int _previousMultiplier;

	void Start () {
		// -1 marks no previous value, so the first frame sets text without animating.
		_previousMultiplier = -1;
	}

	void Update () {
		if (GameState.Instance == null) {
			return;
		}
		
		string newText = "x " + GameState.Instance.scoreMultiplier;

		UIController.UpdateText(GetComponent<tk2dTextMesh>(), newText);
		
		if (_previousMultiplier != -1){
			if (_previousMultiplier < GameState.Instance.scoreMultiplier) {
				AnimateIncrease();
			} else if (_previousMultiplier > GameState.Instance.scoreMultiplier) {
				AnimateDecrease();
			}
		}
		
		_previousMultiplier = GameState.Instance.scoreMultiplier;
	}
	
	/// <summary>
	/// Stopping and rewinding first lets a new throb restart even while one is still playing.
	/// </summary>
	void ClearAnimation() {
		if (animation.isPlaying){
			animation.Stop();
			animation.Rewind();
		}
	}
	
	void AnimateIncrease() {
		ClearAnimation();
		animation.Play("ThrobUp");
	}
	
	void AnimateDecrease() {
		ClearAnimation();
		animation.Play("ThrobDown");
	}
}
