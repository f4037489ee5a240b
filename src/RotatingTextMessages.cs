/*
 * Shows messages[0] at Start, or empty text if there are none. It then counts down displayPeriod
 * and plays the object's default animation once. The countdown stays stopped until
 * MessageTransitionComplete restarts it. SwapMessage moves to the next message, and this class
 * calls neither of the two.
 */
using UnityEngine;

public class RotatingTextMessages : MonoBehaviour {
	public float displayPeriod;
	public string[] messages;
	
	float _displayPeriodTimer;
	int _currentMessage;
	
	void Reset ()
	{
		displayPeriod = 8f;
		messages = new string[0];
	}
	
	void Start ()
	{
		_currentMessage = 0;
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		if (_currentMessage < messages.Length) {
			textMesh.text = messages[_currentMessage];
		}
		else {
			textMesh.text = string.Empty;
		}
		textMesh.Commit();
		_displayPeriodTimer = displayPeriod;
	}
	
	void Update ()
	{
		if (_displayPeriodTimer <= 0f) {
			return;
		}

		_displayPeriodTimer -= Time.deltaTime;
		if (_displayPeriodTimer <= 0f) {
			animation.Play();
		}
	}
	
	void SwapMessage()
	{
		++_currentMessage;
		// With three messages, index 2 wraps to 0; with none, index 0 fails the bounds check and
		// the text is cleared.
		if (_currentMessage >= messages.Length) {
			_currentMessage = 0;
		}
		tk2dTextMesh textMesh = GetComponent<tk2dTextMesh>();
		if (_currentMessage < messages.Length)
		{
			textMesh.text = messages[_currentMessage];
		}
		else
		{
			textMesh.text = string.Empty;
		}
		textMesh.Commit ();
	}
	
	void MessageTransitionComplete ()
	{
		_displayPeriodTimer = displayPeriod;
	}
}
