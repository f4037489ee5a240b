/*
 * At start, instantiates one prefab list chosen by platform and optionally parents each clone to
 * this object.
 */
using UnityEngine;

public class PlatformSpecificUI : MonoBehaviour {
	public GameObject[] ouyaPlatform;
	public GameObject[] desktopPlatform;
	public GameObject[] defaultPlatform;
	public bool instantiateAsChildren;

	void Start () {
		var tobeinstantiated = defaultPlatform;
		
		if (Application.platform == RuntimePlatform.WindowsPlayer
			|| Application.platform == RuntimePlatform.OSXPlayer
			|| Application.platform == RuntimePlatform.OSXEditor
			|| Application.platform == RuntimePlatform.WindowsEditor
		) {
			tobeinstantiated = desktopPlatform;
		}
		
		// This check comes after the desktop one, so OUYA overrides it; any other platform keeps
		// defaultPlatform.
		if (OuyaSDK.IsOUYA()) {
			tobeinstantiated = ouyaPlatform;
		}
		
		foreach (var res in tobeinstantiated) {
			GameObject g = Instantiate(res) as GameObject;
			
			if (instantiateAsChildren) {
				g.transform.parent = transform;
			}
		}
	}
}
