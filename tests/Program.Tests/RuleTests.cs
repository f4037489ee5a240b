/*
 * Checks the rules under the job tests: wave file parsing with its carried-over fields and bad
 * input, emitter level windows and stock, the multiplier's ends, the smart bomb award and trigger,
 * the best-score pref, and the receipt and in-game purchase paths. WaveFile writes a text file
 * under Resources beside the test binary and points the WaveGenerator at it between BuildGame and
 * the step that starts the game. AssertNear compares positions by distance because aliens are read
 * a few steps after they spawn and have moved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest {
	static void WaveFile (string name, string text) {
		File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt"), text);
		Find<WaveGenerator>("GameController").waveDataFile = name;
		StopEmittersAndMine();
	}

	static void AssertNear (Vector3 expected, Vector3 actual, float within) {
		Assert.True((expected - actual).magnitude <= within, expected + " but was " + actual);
	}

	[Fact]
	public void Wave_file_times_offsets_carried_details_and_bad_input () {
		BuildGame();
		WaveFile("rule-waves",
			"# line times are relative; item offsets build up along a line\n" +
			"0.5:sb x1 y2 dr v1/0.5;t0.5 x1 du v1;t0.5 y1 vc1\n" +
			"1:dl v2;sa xq dc\n" +
			"oops\n");
		Play("1", "25");
		LinearMotor first = Assert.Single(Motors());
		Assert.Equal("Tough Baddie(Clone)", first.name);
		// The first item, sb x1 y2 dr v1/0.5, becomes a Tough Baddie at (1, 2), heading (1, 0),
		// with finalSpeed 0.5.
		AssertNear(new Vector3(1f, 2f, 0f), first.transform.position, 0.05f);
		Assert.Equal(new Vector3(1f, 0f, 0f), first.direction);
		Assert.Equal(0.5f, first.finalSpeed);

		Play("25");
		LinearMotor second = Motors()[1];
		Assert.Equal("Tough Baddie(Clone)", second.name);
		// The second item's x1 adds to the first's x, giving (2, 2). Its u joins the carried r,
		// giving direction (1, 1) normalized.
		AssertNear(new Vector3(2f, 2f, 0f), second.transform.position, 0.05f);
		Assert.Equal(new Vector3(1f, 1f, 0f).normalized, second.direction);
		Assert.Equal(2f, second.speed);
		// Line times are relative, so line two starts at 0.5 + 1 = 1.5 s, the same moment as the
		// first line's third item at 0.5 + 0.5 + 0.5. All three appear together: still 2 aliens
		// after 23 more steps, then 5 after 3 more.
		Play("23");
		Assert.Equal(2, Motors().Length);

		Play("3");
		LinearMotor[] all = Motors();
		Assert.Equal(5, all.Length);
		// The third item keeps the second's x, directions and velocity; 'c' resets the velocity.
		AssertNear(new Vector3(3f, 3f, 0f), all[2].transform.position, 0.1f);
		Assert.Equal("Tough Baddie(Clone)", all[2].name);
		Assert.Equal(1f, all[2].speed);
		Assert.Equal(0f, all[2].finalSpeed);
		// A new line starts from the origin with no spawn code, which means 'a'.
		Assert.Equal("Baddie(Clone)", all[3].name);
		Assert.Equal(new Vector3(-1f, 0f, 0f), all[3].direction);
		Assert.Equal(2f, all[3].speed);
		// A malformed number is logged and read as 0; 'c' clears the direction.
		AssertNear(all[3].transform.position, all[4].transform.position, 0.1f);
		Assert.Equal(Vector3.zero, all[4].direction);
		Assert.Contains("Could not parse value (q) for x", log.ToString());
		// The "oops" line is reported by its line number.
		Assert.Contains("Could not parse wave data at line 4", log.ToString());
	}

	[Fact]
	public void Wave_file_with_no_events_is_reported () {
		BuildGame();
		WaveFile("empty-waves", "# nothing\n");
		Play("2");
		Assert.Contains("Found no spawn events in wave file.", log.ToString());
		Assert.Empty(Motors());
	}

	[Fact]
	public void Emitter_levels_follow_start_stop_and_every_n () {
		QuietGame();
		EmitAlienPeriodically emitter = Scene("Emitter").GetComponent<EmitAlienPeriodically>();
		emitter.gameObject.SetActive(true);
		emitter.startLevel = 3;
		emitter.stopLevel = 8;
		emitter.everyNLevel = 2;
		List<int> active = new List<int>();
		// Only levels 3, 5 and 7 pass: every second level from startLevel 3, with 9 past stopLevel
		// 8.
		for (int level = 1; level <= 9; level++) {
			emitter.SendMessage("GameLevelChange", level);
			if (!emitter.pause) {
				active.Add(level);
			}
		}
		Assert.Equal(new[] { 3, 5, 7 }, active);

		// With stopLevel at or below startLevel there is no upper bound.
		emitter.stopLevel = 0;
		emitter.everyNLevel = 1;
		// Level 2 is still below startLevel, so the emitter pauses.
		emitter.SendMessage("GameLevelChange", 2);
		Assert.True(emitter.pause);
		emitter.SendMessage("GameLevelChange", 40);
		Assert.False(emitter.pause);
	}

	[Fact]
	public void Emitter_stock_runs_out_and_comes_back_with_the_next_level () {
		QuietGame();
		EmitAlienPeriodically emitter = Scene("Emitter").GetComponent<EmitAlienPeriodically>();
		emitter.gameObject.SetActive(true);
		// A short period spends the stock of two quickly, and a level change refills it to 2.
		emitter.period = 0.1f;
		Play("170");
		Assert.Equal(2, Motors().Length);
		Assert.Equal(0, emitter.stockCount);
		emitter.SendMessage("GameLevelChange", 2);
		Assert.Equal(2, emitter.stockCount);
		Play("15");
		Assert.Equal(4, Motors().Length);
		// At 0.5 extra life a level, two active levels add nothing: floor(0.5 * 2 - 1) = 0.
		Assert.Equal(1, Motors()[3].GetComponent<AlienState>().life);
	}

	[Fact]
	public void Multiplier_stays_within_its_ends () {
		GameState game = QuietGame();
		// Firing cannot take the multiplier below 1, and the bar then sits empty.
		Play("10 Action1");
		Assert.Equal(1, game.scoreMultiplier);
		Assert.Equal(0f, GameObject.Find("Multiplier Bar").transform.localScale.x);

		// Starting at 5, 300 idle steps do not raise it, and the bar stays full at 1.
		game.scoreMultiplier = 5;
		Play("300");
		Assert.Equal(5, game.scoreMultiplier);
		Assert.Equal(1f, GameObject.Find("Multiplier Bar").transform.localScale.x);
	}

	[Fact]
	public void Smart_bomb_award_waits_while_three_are_held_and_one_bomb_a_press () {
		GameState game = QuietGame();
		// The award for 10000 points waits while three bombs are held. It lands the step after
		// Action4 spends one.
		game.AddToScore(10000);
		Play("1");
		Assert.Equal(3, game.numberOfSmartbombs);
		Play("Action4");
		Assert.Equal(2, game.numberOfSmartbombs);
		Play("1");
		Assert.Equal(3, game.numberOfSmartbombs);
		// Held through the flash, Action4 sets off one bomb when it ends, and only one.
		Play("200 Action4");
		Assert.Equal(2, game.numberOfSmartbombs);
	}

	[Fact]
	public void Best_score_is_0_with_a_missing_or_bad_pref () {
		// QuietGame reads the pref afresh each time, so a missing pref and a non-numeric one both
		// give 0.
		Assert.Equal(0, QuietGame().allTimeBestScore);
		PlayerPrefs.SetString("all time best score", "lots");
		Assert.Equal(0, QuietGame().allTimeBestScore);
	}

	[Fact]
	public void Receipts_unlock_only_for_the_game_product () {
		EngineHost.Start("Splash");
		OuyaReceipts receipts = Find<OuyaReceipts>("Persistent");
		Play("1");
		// A receipt for another product leaves the game locked. Only Scenes.UnlockProductId
		// unlocks it.
		receipts.OuyaGetReceiptsOnSuccess(new List<OuyaSDK.Receipt> { new OuyaSDK.Receipt { identifier = "hat" } });
		Assert.False(receipts.gameUnlocked);
		receipts.OuyaGetReceiptsOnSuccess(new List<OuyaSDK.Receipt> { new OuyaSDK.Receipt { identifier = Scenes.UnlockProductId } });
		Assert.True(receipts.gameUnlocked);
	}

	[Fact]
	public void In_game_purchase_pauses_and_restores_the_game () {
		GameState game = QuietGame();
		LockedGameFadeToPause fade = Find<LockedGameFadeToPause>("Locked Game");
		// With no fade delay, the game is stopped after 110 steps.
		fade.fadeAfterPeriod = 0f;
		Play("110");
		Assert.Equal(0f, game.gameSpeedScaler);
		fade.GetComponent<OuyaPurchaseInGame>().OuyaPurchaseOnSuccess(new OuyaSDK.Product());
		Play("1");
		Assert.True(Find<OuyaReceipts>("Persistent").gameUnlocked);
		Assert.Null(GameObject.Find("Locked Game"));
		Assert.Equal(0, Count("Unlock Prompt(Clone)"));
		// The purchase removes the lock overlay and prompt but leaves the game paused. Action1
		// then resumes it at full speed 1.
		Assert.True(game.paused);
		Play("Action1");
		Assert.Equal(1f, game.gameSpeedScaler);
	}
}
