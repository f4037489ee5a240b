using System.Collections;
using UnityEngine;
using InControl;

/// <summary>
/// Starts the Action coroutine each time the fire button (Action1) is pressed.
/// </summary>
public abstract class ButtonTriggeredAction : MonoBehaviour {
	protected virtual void Reset () {
	}

	protected virtual void Update () {
		if (InputManager.ActiveDevice.Action1.WasPressed) {
			StartCoroutine(Action());
		}
	}

	protected abstract IEnumerator Action ();
}
