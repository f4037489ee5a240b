/*
 * In a locked game, waits fadeAfterPeriod seconds of unpaused play. Over the next fadePeriod
 * seconds it raises this object's material alpha toward fadeEndAlpha and lowers gameSpeedScaler
 * toward zero. When the fade ends it spawns the instantiateOnFadeEnd prefabs and lets Action2
 * return to the cover. An unlocked game destroys the object at Start. OnDestroy removes the
 * spawned prefabs and restores the scaler to 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class LockedGameFadeToPause : MonoBehaviour {
	public float fadeAfterPeriod;
	public float fadeEndAlpha;
	public float fadePeriod;
	public GameObject[] instantiateOnFadeEnd;

	float _timePassed;
	bool _fadeEnded;
	List<GameObject> _children = new List<GameObject>();
	
	public bool fadeEnded {
		get { return _fadeEnded; }
	}
	
	void Start () {
		_timePassed = 0f;
		_fadeEnded = false;
		
		 GameObject persistent = GameObject.FindGameObjectWithTag("Persistent");
		OuyaReceipts receipts = persistent.GetComponent<OuyaReceipts>();
		if (receipts.gameUnlocked) {
			Destroy (gameObject);
		}
	}
	
	void FixedUpdate () {
		if (GameState.Instance.paused || GameState.Instance.gameOver) {
			return;
		}

		
		if (_fadeEnded && InControl.InputManager.ActiveDevice.Action2.WasPressed) {
			GameState.Instance.ReturnToCover();
		}
	}
	
	void Update ()
	{
		if (GameState.Instance.paused || GameState.Instance.gameOver) {
			return;
		}

		_timePassed += Time.deltaTime;
		
		if (_timePassed > fadeAfterPeriod && !_fadeEnded) {
			// With fadeAfterPeriod 30 and fadePeriod 5, at 32.5 s this gives 0.5: alpha is half of
			// fadeEndAlpha and game speed halves. From 35 s on it stays clamped at 1.
			float fadePeriodPercentage = Mathf.Clamp((_timePassed - fadeAfterPeriod) / fadePeriod, 0f, 1f);
						
			MeshRenderer renderer = GetComponent<MeshRenderer>();
			// The renderer may start disabled, so the object first appears when the fade begins.
			if (!renderer.enabled) {
				renderer.enabled = true;
			}
			Color color = renderer.material.color;
			color.a = fadeEndAlpha * fadePeriodPercentage;
			renderer.material.color = color;
			
			GameState.Instance.gameSpeedScaler = 1f - fadePeriodPercentage;
			
			if (fadePeriodPercentage >= 1f) {
				_fadeEnded = true;
				foreach (GameObject go in instantiateOnFadeEnd) {
					GameObject instance = (GameObject)Instantiate(go);
					_children.Add(instance);
				}
			}
		}
	}
	
	void OnDestroy ()
	{
		foreach (GameObject go in _children) {
			Destroy(go);
		}
		if (GameState.Instance) {
			GameState.Instance.gameSpeedScaler = 1f;
		}
	}
}
