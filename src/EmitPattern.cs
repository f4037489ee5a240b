/*
 * Counts down emitDelay each frame, then spawns one alien clone per vector in patternA, each
 * moving in that direction; it repeats if loop is set, otherwise destroys itself after one burst.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmitPattern : MonoBehaviour {
	public AlienState alien;
	public bool loop;
	public float emitDelay;
	public List< Vector3 > patternA;
	
	float _emitTimer;

	void Reset(){
		alien = null;

		loop = false;
		emitDelay = 0;
		patternA.Clear();
	}
	
	void Start () {
		_emitTimer = emitDelay;
	}
	
	void Update () {
		// With no alien prefab the timer never runs.
		if (alien == null) {
			return;
		}

		_emitTimer -= Time.deltaTime;

		if (_emitTimer <= 0) {
			Emit (patternA);

			if(loop){
				_emitTimer = emitDelay;
			} else {
				Destroy (gameObject);
			}
		}
	}

	void Emit(List< Vector3 > pattern){
		foreach (var dir in pattern) {
			var clone = Instantiate(alien, transform.position, Quaternion.identity) as AlienState;
			LinearMotor motor = clone.GetComponent<LinearMotor>();
			motor.direction = dir;
		}
	}
}
