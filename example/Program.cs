using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the host's part and no more. It builds the Splash scene, runs one frame for
/// each line of the input script with what that line holds, and prints what happened.
/// </summary>
public static class Program {
	public static int Main (string[] args) {
		if (args.Length != 1) {
			Console.Error.WriteLine("usage: dotnet run --project example -- INPUT");
			return 2;
		}
		Scenes.Register();
		EngineHost.Start("Splash");
		Play(File.ReadAllLines(args[0]));
		Console.Write(Summary());
		return 0;
	}

	/// <summary>
	/// One line a frame, naming what is held in it; a line that starts with a number N repeats
	/// itself N frames; '#' starts a comment.
	/// </summary>
	public static void Play (string[] script) {
		foreach (string raw in script) {
			string line = raw.Split('#')[0].Trim();
			if (line.Length == 0) {
				continue;
			}
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames;
			int first = int.TryParse(words[0], out frames) ? 1 : 0;
			if (first == 0) {
				frames = 1;
			}
			for (int i = 0; i < frames && !EngineHost.quit; i++) {
				Hold(words, first);
				EngineHost.Frame();
			}
			if (EngineHost.quit) {
				return;
			}
		}
	}

	static void Hold (string[] words, int first) {
		Input.held.Clear();
		Input.values.Clear();
		for (int i = first; i < words.Length; i++) {
			string[] pair = words[i].Split('=');
			if (pair[0] == "Click") {
				// A mouse click on the tk2d button of the scene object named after it.
				GameObject.Find(pair[1]).GetComponent<tk2dUIItem>().Click();
			} else if (pair.Length == 2) {
				Input.values[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
			} else if (words[i] == "Menu") {
				OuyaSDK.PressMenuButton();
			} else {
				Input.held.Add(words[i]);
			}
			// A controller counts as connected once one of its controls is used.
			if (pair[0] != "Click" && !Enum.IsDefined(typeof(KeyCode), pair[0])) {
				Input.joysticks = new string[] { "Controller" };
			}
		}
	}

	public static string Summary () {
		StringWriter o = new StringWriter();
		o.WriteLine("quit: " + EngineHost.quit);
		o.WriteLine("scene: " + Application.loadedLevelName);
		GameState game = GameState.Instance;
		if (game != null) {
			o.WriteLine("score: " + game.score);
			o.WriteLine("best: " + game.allTimeBestScore);
			o.WriteLine("multiplier: " + game.scoreMultiplier);
			o.WriteLine("smartbombs: " + game.numberOfSmartbombs);
			int alive = 0;
			foreach (GameObject turret in GameObject.FindGameObjectsWithTag("Turret")) {
				if (turret.GetComponent<TurretState>().alive) {
					alive++;
				}
			}
			o.WriteLine("turrets alive: " + alive);
			o.WriteLine("baddies: " + GameObject.FindGameObjectsWithTag("Baddie").Length);
			o.WriteLine("paused: " + game.paused);
			o.WriteLine("game over: " + game.gameOver);
		}
		foreach (GameObject g in EngineHost.SceneObjects()) {
			tk2dTextMesh text = g.GetComponent<tk2dTextMesh>();
			if (text != null && g.activeInHierarchy && (g.renderer == null || g.renderer.enabled)) {
				o.WriteLine("text " + g.name + ": " + text.text);
			}
		}
		return o.ToString();
	}
}
