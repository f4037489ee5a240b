/*
 * Hides this object's renderer at Start; each run of Action then shows it for period seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
	Hide a mesh when not firing, show when firing.
*/
public class ShowOnFire : ButtonTriggeredAction {
	public float period;
	bool _buttonActive;
	
	protected override void Reset ()
	{
		base.Reset();
		period = 1f;
	}
	
	protected virtual void Start ()
	{
		if (renderer) {
			renderer.enabled = false;
		}
	}
	
	protected override IEnumerator Action ()
	{
		// A missing renderer or a run already in progress ends this run at once, so overlapping
		// triggers do not lengthen the display.
		if (renderer == null || _buttonActive) {
			yield break;
		}
		
		_buttonActive = true;
		renderer.enabled = true;
		
		yield return new WaitForSeconds(period);
		
		renderer.enabled = false;
		_buttonActive = false;
	}
}
