using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start's scenes on the engine stand-in with a prefs file and a log of its own.
/// </summary>
public abstract class GameTest : IDisposable {
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter _console = Console.Out;

	protected GameTest () {
		PlayerPrefs.path = Path.GetTempFileName();
		UnityEngine.Random.seed = 7;
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Console.SetOut(log);
		Scenes.Register();
	}

	public void Dispose () {
		EngineHost.Start("Splash");
		Console.SetOut(_console);
		File.Delete(PlayerPrefs.path);
	}

	protected static void Play (params string[] lines) {
		Program.Play(lines);
	}

	/// <summary>From the splash through the cover's Play to a Main Game built but not started.</summary>
	protected static void BuildGame () {
		EngineHost.Start("Splash");
		Play("1", "Action1");
	}

	protected static GameState Game () {
		BuildGame();
		Play("1");
		return GameState.Instance;
	}

	/// <summary>Sets the emitters and the mine aside.</summary>
	protected static void StopEmittersAndMine () {
		foreach (string name in new string[] { "Emitter", "Pattern", "Mine" }) {
			GameObject.Find(name).SetActive(false);
		}
	}

	/// <summary>The Main Game with no waves, emitters or mine at work.</summary>
	protected static GameState QuietGame () {
		GameState game = Game();
		Find<WaveGenerator>("GameController").enabled = false;
		StopEmittersAndMine();
		return game;
	}

	/// <summary>A scene object by name, active or not.</summary>
	protected static GameObject Scene (string name) {
		return Array.Find(EngineHost.SceneObjects(), g => g.name == name);
	}

	/// <summary>The aliens in the order they were made.</summary>
	protected static LinearMotor[] Motors () {
		return Array.ConvertAll(Array.FindAll(EngineHost.SceneObjects(), g => g.GetComponent<LinearMotor>() != null), g => g.GetComponent<LinearMotor>());
	}

	protected static T Find<T> (string name) where T : class {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>A still alien made from the waves' prefab.</summary>
	protected static GameObject Alien (float x, float y) {
		GameObject alien = (GameObject)UnityEngine.Object.Instantiate(Find<WaveGenerator>("GameController").spawnA, new Vector3(x, y, 0f), Quaternion.identity);
		alien.GetComponent<LinearMotor>().speed = 0f;
		return alien;
	}

	protected static int Count (string name) {
		return Array.FindAll(EngineHost.SceneObjects(), g => g.name == name && g.activeInHierarchy).Length;
	}
}
