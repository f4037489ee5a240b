/*
 * Hides the mouse cursor once, when this object starts.
 */
using UnityEngine;

public class HideMouseCursor : MonoBehaviour
{
	void Start ()
	{
		Screen.showCursor = false;
	}
	
	void Update ()
	{
	
	}
}
