/*
 * Each frame shows GameState's score and all-time best with thousands separators.
 */
using UnityEngine;

public class UIController : MonoBehaviour {
	public tk2dTextMesh displayScore;
	public tk2dTextMesh displayAllTimeScore;

	GameState _gameState;
	
	void Start () {
		_gameState = GetComponent<GameState>();
	}
	
	void Update () {
		UpdateText(displayScore, _gameState.score.ToString("N0"));
		UpdateText(displayAllTimeScore, _gameState.allTimeBestScore.ToString("N0"));
	}
	
	public static void UpdateText(tk2dTextMesh textMesh, string text) {
		// Commits only on change, avoiding a mesh rebuild each frame; a null mesh is ignored.
		if (textMesh != null && textMesh.text != text) {
			textMesh.text = text;
			textMesh.Commit();
		}
	}
}
