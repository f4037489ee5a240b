using UnityEngine;

/// <summary>
/// Made in the Splash scene and kept across loads; the scenes ask it to move on to another scene.
/// </summary>
public class TransitionManager : MonoBehaviour {
	static TransitionManager _instance;

	public static TransitionManager Instance {
		get { return _instance; }
	}

	void Awake () {
		_instance = this;
	}

	void OnDestroy () {
		if (_instance == this) {
			_instance = null;
		}
	}

	/// <summary>
	/// The scene is loaded at the end of the frame; the transition itself is the scenes' art.
	/// </summary>
	public void LoadScene (string sceneName, bool transition) {
		Debug.Log("TransitionManager loading " + sceneName);
		Application.LoadLevel(sceneName);
	}
}
