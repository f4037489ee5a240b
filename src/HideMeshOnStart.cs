/*
 * Switches off this object's renderer in Awake, when it has one.
 */
using UnityEngine;

public class HideMeshOnStart : MonoBehaviour {
	
	void Awake () {
		if (renderer) {
			renderer.enabled = false;
		}
	}
}
