using UnityEngine;

public class LaserController : MonoBehaviour {
	public Transform sourceA;
	public Transform sourceB;
	
	// need an offset so the sprite will be visible in front of the background instead of disappearing behind it
	public Vector3 offset;
	
	// Reset to default values.
	void Reset ()
	{
		// The negative z puts the line in front, nearer the camera.
		offset = new Vector3 (0f, 0f, -0.1f);
	}
	
	void Update () {
		LineRenderer lineRenderer = gameObject.GetComponent<LineRenderer>();
		if (lineRenderer == null || sourceA == null || sourceA.transform == null || sourceB == null || sourceB.transform == null) {
			return;
		}
		
		// Positions are set each frame so the beam follows both moving sources.
		lineRenderer.SetPosition(0, offset + sourceA.transform.position);
		lineRenderer.SetPosition(1, offset + sourceB.transform.position);
	}
}
