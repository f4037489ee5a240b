/*
 * Counts down fuse seconds from Start and explodes when the fuse runs out or on any collision,
 * whichever comes first. Boom spawns eight shrapnel bullets from the "bullets" pool at the mine's
 * position, one along each axis and each diagonal, all at shrapnelVelocity. It then plays
 * explodeSound and destroys the mine.
 */
using UnityEngine;

public class GridMine : MonoBehaviour
{
	public BulletController bulletType;
	public float fuse;
	public float shrapnelVelocity;
	public AudioClip explodeSound;
	
	
	float _timer;
	bool _exploded;
	
	void Reset ()
	{
		shrapnelVelocity = 3f;
		fuse = 5f;
		bulletType = null;
	}
	
	void Start ()
	{
		_timer = fuse;
	}
	
	void Update ()
	{
		_timer -= Time.deltaTime;
		if (_timer <= 0) {
			Boom();
		}
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		Boom();
	}
	
	public void Boom ()
	{
		// Destroy waits for the end of the frame, so a second hit or the fuse must not fire again.
		if (_exploded) {
			return;
		}
		_exploded = true;
		
		Fire(1, 0);
		Fire(1, 1);
		Fire(0, 1);
		Fire(-1, 1);
		Fire(-1, 0);
		Fire(-1, -1);
		Fire(0, -1);
		Fire(1, -1);
		
		if (explodeSound != null) {
			GameObject gameController = GameObject.Find("GameController");
			// The clip plays on the GameController's audio source rather than on the mine, which
			// is destroyed just below.
			gameController.audio.PlayOneShot(explodeSound);
		}
		
		GameObject.Destroy(gameObject);
	}
	
	void Fire (float directionX, float directionY)
	{
		Transform spawned = PoolManager.Pools["bullets"].Spawn(bulletType.transform, transform.position, Quaternion.identity);
		BulletController bullet = spawned.GetComponent<BulletController>();
		bullet.direction.x = directionX;
		bullet.direction.y = directionY;
		bullet.direction.z = 0f;
		bullet.velocity = shrapnelVelocity;
	}
}
