/*
 * Clamps this object's x and y to the rectangle set by the four limits, by default ±5.5 on each
 * axis, and leaves z unchanged.
 */
using UnityEngine;


public class MovementLimit : MonoBehaviour {
	public float leftLimit;
	public float rightLimit;
	public float topLimit;
	public float bottomLimit;

	void Reset ()
	{
		leftLimit = -5.5f;
		rightLimit = 5.5f;
		topLimit = 5.5f;
		bottomLimit = -5.5f;
	}
	
	/// <summary>
	/// LateUpdate runs after every Update, so this frame's movement is clamped before rendering;
	/// for example, x 6.2 becomes 5.5.
	/// </summary>
	void LateUpdate () {
		if (transform == null) {
			return;
		}
		
		Vector3 position = transform.position;
		
		if (position.x < leftLimit)
		{
			position.x = leftLimit;
		}
		if (position.x > rightLimit)
		{
			position.x = rightLimit;
		}
		if (position.y < bottomLimit)
		{
			position.y = bottomLimit;
		}
		if (position.y > topLimit)
		{
			position.y = topLimit;
		}
		
		transform.position = position;
	}
}
