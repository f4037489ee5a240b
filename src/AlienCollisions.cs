using UnityEngine;

/// <summary>
/// A hit from a bullet (or a smart bomb) takes one life; with none left the alien scores its points
/// and goes. Touching a turret, the alien just goes.
/// </summary>
public class AlienCollisions : MonoBehaviour {
	public void HitBullet (GameObject bullet) {
		AlienState state = GetComponent<AlienState>();

		// A second hit in the frame the alien dies scores nothing more.
		if (state.life <= 0) {
			return;
		}

		state.life--;

		if (state.life <= 0) {
			GameState.Instance.AddToScore(state.points);
			Destroy(gameObject);
		}
	}

	public void HitTurret (GameObject turret) {
		Destroy(gameObject);
	}
}
