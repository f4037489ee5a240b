/*
 * On its first Update, loads nextScene once, through the TransitionManager when an instance exists
 * and by a direct level load otherwise; _advanced stops later frames from loading it again.
 */
using UnityEngine;

public class AdvanceWhenReady : MonoBehaviour
{
	public string nextScene;
	
	bool _advanced;
	
	void Start ()
	{
		_advanced = false;
	}
	
	void Update ()
	{
		if (!_advanced) {
			_advanced = true;
			NextScene ();
		}
	}
	
	void NextScene ()
	{
		Debug.Log("AdvanceWhenReady, moving to next scene");
		if (TransitionManager.Instance == null) {
			Debug.Log("You can't have transitions if you don't start from the Splash scene. Fast cut.");
			Application.LoadLevel(nextScene);
		} else {
			TransitionManager.Instance.LoadScene(nextScene, true);
		}
	}
}
