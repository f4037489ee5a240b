/*
 * Destroys this game object when the PeriodicAction base invokes PerformAction.
 */
using UnityEngine;

public class DestroyAfterPeriod : PeriodicAction {
	protected override void PerformAction () {
		Destroy(gameObject);
	}
}
