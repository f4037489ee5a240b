/*
 * At start, routes this object's tk2dUIItem click message to a named method on a scene object
 * found by name.
 */
using UnityEngine;

public class ConnectButtonToInstance : MonoBehaviour {
	public string instanceName;
	public string clickMethodName;
	
	void Start () {
		var instance = GameObject.Find(instanceName);
		
		if (instance != null) {
			tk2dUIItem uiitem = GetComponent<tk2dUIItem>();
			
			if (uiitem != null) {
				uiitem.sendMessageTarget = instance;
				uiitem.SendMessageOnClickMethodName = clickMethodName;
			}
		}
	}
}
