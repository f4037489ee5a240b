using System;

using UnityEngine;
using InControl;

/// <summary>
/// Handles the smart bombs: gives one back at each new 10,000-point threshold, up to 3 held, and on
/// the bomb button clears all Baddie and Mine objects with a white flash and camera shake.
/// </summary>
public class SmartBombController : MonoBehaviour {
	long _latestAwardLevel;
	Vector3 originPosition;
	Quaternion originRotation;
	public float shake_decay;
	public float shake_intensity;
	private bool _canActivate;

	void Start () {
		GameState.Instance.numberOfSmartbombs = 3;

		_latestAwardLevel = 0;
		shake_intensity = 0;

		_canActivate = true;
	}

	void FlashWhenHit() {
		var whiteout = GameObject.Find("Whiteout");
		Color c = whiteout.guiTexture.color;
		c.a = 0.7f;
		whiteout.guiTexture.color = c;
	}

	void Shake() {
		var mainCamera = GameObject.Find("Main Camera");

		originPosition = mainCamera.transform.position;
		originRotation = mainCamera.transform.rotation;
		shake_intensity = 0.15F;
		shake_decay = 0.004f;
	}

	void Update () {
		// do nothing if game is paused
		if (GameState.Instance == null || GameState.Instance.paused || GameState.Instance.gameOver) {
			return;
		}

		// Award a smartbomb for every 10k over the last threshold
		long newAwardLevel = GameState.Instance.score / 10000;

		// A threshold passed while already holding 3 bombs is not recorded, so it is awarded later
		// once a bomb has been used.
		if ((newAwardLevel > _latestAwardLevel) && (GameState.Instance.numberOfSmartbombs < 3)) {
			_latestAwardLevel = newAwardLevel;
			GameState.Instance.numberOfSmartbombs += 1;

			// The HUD icons are found by name, "Bomb 1" to "Bomb 3", matched to the bomb count.
			var bombGui = GameObject.Find("Bomb "+GameState.Instance.numberOfSmartbombs);

			if(bombGui)
			{
				var c = bombGui.renderer.material.color;
				c.a = 1.0f;
				bombGui.renderer.material.color = c;
			}
		}

		// Fade out the whiteout
		var whiteout = GameObject.Find("Whiteout");
		var whiteoutColor = whiteout.guiTexture.color;

		if (whiteoutColor.a > 0) {
			// Each frame removes 10% of the alpha, so the flash decays geometrically; from 0.7 it
			// falls below 0.001 after about 62 frames.
			whiteoutColor.a -= (whiteoutColor.a * 0.1f);
			whiteout.guiTexture.color = whiteoutColor;
		}

		// Screenshake timer
		if (shake_intensity > 0) {
			var cam = GameObject.Find("Main Camera");

			cam.transform.position = originPosition + UnityEngine.Random.insideUnitSphere * shake_intensity;
			cam.transform.rotation = new Quaternion(
				originRotation.x + UnityEngine.Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.y + UnityEngine.Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.z + UnityEngine.Random.Range(-shake_intensity,shake_intensity)*.2f,
				originRotation.w + UnityEngine.Random.Range(-shake_intensity,shake_intensity)*.2f);

			// From 0.15 at 0.004 per frame, the shake lasts about 38 frames.
			shake_intensity -= shake_decay;
		}
		
		// Action4 must be released before another bomb can go off, so holding it fires only one.
		if (!_canActivate && !InputManager.ActiveDevice.Action4.IsPressed)
		{
			_canActivate = true;
		}
		
		// No bomb fires while the shake or the flash is still running.
		if (shake_intensity > 0 || whiteoutColor.a > 0.001 || !_canActivate){
			return;
		}

		// Take our smartbomb and remove it from the GUI if we have one and the bomb button is pressed, nuking all aliens and mines
		if ((Input.GetKeyDown(KeyCode.LeftControl) || Input.GetKeyDown(KeyCode.RightControl) || InputManager.ActiveDevice.Action4.IsPressed ) && _canActivate ) {

			if (GameState.Instance.numberOfSmartbombs > 0) {
				var bombGui = GameObject.Find("Bomb "+GameState.Instance.numberOfSmartbombs);

				if (bombGui) {
					var c = bombGui.renderer.material.color;
					c.a = 0.5f;
					bombGui.renderer.material.color = c;
				}

				GameState.Instance.numberOfSmartbombs -= 1;

				_canActivate = false;

				FlashWhenHit();
				Shake();

				// Get rid of all the active aliens
				GameObject[] alienObjects = GameObject.FindGameObjectsWithTag("Baddie");

				foreach (GameObject alienObject in alienObjects) {

					AlienCollisions a = alienObject.GetComponent<AlienCollisions>();

					if (a) {
						a.HitBullet(gameObject);
					}
				}

				// Get rid of all the mines
				GameObject[] mineObjects = GameObject.FindGameObjectsWithTag("Mine");

				foreach (GameObject mineObject in mineObjects) {

					GridMine m = mineObject.GetComponent<GridMine>();

					if (m) {
						// Boom is used instead of Destroy so the mine's own destroy path runs.
						m.Boom(); // self destruct will call OnDestroy which should allow the GridMine to put another one down in its place
					}
				}
			}
		}
	}
}
