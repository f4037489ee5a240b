using UnityEngine;

/// <summary>
/// Moves along direction in game time, easing speed to finalSpeed over scaleSpeedOverPeriod
/// seconds where that is above 0.
/// </summary>
public class LinearMotor : MonoBehaviour {
	public Vector3 direction;
	public float speed;
	public float finalSpeed;
	public float scaleSpeedOverPeriod;

	float _startSpeed;
	float _time;

	void Start () {
		_startSpeed = speed;
		_time = 0f;
	}

	void Update () {
		float dt = GameState.gameDeltaTime;

		if (scaleSpeedOverPeriod > 0f) {
			_time += dt;
			speed = Mathf.Lerp(_startSpeed, finalSpeed, _time / scaleSpeedOverPeriod);
		}

		transform.position += direction * speed * dt;
	}
}
