using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using InControl;

/// <summary>
/// Scene-wide singleton holding score, best score, multiplier, pause and game-over state.
/// </summary>
public class GameState : MonoBehaviour, OuyaSDK.IMenuButtonUpListener {
	const string ALL_TIME_BEST_PREF = "all time best score";

	bool _paused;
	float _gameSpeedScaler;

	public GameObject gameOverObject;
	public GameObject pauseScreenObject;

	public int scoreMultiplier;
	public int numberOfSmartbombs;
	
	long _score;
	bool _gameOver;
	List< EmitAlienPeriodically > emitters = new List< EmitAlienPeriodically >();

	static GameState _instance;

	GameObject _pauseScreenClone;

	float _gameOverBounce;
	long _allTimeBestScore;
	int _level;

	// Key-down state lasts one rendered frame, so Update keeps it for the next physics step.
	bool _escapeKeyDown;
	bool _pauseKeyDown;

	/// <summary>
	/// Reads as zero while paused, so movement scaled by it stops without losing the stored speed.
	/// </summary>
	public float gameSpeedScaler {
		get {
			if (paused) {
				return 0.0f;
			} else {
				return _gameSpeedScaler;
			}
		}

		set {
			_gameSpeedScaler = value;
		}
	}

	public bool paused {
		get {
			return _paused;
		}
		// Every assignment, even one that leaves the value unchanged, restarts a music fade on the
		// GameController's AudioSource.
		set {
			_paused = value;

			// find the game controller
			var gameController = GameObject.FindGameObjectWithTag("GameController");

			if (gameController != null) {
				// find the music source
				var music = gameController.GetComponent<AudioSource>();
	
				if (music != null) {
					if (_paused) {
						FadeOutMusic(music);
					} else {
						FadeInMusic(music);
					}
				}
			}
		}
	}
	
	public bool gameOver {
		get {
			return _gameOver;
		}
	}
	
	/// <summary>
	/// Game time: the frame's time scaled by the running game's speed, so pause stops it.
	/// </summary>
	public static float gameDeltaTime {
		get {
			if (_instance == null) {
				return Time.deltaTime;
			}
			return Time.deltaTime * _instance.gameSpeedScaler;
		}
	}

	public static GameState Instance {
		get {
			return _instance;
		}
	}
	
	public long score {
		get {
			return _score;
		}
	}

	public long allTimeBestScore {
		get {
			return _allTimeBestScore;
		}
	}

	void Reset(){
		scoreMultiplier = 1;
		paused = false;
	}

	public void OuyaMenuButtonUp() {
		paused = true;
	}
	
	void Start(){
		scoreMultiplier = 1;
		_pauseScreenClone = null;

		if (OuyaSDK.IsOUYA()) {
			OuyaSDK.registerMenuButtonUpListener(this);
		}

		// A second GameState sends the game back to the cover scene rather than running next to
		// the first one.
		if (_instance != null) {
			ReturnToCover();
			Debug.LogError("Only 1 GameState may exist");
			return;
		}
		
		// this must be here for transitions
		_instance = this;

		// This must be here to allow games without a controller to be migrated between
		paused = false;
		gameSpeedScaler = 1.0f;

		_gameOver = false;
		_score = 0;

		LoadAllTimeBest();
		
		GameObject[] emitObjects = GameObject.FindGameObjectsWithTag("Emitter");
		
		foreach (GameObject emitObject in emitObjects)
		{
			emitters.Add(emitObject.GetComponent<EmitAlienPeriodically>());
		}
	}
	
	void OnDestroy() {
		if (OuyaSDK.IsOUYA()) {
			OuyaSDK.unregisterMenuButtonUpListener(this);
		}

		_instance = null;
	}
	
	/// <summary>
	/// Polls pause, quit and game-over input. After game over, Action1 is ignored until the
	/// one-second bounce runs out, so a held button doesn't skip the screen.
	/// </summary>
	void FixedUpdate(){
		// Game Over bounce timer
		if (_gameOver && _gameOverBounce > 0.0f) {
			_gameOverBounce -= Time.deltaTime;
		}

		// Game Over
		if (_gameOver && InputManager.ActiveDevice.Action1.WasPressed && _gameOverBounce < 0.0f) {
			ReturnToCover ();
		}

		// Pause : select to quit
		if (paused && InputManager.ActiveDevice.Action2.WasPressed) {
			Instance.ReturnToCover();
		}

		// Pause : resume
		if (paused && InputManager.ActiveDevice.Action1.WasPressed) {
			paused = false;
		}
		
		if (paused && _escapeKeyDown) {
			Instance.ReturnToCover();
		}

		var quitControl = InputManager.ActiveDevice.GetControl( InputControlType.Select );

		if (paused && quitControl.WasPressed) {
			Instance.ReturnToCover();
		}

		// Game
		var startControl = InputManager.ActiveDevice.GetControl( InputControlType.Start );

		if (_gameOver == false) {
			// pause or unpause when the P key or the start button are pressed
			if (_pauseKeyDown || startControl.WasPressed) {
				paused = !paused;
			}
		}
		_escapeKeyDown = _pauseKeyDown = false;

		if (paused) {
			if (_pauseScreenClone == null) {

				if (pauseScreenObject != null) {
					// show the pause screen
					_pauseScreenClone = Instantiate(pauseScreenObject) as GameObject;
					
					// With no joysticks connected, the gamepad prompts are hidden; otherwise the
					// keypad prompts are hidden. The search runs by tag across the whole scene.
					if (Input.GetJoystickNames().Length == 0) {
						GameObject[] gpButtons = GameObject.FindGameObjectsWithTag("Gamepad");
	
						foreach (GameObject gpb in gpButtons) {
							gpb.renderer.enabled = false;
						}
					} else {
						GameObject[] kpButtons = GameObject.FindGameObjectsWithTag("Keypad");
	
						foreach (GameObject kpb in kpButtons) {
							kpb.renderer.enabled = false;
						}
					}
				}
			}
		} else {
			if (_pauseScreenClone != null) {
				Destroy(_pauseScreenClone);
				_pauseScreenClone = null;
			}
		}
	}

	/// <summary>
	/// Returns the points after the multiplier, e.g. 50 at x3 adds and returns 150; the best score
	/// follows the live score straight away.
	/// </summary>
	public long AddToScore(long value){
		long added = value * scoreMultiplier;

		_score += added;
		
		if (_score > _allTimeBestScore) {
			_allTimeBestScore = _score;
		}

		return added;
	}
	
	/// <summary>
	/// The game ends only when no object tagged Turret reports alive; this includes the case where
	/// none exist at all.
	/// </summary>
	public void CheckGameEnd(){
		if (_gameOver == false) {
			// if not game over already

			GameObject[] turretObjects = GameObject.FindGameObjectsWithTag("Turret");
			
			foreach (GameObject turretObject in turretObjects) {
				TurretState t = turretObject.GetComponent<TurretState>();

				if (t.alive) {
					return;
				}
			}

			_gameOver = true;
			_gameOverBounce = 1.0f;

			EndGame();
		}

		return;
	}
	
	/// <summary>
	/// The best score is saved here and on level change, not on every score.
	/// </summary>
	void EndGame(){
		GameObject[] turretObjects = GameObject.FindGameObjectsWithTag("Turret");

		foreach (GameObject turretObject in turretObjects) {
			Destroy(turretObject);
		}

		SaveAllTimeBest();
		
		if (gameOverObject != null) {
			var gameOverScreen = Instantiate(gameOverObject) as GameObject;

			var texts = gameOverScreen.GetComponentsInChildren<tk2dTextMesh>();

			foreach (var textMesh in texts) {
				if (textMesh.text == "Game Over") {
					// A roll of 1, 4, 6 or 8 out of 0 to 9 swaps the heading, so the text stays
					// "Game Over" 60 percent of the time.
					switch(UnityEngine.Random.Range(0, 10)) {
						case 1 : textMesh.text = "Brave Effort"; break;
						case 4 : textMesh.text = "Good Show"; break;
						case 6 : textMesh.text = "Nice Try"; break;
						case 8 : textMesh.text = "Sadface"; break;
						default: break;
					}

					textMesh.Commit();
				}
			}

			// find the game controller
			var gameController = GameObject.FindGameObjectWithTag("GameController");

			if (gameController != null) {
				// find the music source
				var music = gameController.GetComponent<AudioSource>();
	
				if (music != null) {
					FadeOutMusic(music);
				}
			}
		}
	}

	void FadeInMusic(AudioSource _audio){
		// StopAllCoroutines stops any fade still running, so fade up and fade down never fight; it
		// also stops every other coroutine on this component.
		StopAllCoroutines();
		StartCoroutine(FadeMusicUp(_audio));
	}
	
	IEnumerator FadeMusicUp(AudioSource _audio){
		// Lerp by deltaTime only closes in on the target, and in float it stalls just short of it,
		// so the loop leaves within 0.01 of the target and then snaps it exactly.
		while(_audio.volume < 0.99f) {
			_audio.volume = Mathf.Lerp(_audio.volume, 1.0f, Time.deltaTime);

			yield return 0;
		}

		_audio.volume = 1.0f;
	}
	
	void FadeOutMusic(AudioSource _audio){
		StopAllCoroutines();
		StartCoroutine(FadeMusicDown(_audio));
	}
	
	IEnumerator FadeMusicDown(AudioSource _audio){
		while(_audio.volume > 0.21f) {
			_audio.volume = Mathf.Lerp(_audio.volume, 0.2f, Time.deltaTime);
			
			yield return 0;
		}
		
		_audio.volume = 0.2f;
	}
	
	public void ReturnToCover(){
		// Prevent this action being popped up for neverending returning to cover
		_gameOver = true;

		// find all the cameras
		Camera[] cams = Camera.allCameras;

		if (cams.Length > 0) {
			// for all the cameras active in the game...
			foreach (var cam in cams) {
				if (cam.name == "HUD Camera") {
					cam.enabled = false;
				}
			}
		}

		if (TransitionManager.Instance == null) {
			Debug.Log("You can't have transitions if you don't start from the Splash scene. Fast cut.");
			// Without a TransitionManager the cover scene is loaded directly, with no transition.
			Application.LoadLevel("Cover");
			return;
		}

		TransitionManager.Instance.LoadScene("Cover", true);
	}
	
	/// <summary>
	/// Keeps the frame's Escape and P presses for FixedUpdate. Level 1 is sent once the game runs,
	/// after the emitters have started.
	/// </summary>
	void Update(){
		_escapeKeyDown |= Input.GetKeyDown(KeyCode.Escape);
		_pauseKeyDown |= Input.GetKeyDown(KeyCode.P);

		if (_level == 0) {
			NextLevel();
		}
	}

	/// <summary>
	/// Hands the next level to this object and to each emitter; WaveGenerator calls it at each wrap.
	/// </summary>
	public void NextLevel(){
		_level++;
		SendMessage("GameLevelChange", _level);

		foreach (var emitter in emitters) {
			emitter.SendMessage("GameLevelChange", _level);
		}
	}

	void GameLevelChange(int level){
		SaveAllTimeBest();
	}

	void LoadAllTimeBest() {
		try{
			// A missing or non-numeric pref makes Convert throw, which resets the best score to 0.
			_allTimeBestScore = Convert.ToInt64(PlayerPrefs.GetString(ALL_TIME_BEST_PREF));
		} catch {
			// Init the all time best
			_allTimeBestScore = 0;
		}
	}
	
	void SaveAllTimeBest() {
		PlayerPrefs.SetString(ALL_TIME_BEST_PREF, _allTimeBestScore.ToString());
	}
}
