using UnityEngine;

public class FollowTurretsIntersection : MonoBehaviour {
	public float scaler; // final distance of camera from world horizon
	public float limit; // limit farthest camera can be from screen centre
	public float speed; // camera movement speed
	
	public GameObject top; // top turrent
	public GameObject left; // left turrent

	Vector3 _target; // target camera location
	Vector3 _current; // current camera location

	/// <summary>
	/// The camera aims at a point built from the top turret's x and the left turret's y; with
	/// either turret gone it drifts back to the origin.
	/// </summary>
	void Update() {
		if (top == null || left == null) {
			_target.Set(0.0f, 0.0f, 0.0f);
		} else {
			// point target around as the world spins
			_target.x = top.transform.position.x;
			_target.y = left.transform.position.y;
			_target.z = 0.0f;
	
			// don't allow it to go too far
			if (_target.magnitude > limit) {
				// Rescales the target onto the limit circle, keeping its direction, e.g. limit 2
				// and target (3,4) gives (1.2,1.6).
				_target *= limit / _target.magnitude;
			}
		}

		// follow target slowly
		_current = Vector3.MoveTowards(_current, _target, speed * Time.deltaTime);

		// point at where the animorphs would be if existed in 3d space
		transform.LookAt(_current * scaler);
	}
}
