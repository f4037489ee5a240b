/*
 * Moves this object each frame by a per-axis speed driven by the left stick. The stick adds
 * acceleration, a centred stick applies friction, and the speed is clamped to ±topSpeed and then
 * scaled by gameSpeedScaler. Speeds are in world units per frame, since Time.deltaTime is not
 * used.
 */
using InControl;
using UnityEngine;


public class KeyboardMovement : MonoBehaviour {
	public bool horizontal;
	public bool vertical;
	public float acceleration;
	public float friction;
	public float topSpeed;
	
	float _speedX;
	float _speedY;

	void Reset ()
	{
		horizontal = true;
		vertical = true;
		acceleration = 0.02f;
		friction = 0.04f;
		topSpeed = 0.1f;
	}
	
	void Start () {
		_speedX = 0f;
		_speedY = 0f;
	}
	
	
	void Update () {
		if (transform == null) {
			return;
		}
		
		if (vertical) {
			_speedY = adjustSpeed (_speedY, InputManager.ActiveDevice.LeftStickY);
		}
			
		if (horizontal) {			
			_speedX = adjustSpeed (_speedX, InputManager.ActiveDevice.LeftStickX);
		}
		
		if (_speedX != 0f || _speedY != 0f) {
			transform.position = new Vector3(_speedX + transform.position.x, _speedY + transform.position.y, transform.position.z);
		}
	}
	
	float adjustSpeed (float speed, float accelerationScale)
	{
		speed += acceleration * accelerationScale;
		
		// Friction applies only to a stick reading of exactly 0; a speed of 0.03 less friction of
		// 0.04 snaps to 0 rather than reversing.
		bool applyFriction = (accelerationScale == 0f);
		if (applyFriction) {
			if (speed > 0f)
			{
				speed -= friction;
				if (speed < 0f)
				{
					speed = 0f;
				}
			}
			else
			{
				speed += friction;
				if (speed > 0f)
				{
					speed = 0f;
				}
			}
		}
		
		if (speed > topSpeed) {
			speed = topSpeed;
		}
		if (speed < -topSpeed) {
			speed = -topSpeed;
		}
		
		return speed * GameState.Instance.gameSpeedScaler;
	}
}
