/*
 * Counts hits against life. Each Die call removes one, the call that reaches zero runs Death once,
 * and later calls do nothing. Death plays the optional particle effect and sound, sets the turret
 * to half scale and halves its child sprites' alpha. It then turns on its BulletEmitter's safety,
 * asks GameState to check for the game's end and disables its BoxCollider.
 */
using UnityEngine;

/* TurretControls consults this class to see if it can fire. */

public class TurretState : MonoBehaviour {
	public int life;
	public ParticleSystem deathFlourish;
	public AudioClip deathRattle;
	
	int _lifeLeft;
	
	public bool alive
	{
		get { return _lifeLeft > 0; }
	}

	void Reset ()
	{
		life = 1;
	}
	
	void Start ()
	{
		_lifeLeft = life;
	}
	
	public void Die ()
	{
		if (_lifeLeft > 0) {
			--_lifeLeft;
			// With life 3, the third Die call triggers Death, and alive already reads false when
			// CheckGameEnd runs.
			if (_lifeLeft == 0) {
				Death();
			}
		}
	}
	
	void Death ()
	{
		// kaboom
		if (deathFlourish != null) {
			Instantiate(deathFlourish, transform.position, Quaternion.identity);
		}
		if (deathRattle != null) {
			GameObject gameController = GameObject.Find("GameController");
			gameController.audio.PlayOneShot(deathRattle);
		}
		
		Shrink ();
		Fade();
		StopGun();
		
		// inform the game 
		GameObject GC = GameObject.FindGameObjectWithTag("GameController");
		GameState gameState = GC.GetComponent<GameState>();
		gameState.CheckGameEnd();
		
		// disable any collisions, focus is now yourself
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		boxCollider.enabled = false;
	}
	
	void Fade ()
	{
		foreach (Transform child in transform) {
			tk2dSprite childTk2dSprite = child.gameObject.GetComponent<tk2dSprite>();
			if (childTk2dSprite) {
				
				Color color = childTk2dSprite.color;
				color.a = 0.5f;
				childTk2dSprite.color = color;
			}
		}
	}
	
	void Shrink ()
	{
		Vector3 scale = transform.localScale;
		// These are absolute values, not fractions of the current scale.
		scale.x = 0.5f;
		scale.y = 0.5f;
		scale.z = 0.5f;
	 	transform.localScale = scale;
	}
	
	void StopGun ()
	{
		BulletEmitter bulletEmitter = GetComponent<BulletEmitter>();
		bulletEmitter.safetyOn = true;
	}
}
