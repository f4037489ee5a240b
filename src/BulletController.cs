using UnityEngine;

/// <summary>
/// Moves along direction at velocity in game time. A bullet that enters an alien takes one of its
/// lives; either way, hitting or leaving the play area, it goes back to the "bullets" pool.
/// </summary>
public class BulletController : MonoBehaviour {
	const float PLAY_AREA_LIMIT = 8f;

	public Vector3 direction;
	public float velocity;

	void Update () {
		transform.position += direction * velocity * GameState.gameDeltaTime;

		Vector3 position = transform.position;

		if (Mathf.Abs(position.x) > PLAY_AREA_LIMIT || Mathf.Abs(position.y) > PLAY_AREA_LIMIT) {
			Despawn();
		}
	}

	void OnTriggerEnter (Collider collider) {
		if (collider.tag == "Baddie") {
			collider.GetComponent<AlienCollisions>().HitBullet(gameObject);
			Despawn();
		}
	}

	void Despawn () {
		PoolManager.Pools["bullets"].Despawn(transform);
	}
}
