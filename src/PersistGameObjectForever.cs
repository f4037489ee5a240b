/*
 * Keeps this object across scene loads from its first Start onward.
 */
using UnityEngine;

public class PersistGameObjectForever : MonoBehaviour {
	
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
}
