/*
 * Runs the same purchase flow, but polls the button only after this object's LockedGameFadeToPause
 * has finished, and pauses the game before unlocking.
 */
using UnityEngine;

public class OuyaPurchaseInGame : OuyaPurchase {
	protected override void Start () {
		base.Start();
	}
	
	protected override void FixedUpdate () {
		LockedGameFadeToPause fadeToPause = GetComponent<LockedGameFadeToPause>();
		if (fadeToPause.fadeEnded) {
			base.FixedUpdate ();
		}
	}
	
	public override void OuyaPurchaseOnSuccess(OuyaSDK.Product product)
	{
		GameState.Instance.paused = true;
		
		base.OuyaPurchaseOnSuccess(product);
	}
}
