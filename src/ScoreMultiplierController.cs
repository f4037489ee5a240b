/*
 * Moves GameState's score multiplier between minimum and maximum depending on whether any turret
 * is firing. A progress value rises while none fires and falls while one does; crossing 0 or 1
 * steps the multiplier and resets progress to the opposite end.
 */
using UnityEngine;

public class ScoreMultiplierController : MonoBehaviour {
	public int minimumMultiplier;
	public int maximumMultiplier;
	public float multiplierIncreasePeriod;
	public float multiplierDecreasePeriod;
	
	float _progressToNextMultiplier;

	public float progressToNextMultiplier {
		get {
			return _progressToNextMultiplier;
		}
	}

	void Reset(){
		minimumMultiplier = 1;
		maximumMultiplier = 5;
		multiplierIncreasePeriod = 5;
		multiplierDecreasePeriod = 10;
	}
	
	void Start () {
		_progressToNextMultiplier = 0.0f;
	}
	
	void Update () {
		// don't mess with multiplier if game is paused or GameState not found
		if (GameState.Instance == null || GameState.Instance.paused) {
			return;
		}

		// see if bullet is active
		bool isFiring = false;
		GameObject[] turretObjects = GameObject.FindGameObjectsWithTag("Turret");
				
		foreach (GameObject turretObject in turretObjects){
			BulletEmitter t = turretObject.GetComponent<BulletEmitter>();
					
			// if turret t active
			if (t.firing) {
				isFiring = true;
				break;
			}
		}

		// dt negative when firing, positive when not
		
		float dt;

		// Example: with multiplierIncreasePeriod 5, idle progress climbs 0.2 per second, so a step
		// up takes five seconds; firing with multiplierDecreasePeriod 10 drains 0.1 per second.
		if (isFiring) {
			dt = -Time.deltaTime / multiplierDecreasePeriod;
		} else {
			dt = Time.deltaTime / multiplierIncreasePeriod ;
		}
		
		_progressToNextMultiplier += dt;
		
		if (_progressToNextMultiplier < 0.0f) {
			DecreaseMultiplier();
		} else if (_progressToNextMultiplier > 1.0f) {
			IncreaseMultiplier();
		}
	}
	
	void DecreaseMultiplier(){
		if (GameState.Instance.scoreMultiplier > minimumMultiplier) {
			GameState.Instance.scoreMultiplier --;
			// Progress restarts full so the next drop needs a whole decrease period of firing; at
			// the minimum it clamps to 0 instead.
			_progressToNextMultiplier = 1.0f;
		} else {
			_progressToNextMultiplier = 0.0f;
		}
	}
	
	void IncreaseMultiplier(){
		if (GameState.Instance.scoreMultiplier < maximumMultiplier) {
			GameState.Instance.scoreMultiplier ++;
			_progressToNextMultiplier = 0.0f;
		} else {
			_progressToNextMultiplier = 1.0f;
		}
	}
}
