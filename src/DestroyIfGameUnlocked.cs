/*
 * Destroys this object at Start when the Persistent object's OuyaReceipts reports the game
 * unlocked, which off OUYA it always does.
 */
using UnityEngine;

public class DestroyIfGameUnlocked : MonoBehaviour {

	void Start () {
		GameObject persistent = GameObject.FindGameObjectWithTag("Persistent");
		OuyaReceipts receipts = persistent.GetComponent<OuyaReceipts>();
		if (receipts.gameUnlocked) {
			Destroy (gameObject);
		}
	}
}
