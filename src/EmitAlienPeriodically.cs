using System;
using UnityEngine;

/// <summary>
/// Spawns clones of an alien each period, but only on the levels chosen by startLevel, stopLevel
/// and everyNLevel.
/// </summary>
public class EmitAlienPeriodically : PeriodicAction {
	public int startLevel;
	public int stopLevel;
	public int everyNLevel;
	public AlienState alien;
	public int levelStock;
	public Vector3[] directionTemplates;
	public float extraLifePerActiveLevel;

	int _levelEmissionCount;
	int _levelsActive;

	public int levelsActive {
		get { return _levelsActive; }
	}

	protected override void Reset(){
		base.Reset();

		alien = null;

		startLevel = 1;
		stopLevel = -1;
		levelStock = -1;
		everyNLevel = 1;

		extraLifePerActiveLevel = 0;
	}
	
	protected override void Start () {
		base.Start();
		_levelsActive = 0;
	}
	
	/// <summary>
	/// With stopLevel at or below startLevel there is no upper bound, so the emitter stays on from
	/// startLevel onward.
	/// </summary>
	protected virtual void GameLevelChange(int level){
		if (stopLevel > startLevel) {
			// If levels are specified
			if (level >= startLevel && level < stopLevel){
				pause = GapLevel(level);
			} else {
				pause = true;
			}
		} else {
			// If levels are not specified
			if (level >= startLevel){
				pause = GapLevel(level);
			} else {
				pause = true;
			}
		}
		
		// Reset the emission count for the new level
		_levelEmissionCount = 0;

		// This level counts as activated
		if (pause == false) {
			_levelsActive ++;
		}
	}
	
	/// <summary>
	/// Returns true for levels that should be skipped; for example, startLevel 3 and everyNLevel 2
	/// keep levels 3, 5 and 7.
	/// </summary>
	protected virtual bool GapLevel(int level){
		// If level controller is between gaps
		if (everyNLevel <= 1) {
			return false;
		}
		// Work out the level spacing
		var t = level;

		// If starting above zero, count from the starting level
		if (startLevel > 0) {
			t -= startLevel - 1;
		}

		// Start from one so level 14 is 14 % 5 == 4 ; 15 % 5 == 0, so the ugly fix is required
		return ((t - 1) % everyNLevel != 0);
	}
	
	/// <summary>
	/// A levelStock of -1 means unlimited, and the result is clamped so it never drops below -1;
	/// only an exact 0 stops emission.
	/// </summary>
	public int stockCount {
		get {
			var remainingStock = levelStock - _levelEmissionCount;

			if (remainingStock < -1) {
				remainingStock = -1;
			}

			return remainingStock;
		}
	}

	protected override void PerformAction () {

		if (alien == null) {
			// Missing alien asset
			return;
		}

		if (stockCount == 0) {
			// Zero Stock
			return;
		}

		AlienState clone = Instantiate(alien, transform.position, Quaternion.identity) as AlienState;

		// Extra life begins only when extraLifePerActiveLevel times the active level count goes
		// above 2, e.g. 0.5 over 6 levels gives floor(3-1)=2.
		var extraLife = (int) Mathf.Floor((extraLifePerActiveLevel * _levelsActive) - 1);

		if (extraLife > 0) {
			clone.ResetLife(clone.life + extraLife);
			Debug.Log("Reset alien life to "+clone.life+" of "+clone.startingLife);
		}

		LinearMotor motor = clone.GetComponent<LinearMotor>();

		// see if there are any direction templates which can be used
		if (directionTemplates.Length > 0) {
			// choose one to use
			motor.direction = directionTemplates[UnityEngine.Random.Range(0, directionTemplates.Length)];
		}

		_levelEmissionCount ++;
	}
}
