using UnityEngine;
using InControl;


[AddComponentMenu("Input/Initialise Input")]
public class InitialiseInput : MonoBehaviour
{
	// The default state for the checkbox in the inspector.
	public bool invertYAxis;
	
	
	// Reset to default values.
	void Reset ()
	{
		invertYAxis = false;
	}
	
	
	void Start()
	{
		// This must be set before Setup so that the inversion applies from the first update.
		InputManager.InvertYAxis = invertYAxis;
		InputManager.Setup();
	}
	
	
	/// <summary>
	/// The input manager is stepped in FixedUpdate, so WasPressed is read in FixedUpdate elsewhere
	/// to stay in step.
	/// </summary>
	void FixedUpdate()
	{
		// Update InControl's input manager in FixedUpdate so that
		// input is not computed at a higher rate than the physics
		// system. This should make input more consistent.
		InputManager.Update();
	}
}
