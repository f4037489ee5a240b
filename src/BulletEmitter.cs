using UnityEngine;
using InControl;

/// <summary>
/// While the fire button (Action1) is held and the safety is off, fires bullets from the
/// "bullets" pool along direction, fireRate a second of game time.
/// </summary>
public class BulletEmitter : MonoBehaviour {
	public BulletController bullet;
	public Vector3 direction;
	public float velocity;
	public float fireRate;
	public bool safetyOn;

	bool _firing;
	float _reload;

	public bool firing {
		get { return _firing; }
	}

	void Reset () {
		direction = Vector3.up;
		velocity = 10f;
		fireRate = 5f;
		safetyOn = false;
	}

	/// <summary>
	/// Scales the fire rate, e.g. a factor of 0.9 fires a tenth slower.
	/// </summary>
	public void ResetFireRate (float factor) {
		fireRate *= factor;
	}

	void Update () {
		_reload -= GameState.gameDeltaTime;
		_firing = !safetyOn && InputManager.ActiveDevice.Action1.IsPressed;

		if (_firing && _reload <= 0f) {
			_reload = 1f / fireRate;

			Transform spawned = PoolManager.Pools["bullets"].Spawn(bullet.transform, transform.position, Quaternion.identity);
			BulletController shot = spawned.GetComponent<BulletController>();
			shot.direction = direction;
			shot.velocity = velocity;
		}
	}
}
