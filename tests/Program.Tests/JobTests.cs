/*
 * Drives the game through its scenes with scripted input and checks one job per fact: splash,
 * cover menu and extras, store, waves, emitters, turrets, bullets, multiplier, HUD, best score,
 * turret deaths, warnings, game over, pause, smart bombs, mines, camera and the locked-game fade.
 * Each fact starts from a base-class helper that loads Splash or reaches the Main Game. It then
 * hands input scripts to Program.Play and reads back scene objects, the captured console log,
 * prefs and Program.Summary. The facts run one at a time because they share static engine state
 * set up by the base constructor.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>One short test for each job of the game, through the start's scenes.</summary>
public class JobTests : GameTest {
	[Fact]
	public void Splash_hands_on_to_the_cover () {
		EngineHost.Start("Splash");
		Play("1");
		Assert.Equal("Cover", Application.loadedLevelName);
		// The log is the console output, which the base constructor redirects. This line shows the
		// scene change went through the TransitionManager rather than a cut.
		Assert.Contains("TransitionManager loading Cover", log.ToString());

		// Without the TransitionManager, a plain cut.
		EngineHost.Start("Splash");
		// AdvanceWhenReady is held off while the TransitionManager is destroyed and one step runs,
		// so the splash moves on only once the manager is gone and the fallback cut is the path
		// taken.
		AdvanceWhenReady advance = Find<AdvanceWhenReady>("Splash");
		advance.enabled = false;
		UnityEngine.Object.Destroy(TransitionManager.Instance.gameObject);
		Play("1");
		advance.enabled = true;
		Play("1");
		Assert.Equal("Cover", Application.loadedLevelName);
		Assert.Contains("Fast cut", log.ToString());
	}

	[Fact]
	public void Objects_kept_across_scene_loads () {
		EngineHost.Start("Splash");
		// References taken in the splash are compared against later lookups, so these must be the
		// very same objects after two scene loads.
		GameObject receipts = GameObject.Find("Persistent");
		TransitionManager transitions = TransitionManager.Instance;
		Play("1", "Action1", "1");
		Assert.Equal("Main Game", Application.loadedLevelName);
		Assert.Same(receipts, GameObject.FindGameObjectWithTag("Persistent"));
		// Both halves matter: a destroyed Unity object compares equal to null, so Same-style
		// equality alone would not prove the manager is still alive.
		Assert.True(transitions == TransitionManager.Instance && transitions != null);
		Assert.Null(GameObject.Find("Splash"));
	}

	[Fact]
	public void Cover_menu_moves_between_Play_and_Quit_and_plays_once () {
		EngineHost.Start("Splash");
		// DownArrow moves the highlight to Quit. The selected item is bracketed and breathes,
		// while the other is plain, still and at full alpha.
		Play("1", "DownArrow", "1");
		Assert.Equal("[ Quit ]", Find<tk2dTextMesh>("Quit").text);
		Assert.Equal("Play", Find<tk2dTextMesh>("Play").text);
		Assert.True(Find<Animation>("Quit").IsPlaying("AlphaBreathe"));
		Assert.False(Find<Animation>("Play").isPlaying);
		Assert.Equal(1f, Find<TK2DTextUnityAnimationAdaptor>("Play").color.a);
		Play("DPadUp");
		Assert.Equal("[ Play ]", Find<tk2dTextMesh>("Play").text);
		// After a stick push each way the selection must end back on Play.
		Play("LeftStickY=-1", "LeftStickY=0.9");
		Assert.Equal("[ Play ]", Find<tk2dTextMesh>("Play").text);
		Assert.Equal("Quit", Find<tk2dTextMesh>("Quit").text);
		// A key that goes down in a frame with no physics step still moves the menu.
		Input.held.Add("DownArrow");
		// Frame(0) runs a frame with no physics step, the case the comment above names.
		EngineHost.Frame(0);
		Play("1");
		Assert.Equal("[ Quit ]", Find<tk2dTextMesh>("Quit").text);
		// Action1 held over several steps must still start exactly one load, which the single log
		// match checks.
		Play("UpArrow", "1", "3 Action1");
		Assert.Equal("Main Game", Application.loadedLevelName);
		Assert.Single(Regex.Matches(log.ToString(), "loading Main Game"));
	}

	[Fact]
	public void Cover_menu_quits_on_Quit_or_Escape () {
		EngineHost.Start("Splash");
		Play("1", "DownArrow", "1", "Action1");
		// Summary begins with the quit flag and the scene name, so this reads that Quit was taken
		// while the Cover is still the loaded scene.
		Assert.StartsWith("quit: True" + Environment.NewLine + "scene: Cover", Program.Summary());
		EngineHost.Start("Splash");
		Play("1", "Escape", "1");
		Assert.True(EngineHost.quit);
	}

	[Fact]
	public void Cover_extras_run () {
		// The cursor is made visible first, so the false read later shows the cover hid it.
		Screen.showCursor = true;
		EngineHost.Start("Splash");
		Play("2");
		tk2dTextMesh messages = Find<tk2dTextMesh>("Messages");
		Assert.Equal("Defend the edges", messages.text);
		Assert.True(Find<Animation>("Title").IsPlaying("Intro"));
		// After 150 more steps the message has moved on and the title has left its Intro clip for
		// Idle.
		Play("150");
		Assert.Equal("Bombs clear the screen", messages.text);
		Assert.True(Find<Animation>("Title").IsPlaying("Idle"));
		Assert.False(Screen.showCursor);
		// The expected set is the OUYA badge and a controller prompt parented under Platform UI,
		// with no desktop badge and no keyboard prompt.
		Assert.Null(GameObject.Find("Desktop Badge"));
		Assert.NotNull(GameObject.Find("OUYA Badge"));
		Assert.Equal("Platform UI", GameObject.Find("Controller Prompt(Clone)").transform.parent.name);
		Assert.Null(GameObject.Find("Keyboard Prompt(Clone)"));
		Assert.False(Find<Renderer>("Backdrop").enabled);
		// A scale set on the adaptor must reach the tk2dSprite within one step.
		Find<TK2DUnityAnimationAdaptor>("Logo").scale = new Vector3(2f, 2f, 1f);
		Play("1");
		Assert.Equal(2f, Find<tk2dSprite>("Logo").scale.x);
		// A click on the Play button starts the game as well as the menu does.
		Play("Click=PlayButton", "1");
		Assert.Equal("Main Game", Application.loadedLevelName);
	}

	[Fact]
	public void Store_answers_unpaid_and_only_a_test_unlocks () {
		EngineHost.Start("Splash");
		Play("2");
		OuyaReceipts receipts = Find<OuyaReceipts>("Persistent");
		Assert.True(receipts.complete);
		Assert.False(receipts.gameUnlocked);
		// Both Action4 purchase attempts end in a cancel, counted in the log, and the game stays
		// locked.
		Play("Action4", "1", "Action4", "1");
		Assert.Equal(2, Regex.Matches(log.ToString(), "OuyaPurchaseOnCancel").Count);
		Assert.False(receipts.gameUnlocked);
		Assert.NotNull(GameObject.Find("Buy Prompt"));

		// Calling the success callback directly is the only route to an unlock here. One step
		// later the buy prompt must be gone.
		Find<OuyaPurchase>("Buy Prompt").OuyaPurchaseOnSuccess(new OuyaSDK.Product());
		Play("1");
		Assert.True(receipts.gameUnlocked);
		Assert.Null(GameObject.Find("Buy Prompt"));
	}

	[Fact]
	public void Waves_spawn_from_the_wave_file_and_flip_on_wrap () {
		Game();
		// Emitters and mine are stopped so every alien counted comes from the wave file.
		StopEmittersAndMine();
		Play("50");
		// After 50 steps exactly one alien exists: the first wave entry, at (-4, -3), heading
		// right at speed 1.
		LinearMotor first = Assert.Single(Motors());
		Assert.Equal(-4f, first.transform.position.x, 1);
		Assert.Equal(-3f, first.transform.position.y, 1);
		Assert.Equal(new Vector3(1f, 0f, 0f), first.direction);
		Assert.Equal(1f, first.speed);
		Assert.Single(Find<AudioSource>("GameController").played, c => c.name == "spawn");

		// The script ends at 4.5 s; after the 1 s gap it starts again mirrored and faster.
		Play("280");
		// Index 6 is the seventh alien made, the first of the second pass, matching the seven
		// spawn sounds. Both coordinates and the direction flip sign, so (-4, -3) heading right
		// becomes about (4, 3) heading left, and speed 1 becomes 1.2. The x is checked as a range
		// because the alien has already moved a little.
		LinearMotor again = Motors()[6];
		Assert.InRange(again.transform.position.x, 3.8f, 4f);
		Assert.Equal(3f, again.transform.position.y, 1);
		Assert.Equal(new Vector3(-1f, 0f, 0f), again.direction);
		Assert.Equal(1.2f, again.speed, 3);
		Assert.Equal(7, Find<AudioSource>("GameController").played.FindAll(c => c.name == "spawn").Count);
	}

	[Fact]
	public void Aliens_move_along_their_direction_easing_to_final_speed () {
		// QuietGame keeps waves, emitters and mine out, so only the hand-made alien moves.
		GameState game = QuietGame();
		LinearMotor motor = Alien(0f, 0f).GetComponent<LinearMotor>();
		motor.direction = new Vector3(1f, 0f, 0f);
		motor.speed = 2f;
		motor.finalSpeed = 0.5f;
		motor.scaleSpeedOverPeriod = 2f;
		Play("50");
		// 1.25 lies halfway between 2 and 0.5, so after 50 steps the easing is expected to be
		// halfway through its 2 s period.
		Assert.Equal(1.25f, motor.speed, 2);
		Assert.InRange(motor.transform.position.x, 1.5f, 1.9f);
		Play("100");
		Assert.Equal(0.5f, motor.speed, 3);
		// While paused the position must not change at all, hence the exact equality.
		game.paused = true;
		float x = motor.transform.position.x;
		Play("10");
		Assert.Equal(x, motor.transform.position.x);
	}

	[Fact]
	public void Emitters_emit_on_their_levels_with_stock_and_patterns_burst () {
		Game();
		Find<WaveGenerator>("GameController").enabled = false;
		GameObject.Find("Mine").SetActive(false);
		EmitAlienPeriodically emitter = Find<EmitAlienPeriodically>("Emitter");
		// By the rule worked in the rule tests, floor(4 × 1 − 1) = 3 extra life on top of a base
		// of 1 gives the asserted life 4 at one active level.
		emitter.extraLifePerActiveLevel = 4f;
		Play("460");
		// Emitter aliens are told apart by their up-left direction (-1, 1, 0). All other aliens
		// come from the Pattern.
		LinearMotor[] emitted = Array.FindAll(Motors(), m => m.direction == new Vector3(-1f, 1f, 0f));
		Assert.Equal(2, emitted.Length);
		// The two emitted aliens use up the stock.
		Assert.Equal(0, emitter.stockCount);
		Assert.Equal(4, emitted[0].GetComponent<AlienState>().life);
		Assert.Equal(2, Motors().Length - emitted.Length);
		Play("150");
		Assert.Equal(4, Motors().Length - emitted.Length);

		// With loop off, the pattern makes one more burst of two and then its object is gone.
		Find<EmitPattern>("Pattern").loop = false;
		Play("300");
		Assert.Null(GameObject.Find("Pattern"));
		Assert.Equal(6, Motors().Length - emitted.Length);
	}

	[Fact]
	public void Level_change_reaches_GameState_and_the_emitters () {
		GameState game = Game();
		GameObject.Find("Mine").SetActive(false);
		EmitAlienPeriodically emitter = Find<EmitAlienPeriodically>("Emitter");
		// At the start one level is active and the stored best is "0".
		Assert.Equal(1, emitter.levelsActive);
		Assert.Equal("0", PlayerPrefs.GetString("all time best score"));
		// 500 points bring level 2 within 230 steps. The emitter sees it as levelsActive 2, and
		// the new best is already written to prefs.
		game.AddToScore(500);
		Play("230");
		Assert.Equal(2, emitter.levelsActive);
		Assert.Equal("500", PlayerPrefs.GetString("all time best score"));
	}

	[Fact]
	public void Turrets_move_by_the_stick_within_limits_and_freeze_on_fire () {
		QuietGame();
		Transform top = GameObject.Find("Top").transform;
		Transform left = GameObject.Find("Left").transform;
		// Three steps of full right stick move the top turret 0.12 in x, 0.04 a step. The left
		// turret, which moves along y, stays put.
		Play("3 LeftStickX=1");
		Assert.Equal(0.12f, top.position.x, 3);
		Assert.Equal(0f, left.position.y);
		Play("100 LeftStickX=1");
		// Held long enough, the turret stops at 5.5, its limit.
		Assert.Equal(5.5f, top.position.x, 3);
		Play("3 LeftStickX=-1");
		// After a reversal, x is taken as a baseline, and five steps with no input must leave it
		// unchanged.
		float x = top.position.x;
		Play("5");
		Assert.Equal(x, top.position.x);
		// Firing freezes movement: 20 steps of left stick after Action1 leave x as it was, while
		// 10 more then move it.
		Play("Action1", "20 LeftStickX=-1");
		Assert.Equal(x, top.position.x);
		Play("10 LeftStickX=-1");
		Assert.True(top.position.x < x);
		Play("70 LeftStickY=1");
		// The left turret has the same 5.5 limit on y.
		Assert.Equal(5.5f, left.position.y, 3);
	}

	[Fact]
	public void Firing_sends_pooled_bullets_that_kill_aliens_for_points () {
		GameState game = QuietGame();
		game.scoreMultiplier = 3;
		GameObject alien = Alien(0f, 0f);
		Play("Action1");
		Assert.True(Find<Renderer>("Top Muzzle").enabled);
		// One press of Action1 brings two Bullet objects into play.
		Assert.Equal(2, Count("Bullet"));
		Play("40 Action1");
		Assert.True(alien == null);
		// Firing took the multiplier down from 3 to 2 before the hit.
		Assert.Equal(2, game.scoreMultiplier);
		// 200 is 100 points times the multiplier of 2, in line with the 100 that one alien scores
		// in the smart bomb test.
		Assert.Equal(200, game.score);
		Play("150 Action1");
		// Bullets are pooled: long fire leaves between 2 and 30 Bullet objects, active or not,
		// rather than one per shot.
		Assert.InRange(Array.FindAll(EngineHost.SceneObjects(), g => g.name == "Bullet").Length, 2, 30);
		Play("10");
		// The muzzle flash is off again ten steps after firing stops.
		Assert.False(Find<Renderer>("Top Muzzle").enabled);
	}

	[Fact]
	public void Multiplier_rises_while_not_firing_and_falls_while_firing () {
		GameState game = QuietGame();
		// 255 steps without firing raise the multiplier from its starting 1 to 2, and the text
		// throbs up.
		Play("255");
		Assert.Equal(2, game.scoreMultiplier);
		Assert.Equal("x 2", Find<tk2dTextMesh>("Multiplier").text);
		Assert.True(Find<Animation>("Multiplier").IsPlaying("ThrobUp"));
		Play("20 Action1");
		Assert.Equal(1, game.scoreMultiplier);
		Assert.True(Find<Animation>("Multiplier").IsPlaying("ThrobDown"));
		Play("50 Action1");
		Assert.Equal(0.9f, GameObject.Find("Multiplier Bar").transform.localScale.x, 1);
	}

	[Fact]
	public void HUD_shows_score_and_best_with_thousands_separators () {
		GameState game = QuietGame();
		// Best follows the score as soon as it is passed. The commas come from the invariant
		// culture the base constructor sets.
		game.AddToScore(1234567);
		Play("1");
		Assert.Equal("1,234,567", Find<tk2dTextMesh>("Score").text);
		Assert.Equal("1,234,567", Find<tk2dTextMesh>("Best").text);
	}

	[Fact]
	public void Best_score_is_kept_across_runs () {
		// The pref is set before the game is built so that the game reads it at start.
		PlayerPrefs.SetString("all time best score", "5000");
		GameState game = QuietGame();
		Assert.Equal(5000, game.allTimeBestScore);
		game.AddToScore(6000);
		// Killing both turrets ends the game, and 6000 must be in prefs by then. A fresh Game()
		// then reads it back.
		Find<TurretState>("Top").Die();
		Find<TurretState>("Left").Die();
		Assert.Equal("6000", PlayerPrefs.GetString("all time best score"));
		Assert.Equal(6000, Game().allTimeBestScore);
	}

	[Fact]
	public void Turret_touched_by_an_alien_loses_a_life_and_dies () {
		GameState game = QuietGame();
		TurretState top = Find<TurretState>("Top");
		// The alien is placed where it touches the top turret in the first step.
		GameObject alien = Alien(0f, 5f);
		Play("1");
		Assert.True(alien == null);
		// One lost life kills the turret but not the game while Left still lives.
		Assert.False(top.alive);
		Assert.False(game.gameOver);
		// The dead turret drops to half scale and alpha and its gun's safety goes on. The
		// surviving Left turret's fireRate reads 4.5.
		Assert.Equal(0.5f, top.transform.localScale.x);
		Assert.Equal(0.5f, Find<tk2dSprite>("Top Body").color.a);
		Assert.True(top.GetComponent<BulletEmitter>().safetyOn);
		Assert.Equal(4.5f, Find<BulletEmitter>("Left").fireRate, 3);
		Assert.Null(GameObject.Find("Top Warning"));
		Assert.Contains(top.deathRattle, Find<AudioSource>("GameController").played);
		Assert.Equal(1, Count("Death Flourish(Clone)"));
		// The floater is grabbed now so its fade and growth can be followed. The later == null
		// check relies on destroyed Unity objects comparing equal to null.
		tk2dTextMesh floater = Find<tk2dTextMesh>("Floater(Clone)");
		Play("25");
		Assert.InRange(floater.color.a, 0.1f, 0.9f);
		Assert.True(floater.scale.x > 1.5f);
		Play("30");
		Assert.True(floater == null);
		Assert.Equal(0, Count("Death Flourish(Clone)"));
	}

	[Fact]
	public void Early_warning_ring_for_aliens_and_mine_bullets () {
		QuietGame();
		// An alien at (2.2, 3) raises a warning ring that fades and grows past scale 2, and is
		// gone after 30 steps.
		Alien(2.2f, 3f);
		Play("1");
		tk2dSprite ring = Find<tk2dSprite>("Ring(Clone)");
		Play("10");
		Assert.InRange(ring.color.a, 0.1f, 0.9f);
		Assert.True(ring.scale.x > 2f);
		Play("20");
		Assert.True(ring == null);

		// Scene is used because the mine is inactive after QuietGame, and GameObject.Find only
		// sees active objects.
		BulletController shrapnel = Scene("Mine").GetComponent<GridMine>().bulletType;
		PoolManager.Pools["bullets"].Spawn(shrapnel.transform, new Vector3(-4f, 1f, 0f), Quaternion.identity);
		Play("1");
		// A mine bullet spawned at (-4, 1) must put its ring at (-5, 0), not on the bullet itself.
		Assert.Equal(new Vector3(-5f, 0f, 0f), GameObject.Find("Ring(Clone)").transform.position);
	}

	[Fact]
	public void Game_over_when_no_turret_lives_and_back_to_the_cover () {
		GameState game = QuietGame();
		game.AddToScore(700);
		// The game ends only when the second turret dies. At that point the 700 score is written
		// as the best.
		Find<TurretState>("Top").Die();
		Assert.False(game.gameOver);
		Find<TurretState>("Left").Die();
		Assert.True(game.gameOver);
		Assert.Equal("700", PlayerPrefs.GetString("all time best score"));
		// The heading is any one of five texts.
		Assert.Contains(Find<tk2dTextMesh>("Heading").text, new[] { "Game Over", "Brave Effort", "Good Show", "Nice Try", "Sadface" });
		Play("30");
		Assert.Equal(0, Count("Top"));
		// The audio volume is expected somewhere between 0.2 and 0.9 after the game ends.
		Assert.InRange(Find<AudioSource>("GameController").volume, 0.2f, 0.9f);
		// Action1 from the game-over screen reloads the Main Game. Twenty steps later, Action1
		// leads to the Cover.
		Play("Action1", "1");
		Assert.Equal("Main Game", Application.loadedLevelName);
		Play("20", "Action1", "1");
		Assert.Equal("Cover", Application.loadedLevelName);
	}

	[Fact]
	public void Pause_shows_the_device_prompts_resumes_and_returns_to_the_cover () {
		GameState game = QuietGame();
		// With no joysticks listed, pausing with P shows only the keypad prompt.
		Input.joysticks = new string[0];
		Play("P", "1");
		Assert.True(game.paused);
		// Paused means a game speed scaler of 0.
		Assert.Equal(0f, game.gameSpeedScaler);
		Assert.DoesNotContain("text Gamepad Prompt", Program.Summary());
		Assert.Contains("text Keypad Prompt: P: resume", Program.Summary());
		Play("Action1", "1");
		Assert.False(game.paused);
		Assert.Equal(0, Count("Pause Screen(Clone)"));
		// Pausing with Start shows the gamepad prompt instead, even with the joystick list still
		// empty.
		Play("Start", "30");
		Assert.True(game.paused);
		Assert.Contains("text Gamepad Prompt: O: resume", Program.Summary());
		Assert.DoesNotContain("text Keypad Prompt", Program.Summary());
		Assert.InRange(Find<AudioSource>("GameController").volume, 0.2f, 0.9f);
		Play("Action2", "1");
		Assert.Equal("Cover", Application.loadedLevelName);

		// P counts once whether its frame has no physics step or two.
		game = QuietGame();
		Input.held.Add("P");
		EngineHost.Frame(0);
		Play("1");
		Assert.True(game.paused);
		Input.held.Add("P");
		// Frame(2) has two physics steps. P held across it must toggle only once, so the game goes
		// from paused to running and does not flip back.
		EngineHost.Frame(2);
		Play("1");
		Assert.False(game.paused);

		foreach (string leave in new[] { "Escape", "Select" }) {
			game = QuietGame();
			// PressMenuButton pauses at once, with no Play step. Escape or Select then leaves for
			// the Cover.
			OuyaSDK.PressMenuButton();
			Assert.True(game.paused);
			Play(leave, "1");
			Assert.Equal("Cover", Application.loadedLevelName);
		}
	}

	[Fact]
	public void Smart_bombs_clear_aliens_and_mines_and_come_back () {
		GameState game = QuietGame();
		Assert.Equal(3, game.numberOfSmartbombs);
		GameObject alien = Alien(3f, -3f);
		GameObject mine = Scene("Mine");
		mine.SetActive(true);
		// LeftControl sets off a bomb, which takes both alien and mine in the same step. The mine
		// throws its eight MineBullets, and the alien scores 100.
		Play("LeftControl");
		Assert.Equal(2, game.numberOfSmartbombs);
		Assert.True(alien == null && mine == null);
		Assert.Equal(100, game.score);
		Assert.Equal(8, Count("MineBullet"));
		// The spent bomb's icon drops to half alpha, and the whiteout shows at 0.7.
		Assert.Equal(0.5f, Find<Renderer>("Bomb 3").material.color.a);
		Assert.Equal(0.7f, Find<GUITexture>("Whiteout").color.a, 3);

		// 10000 points bring the third bomb back to full alpha within one step. The camera is read
		// off its rest position (0, 0, -10).
		game.AddToScore(10000);
		Play("1");
		Assert.NotEqual(new Vector3(0f, 0f, -10f), GameObject.Find("Main Camera").transform.position);
		Assert.Equal(3, game.numberOfSmartbombs);
		Assert.Equal(1f, Find<Renderer>("Bomb 3").material.color.a);
	}

	[Fact]
	public void Mines_go_off_after_their_fuse_and_are_put_down_again () {
		GameState game = QuietGame();
		GameObject mine = Scene("Mine");
		mine.SetActive(true);
		AudioClip boom = mine.GetComponent<GridMine>().explodeSound;
		// No mine bullets after 390 steps and eight within 15 more, so the fuse ends in between. A
		// new mine is then put down at (2, -2).
		Play("390");
		Assert.Equal(0, Count("MineBullet"));
		Play("15");
		Assert.Equal(8, Count("MineBullet"));
		Assert.True(mine == null);
		Assert.Equal(new Vector3(2f, -2f, 0f), GameObject.Find("Mine(Clone)").transform.position);
		Assert.Single(Find<AudioSource>("GameController").played, c => c == boom);

		// An alien sets the new mine off; once the game is over none is put down.
		Find<TurretState>("Top").Die();
		Find<TurretState>("Left").Die();
		// The alien sits on the new mine's spot, so the mine goes off again, giving a second boom.
		// With the game over, no further mine appears.
		Alien(2f, -2f);
		Play("1");
		Assert.Equal(2, Find<AudioSource>("GameController").played.FindAll(c => c == boom).Count);
		Assert.Equal(0, Count("Mine(Clone)"));
	}

	[Fact]
	public void Camera_leans_toward_the_turrets_crossing_and_the_laser_joins_them () {
		QuietGame();
		GameObject.Find("Top").transform.position = new Vector3(3f, 5f, 0f);
		GameObject.Find("Left").transform.position = new Vector3(-5f, 4f, 0f);
		Play("150");
		Transform cam = GameObject.Find("Main Camera").transform;
		// The turrets' lines cross at (3, 4), the top turret's x and the left turret's y. The
		// expected forward, (12, 16, 10), is 4 × (3, 4) with z 10.
		Assert.Equal(new Vector3(12f, 16f, 10f).normalized, cam.forward);
		Vector3[] beam = Find<LineRenderer>("Laser").positions;
		// The laser joins the two turrets at z -0.1.
		Assert.Equal(new Vector3(3f, 5f, -0.1f), beam[0]);
		Assert.Equal(new Vector3(-5f, 4f, -0.1f), beam[1]);

		UnityEngine.Object.Destroy(GameObject.Find("Top"));
		Play("150");
		// With Top destroyed, the camera looks straight ahead again after 150 steps.
		Assert.Equal(new Vector3(0f, 0f, 1f), cam.forward);
	}

	[Fact]
	public void Locked_game_fades_to_a_stop_then_offers_to_buy_or_leave () {
		GameState game = QuietGame();
		// A 1 s fade period keeps the test short. After 100 steps the speed is down to 0.49.
		Find<LockedGameFadeToPause>("Locked Game").fadeAfterPeriod = 1f;
		Play("100");
		Assert.Equal(0.49f, game.gameSpeedScaler, 2);
		// Action4 during the fade starts no purchase. By the end of the fade the game is stopped,
		// the overlay is at 0.8 and one unlock prompt shows.
		Play("Action4", "60");
		Assert.DoesNotContain("PurchaseGame", log.ToString());
		Assert.Equal(0f, game.gameSpeedScaler);
		Assert.Equal(0.8f, Find<Renderer>("Locked Game").material.color.a, 3);
		Assert.Equal(1, Count("Unlock Prompt(Clone)"));
		// Action4 on the prompt asks to buy, and the purchase ends in a cancel. Action2 then
		// leaves for the Cover.
		Play("Action4");
		Assert.Contains("OuyaPurchaseOnCancel", log.ToString());
		Play("Action2", "1");
		Assert.Equal("Cover", Application.loadedLevelName);
	}
}
