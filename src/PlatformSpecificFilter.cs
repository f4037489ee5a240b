/*
 * Destroys this object at start unless onOuya matches whether the game runs on OUYA.
 */
using UnityEngine;

public class PlatformSpecificFilter : MonoBehaviour {
	public bool onOuya;
	
	void Start () {
		if (OuyaSDK.IsOUYA()) {
			if (onOuya == false) {
				Destroy(gameObject);
			}
		} else {
			if (onOuya == true) {
				Destroy(gameObject);
			}
		}
	}
}
