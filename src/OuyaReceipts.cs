/*
 * On OUYA, acts as the receipts listener from Awake until OnDestroy. Update waits for IAP
 * initialisation and then requests the receipt list once; the success callback unlocks the game if
 * any receipt matches gameUnlockProductID. complete turns true on success, error, cancel or after
 * timeout seconds. UnlockPurchased sets the unlock directly after a purchase. Off OUYA nothing is
 * fetched, and complete and gameUnlocked are both true at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class OuyaReceipts : MonoBehaviour, OuyaSDK.IGetReceiptsListener {
	public string gameUnlockProductID;
	public float timeout; // timeout after which fetch is deemed to have failed
	
	bool _gameUnlocked;
	bool _error;
	bool _cancelled;
	
	bool _complete;
	
	bool _initialFetchStarted;
	
	float _timePassed;
	bool _timedOut;

	public bool gameUnlocked {
		get {
			if (OuyaSDK.IsOUYA()) {
				return _gameUnlocked;
			}
			else {
				// assume always unlocked outside of OUYA
				return true;
			}
		}
	}
	
	public bool complete {
		// True once any outcome has arrived: success, error, cancellation or the manual timeout.
		get { return _complete || _error || _cancelled || _timedOut; }
	}
	
	public void UnlockPurchased () {
		_gameUnlocked = true;
	}
	
	// use Awake so InitOuyaFacade can use it to fetch receipts prior to Start
	void Awake()
	{
		if (OuyaSDK.IsOUYA())
		{
			OuyaSDK.registerGetReceiptsListener(this);
		}
	}
	
	
	void OnDestroy()
	{
		if (OuyaSDK.IsOUYA())
		{
			OuyaSDK.unregisterGetReceiptsListener(this);
		}
	}
	
	void Start () {
		_timePassed = 0f;
		// The game stays locked until a matching receipt or UnlockPurchased unlocks it.
		_gameUnlocked = false;
		_initialFetchStarted = false;
		
		if (OuyaSDK.IsOUYA())
		{
			_complete = false;
		}
		else 
		{
			//skip fetching receipts as this code is running within the editor
			_complete = true;
		}
	}
	
	void Update () {
		if (OuyaSDK.IsOUYA() && !_initialFetchStarted && OuyaSDK.isIAPInitComplete())
		{
			_initialFetchStarted = true;
			FetchReceipts();
		}
		
		if (!complete) {
			_timePassed += Time.deltaTime;
			// The timer runs from Start, including time spent waiting for IAP initialisation, and
			// stops once complete is true. A timeout of 0 expires on the first unfinished frame.
			if (_timePassed >= timeout) {
				Debug.LogError("FetchReceipts failed after manual timeout");
				_timedOut = true;
			}
		}
	}
	
	void FetchReceipts () {
		_error = false;
		_cancelled = false;
		_timedOut = false;
		
		try {
		Debug.Log("FetchReceipts starting");
		OuyaSDK.requestReceiptList();
		}
		catch {
			Debug.Log("FetchReceipts failed");
			_error = true;
		}
	}

	public void OuyaGetReceiptsOnSuccess(List<OuyaSDK.Receipt> receipts)
	{
		Debug.Log("OuyaGetReceiptsOnSuccess " + receipts.Count + " ----------------------------------------------- ");	
		foreach (OuyaSDK.Receipt receipt in receipts)
		{
			Debug.Log("receipt.identifier: " + receipt.identifier);
			Debug.Log("receipt: " + receipt);
			// Only an exact identifier match unlocks the game; an empty list still completes, with
			// the game locked.
			if (receipt.identifier == gameUnlockProductID) {
				_gameUnlocked = true;
			}
		}
		Debug.Log("OuyaGetReceiptsOnSuccess _gameUnlocked: " + _gameUnlocked + " ----------------------------------");
		
		_error = false;
		_cancelled = false;
		_timedOut = false;
		
		_complete = true;
	}
	
	public void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage)
	{
		Debug.LogError("OuyaGetReceiptsOnFailure: (" + errorCode + ") " + errorMessage);
		_error = true;
	}
	
	public void OuyaGetReceiptsOnCancel()
	{
		Debug.LogError("OuyaGetReceiptsOnCancel");
		_cancelled = true;
	}
}
