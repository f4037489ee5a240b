/*
 * On OUYA, listens for purchase results from Start until OnDestroy. Each physics step while the
 * Persistent receipts report the game locked, an Action4 press requests productID. Success unlocks
 * the receipts and destroys this object. Failure or cancel clears the pending flag so the button
 * works again. The members are virtual so OuyaPurchaseInGame can gate and extend them.
 */
using UnityEngine;

public class OuyaPurchase : MonoBehaviour, OuyaSDK.IPurchaseListener {
	public string productID;
	
	bool _purchaseStarted;
	
	protected virtual void OnDestroy()
	{
		if (OuyaSDK.IsOUYA()) {
			OuyaSDK.unregisterPurchaseListener(this);
		}
	}		
	
	protected virtual void Start () {
		if (OuyaSDK.IsOUYA()) {
			OuyaSDK.registerPurchaseListener(this);
		}
		
		_purchaseStarted = false;
	}
	
	protected virtual void FixedUpdate () {
		GameObject persistent = GameObject.FindGameObjectWithTag("Persistent");
		OuyaReceipts receipts = persistent.GetComponent<OuyaReceipts>();
		// WasPressed is true only on the step of the press, and _purchaseStarted blocks further
		// requests until a callback reports failure or cancellation.
		if (!receipts.gameUnlocked && InControl.InputManager.ActiveDevice.Action4.WasPressed && !_purchaseStarted) {
			_purchaseStarted = true;
			PurchaseGame();
		}
	}
	
	protected virtual void PurchaseGame () {
		Debug.Log("PurchaseGame ----------------------------------- ");
		OuyaSDK.requestPurchase(new OuyaSDK.Purchasable(productID));
	}
	
	public virtual void OuyaPurchaseOnSuccess(OuyaSDK.Product product)
	{
		Debug.Log("OuyaPurchaseOnSuccess <<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
		GameObject persistent = GameObject.FindGameObjectWithTag("Persistent");
		OuyaReceipts receipts = persistent.GetComponent<OuyaReceipts>();
		receipts.UnlockPurchased();
		Destroy(gameObject);
	}
	
	public virtual void OuyaPurchaseOnFailure(int errorCode, string errorMessage)
	{
		Debug.LogError("OuyaPurchaseOnFailure: (" + errorCode + ") " + errorMessage);
		_purchaseStarted = false;
	}
	
	public virtual void OuyaPurchaseOnCancel()
	{
		Debug.LogError("OuyaPurchaseOnCancel");
		_purchaseStarted = false;
	}
}
