using UnityEngine;

public class InstantiateThingsOnDestroy : MonoBehaviour {
	public GameObject[] things;
	public bool doNotSetPosition;

	GameState _gameState;
	
	void Start () {
		var gameController = GameObject.FindGameObjectWithTag("GameController");

		if (gameController != null) {
			_gameState = gameController.GetComponent<GameState>();
		}
	}
	
	void OnDestroy () {
		InstantiateAllTheThings();
	}

	// Added to deal with the GridMine when there is only one in a level. Since when the level ends, it gets destroyed, rather than properly DESTROYED, it doesn't trigger an OnDestroy. It is OnDespawned, however, which just moved rather than being destroyed.
	void OnDespawned() {
		InstantiateAllTheThings();
	}

	/// <summary>
	/// Spawns nothing once the game is over or without a GameState, so cleanup at the end of a game
	/// creates no new objects.
	/// </summary>
	void InstantiateAllTheThings() {
		if (_gameState == null || _gameState.gameOver) {
			return;
		}

		foreach (var thing in things) {
			if (doNotSetPosition) {
				Instantiate(thing);
			} else {
				Instantiate(thing, transform.position, Quaternion.identity);
			}
		}
	}
}
