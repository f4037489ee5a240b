/*
 * Runs the two-option cover menu: option 0 starts the game and option 1 quits. Update latches
 * arrow and Escape key presses. Each FixedUpdate acts on them and on the active device, then
 * clears the latches so each press is used once. Escape quits from either option and Action1 picks
 * the current option. Otherwise down input (D-pad, arrow, or stick below -0.5) moves from 0 to 1,
 * and up input moves back.
 */
using UnityEngine;
using InControl;

/* This is quite untidy - little more than an options class for the cover.  */

public class UIEvents : MonoBehaviour 
{
	bool _startingGame;
	int _menuOption;
	// Key-down state lasts one rendered frame, so Update keeps it for the next physics step.
	bool _escapeKeyDown;
	bool _downKeyDown;
	bool _upKeyDown;
	
	void Start ()
	{
		_startingGame = false;
		_menuOption = 0;
	}
	
	
	void Update ()
	{
		// explicit use of GetKeyDown() to ignore keyboard repeat, similar to InControl's WasPressed
		_escapeKeyDown |= Input.GetKeyDown(KeyCode.Escape);
		_downKeyDown |= Input.GetKeyDown(KeyCode.DownArrow);
		_upKeyDown |= Input.GetKeyDown(KeyCode.UpArrow);
	}
	
	void FixedUpdate ()
	{
		if (_escapeKeyDown) {
			Application.Quit();
		}
		else if (_menuOption == 0 && InputManager.ActiveDevice.Action1.WasPressed) {
			PlayGame();
		}
		else if (_menuOption == 1 && InputManager.ActiveDevice.Action1.WasPressed) {
			Application.Quit();
		}
		else {
			if (_menuOption == 0 &&
				(InputManager.ActiveDevice.DPadDown ||
				_downKeyDown ||
				InputManager.ActiveDevice.LeftStickY < -0.5f)) {
				_menuOption = 1;
				SetMenuAnimations();
			}
			else if (_menuOption == 1 && (
				InputManager.ActiveDevice.DPadUp ||
				_upKeyDown ||
				InputManager.ActiveDevice.LeftStickY > 0.5f)) {
				_menuOption = 0;
				SetMenuAnimations();
			}
		}
		_escapeKeyDown = _downKeyDown = _upKeyDown = false;
	}
	
	void SetMenuAnimations ()
	{
		// Flips every CoverMenu item. The one playing AlphaBreathe is rewound, stopped, made fully
		// opaque and stripped of its brackets, while the rest play and gain brackets, so "Play"
		// becomes "[ Play ]" and back again.
		GameObject[] menus = GameObject.FindGameObjectsWithTag("CoverMenu");
		foreach (GameObject go in menus) {
			Animation goAnimation = go.GetComponent<Animation>();
			if (goAnimation.IsPlaying("AlphaBreathe")) {
				goAnimation.Rewind();
				goAnimation.Stop();
				TK2DTextUnityAnimationAdaptor adapter = go.GetComponent<TK2DTextUnityAnimationAdaptor>();
				if (adapter) {
					Color color = adapter.color;
					color.a = 1f;
					adapter.color = color;
				}
				tk2dTextMesh textMesh = go.GetComponent<tk2dTextMesh>();
				if (textMesh) {
					textMesh.text = textMesh.text.Trim(new char[]{'[', ' ', ']'});
				}
			}
			else {
				goAnimation.Play();
				tk2dTextMesh textMesh = go.GetComponent<tk2dTextMesh>();
				if (textMesh) {
					textMesh.text = "[ " + textMesh.text + " ]";
				}
			}
		}
	}
	
	void PlayGame ()
	{
		// _startingGame makes repeated presses during the transition load the scene only once.
		if (!_startingGame) {
			_startingGame = true;
			
			if (TransitionManager.Instance == null) {
				Debug.Log("You can't have transitions if you don't start from the Splash scene. Fast cut.");
				Application.LoadLevel("Main Game");
			} else {
				TransitionManager.Instance.LoadScene("Main Game", true);
			}
		}
	}
}
