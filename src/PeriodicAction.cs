using UnityEngine;

/// <summary>
/// Calls PerformAction once each period of game time, except while pause is set.
/// </summary>
public abstract class PeriodicAction : MonoBehaviour {
	public float period;
	public bool pause;

	float _timer;

	protected virtual void Reset () {
		period = 1f;
		pause = false;
	}

	protected virtual void Start () {
		_timer = period;
	}

	protected virtual void Update () {
		if (pause) {
			return;
		}

		_timer -= GameState.gameDeltaTime;

		if (_timer <= 0f) {
			_timer += period;
			PerformAction();
		}
	}

	protected abstract void PerformAction ();
}
