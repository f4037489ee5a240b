/*
 * Each run of Action disables this object's KeyboardMovement for period seconds and then
 * re-enables it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
	Disable a KeyboardMovement for a while when the turret fires.
*/

public class IgnoreInputOnFire : ButtonTriggeredAction {
	public float period;
	bool _buttonActive;
	
	protected override void Reset ()
	{
		base.Reset();
		period = 1f;
	}
	
	protected override IEnumerator Action ()
	{
		KeyboardMovement movement = GetComponent<KeyboardMovement>();
		// A missing KeyboardMovement or a run already in progress ends this run at once, so
		// overlapping triggers do not lengthen the freeze.
		if (movement == null || _buttonActive) {
			yield break;
		}
		
		_buttonActive = true;
		movement.enabled = false;
		
		yield return new WaitForSeconds(period);
		
		movement.enabled = true;
		_buttonActive = false;
	}
}
