/*
 * Builds each scene's objects by hand under the names given in Register. Splash makes the
 * transition manager and the receipts object, both marked to persist, and names Cover as the next
 * scene. Cover builds the menu, title, prompts and store badge. Main Game builds the prefabs, the
 * game controller, two turrets, the alien emitters and the mines. Small helpers set tag and
 * position, add text, parent objects and attach animation clips. Other scripts find much of this
 * by name or tag, such as Click=PlayButton in the input script, the Baddie and Turret tags that
 * Summary counts, and the bullets pool, so renaming any of these breaks those lookups.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's three scenes as Unity would load them: the objects, names, tags and prefabs that the
/// scripts look up, set up plainly.
/// </summary>
public static class Scenes {
	/// <summary>
	/// One product id is shared by the Splash receipts check, the Cover buy prompt and the in-game
	/// purchase, so all three ask the store about the same product.
	/// </summary>
	public const string UnlockProductId = "game-unlock";

	public static void Register () {
		// These names are the keys that EngineHost.Start and AdvanceWhenReady.nextScene use, so
		// each must match exactly.
		EngineHost.RegisterScene("Splash", Splash);
		EngineHost.RegisterScene("Cover", Cover);
		EngineHost.RegisterScene("Main Game", MainGame);
	}

	/// <summary>
	/// Sets the tag and a position on the z = 0 plane, then returns the same object, so it can wrap
	/// either new GameObject(...) or a prefab inline.
	/// </summary>
	static GameObject Make (GameObject go, string tag, float x, float y) {
		go.tag = tag;
		go.transform.position = new Vector3(x, y, 0f);
		return go;
	}

	static tk2dTextMesh Text (GameObject go, string text) {
		tk2dTextMesh mesh = go.AddComponent<tk2dTextMesh>();
		mesh.text = text;
		return mesh;
	}

	static void Child (GameObject child, GameObject parent) {
		child.transform.parent = parent.transform;
	}

	/// <summary>
	/// Spreads the events evenly so that the last one falls at the clip's end: with n events, event
	/// i sits at length*(i+1)/n. With no events, the clip carries none.
	/// </summary>
	static AnimationClip Clip (Animation animation, string name, float length, WrapMode wrapMode, params string[] events) {
		AnimationClip clip = new AnimationClip { length = length, wrapMode = wrapMode };
		for (int i = 0; i < events.Length; i++) {
			clip.AddEvent(new AnimationEvent { functionName = events[i], time = length * (i + 1) / events.Length });
		}
		animation.AddClip(clip, name);
		return clip;
	}

	static void Splash () {
		GameObject transitions = new GameObject("TransitionManager");
		transitions.AddComponent<TransitionManager>();
		// PersistGameObjectForever goes on this object and on Persistent, so the transition
		// manager and the receipts outlive the Splash scene.
		transitions.AddComponent<PersistGameObjectForever>();

		GameObject persistent = Make(new GameObject("Persistent"), "Persistent", 0f, 0f);
		OuyaReceipts receipts = persistent.AddComponent<OuyaReceipts>();
		receipts.gameUnlockProductID = UnlockProductId;
		receipts.timeout = 5f;
		persistent.AddComponent<PersistGameObjectForever>();

		// The Splash scene holds only these objects. The name Cover must match a scene registered
		// above.
		new GameObject("Splash").AddComponent<AdvanceWhenReady>().nextScene = "Cover";
	}

	/// <summary>
	/// The selected item sits at y 0 with its name in brackets, for example "[ Play ]", and it is
	/// the only one whose AlphaBreathe loop is started. The other items sit at y -1 as plain text.
	/// </summary>
	static void MenuItem (string name, bool selected) {
		GameObject item = Make(new GameObject(name), "CoverMenu", 0f, selected ? 0f : -1f);
		Text(item, selected ? "[ " + name + " ]" : name);
		Clip(item.AddComponent<Animation>(), "AlphaBreathe", 2f, WrapMode.Loop);
		item.AddComponent<TK2DTextUnityAnimationAdaptor>();
		if (selected) {
			item.animation.Play("AlphaBreathe");
		}
	}

	static void Cover () {
		new GameObject("Input").AddComponent<InitialiseInput>();
		MenuItem("Play", true);
		MenuItem("Quit", false);
		// The PlayButton below reaches this object by the name Menu and calls its PlayGame, so
		// this name must stay as it is.
		new GameObject("Menu").AddComponent<UIEvents>();

		GameObject messages = new GameObject("Messages");
		Text(messages, string.Empty);
		// With length 1 and two events, SwapMessage fires at 0.5 and MessageTransitionComplete at
		// 1.0. Unity calls the methods of those names on this object's scripts.
		Clip(messages.AddComponent<Animation>(), "Rotate", 1f, WrapMode.Once, "SwapMessage", "MessageTransitionComplete");
		RotatingTextMessages rotating = messages.AddComponent<RotatingTextMessages>();
		rotating.displayPeriod = 2f;
		rotating.messages = new string[] { "Defend the edges", "Bombs clear the screen", "Hold fire to raise the multiplier" };

		GameObject title = new GameObject("Title");
		Animation titleAnimation = title.AddComponent<Animation>();
		Clip(titleAnimation, "Intro", 1f, WrapMode.Once);
		Clip(titleAnimation, "Idle", 1f, WrapMode.Loop);
		title.AddComponent<QueueAnimations>();

		GameObject logo = new GameObject("Logo");
		logo.AddComponent<tk2dSprite>();
		logo.AddComponent<TK2DUnityAnimationAdaptor>();

		// The input script's Click=PlayButton finds this object by name and clicks its tk2dUIItem.
		// ConnectButtonToInstance names the Menu object and its PlayGame method as the target of
		// that click.
		GameObject button = new GameObject("PlayButton");
		button.AddComponent<tk2dUIItem>();
		ConnectButtonToInstance connect = button.AddComponent<ConnectButtonToInstance>();
		connect.instanceName = "Menu";
		connect.clickMethodName = "PlayGame";

		GameObject screen = new GameObject("Screen");
		screen.AddComponent<HideMouseCursor>();
		screen.AddComponent<RetinaFix>();

		PlatformSpecificUI platformUI = new GameObject("Platform UI").AddComponent<PlatformSpecificUI>();
		// Each platform list holds one text prefab made by PrefabText, not an object placed in the
		// scene.
		platformUI.ouyaPlatform = new GameObject[] { PrefabText("Controller Prompt", "O: choose") };
		platformUI.desktopPlatform = new GameObject[] { PrefabText("Keyboard Prompt", "Space: choose") };
		platformUI.instantiateAsChildren = true;

		// The two badges differ only in onOuya, one for each platform.
		new GameObject("OUYA Badge").AddComponent<PlatformSpecificFilter>().onOuya = true;
		new GameObject("Desktop Badge").AddComponent<PlatformSpecificFilter>().onOuya = false;

		GameObject backdrop = new GameObject("Backdrop");
		backdrop.AddComponent<MeshRenderer>();
		backdrop.AddComponent<HideMeshOnStart>();

		GameObject buy = new GameObject("Buy Prompt");
		Text(buy, "Press Y to unlock the full game");
		buy.AddComponent<DestroyIfGameUnlocked>();
		// Uses the shared product id, so this prompt and the Splash receipts check refer to the
		// same unlock.
		buy.AddComponent<OuyaPurchase>().productID = UnlockProductId;
	}

	/// <summary>
	/// Gives a prefab from EngineHost.Prefab a text mesh holding the given text and returns it.
	/// </summary>
	static GameObject PrefabText (string name, string text) {
		GameObject prefab = EngineHost.Prefab(name);
		Text(prefab, text);
		return prefab;
	}

	/// <summary>
	/// Both the Mine prefab and the scene's one mine pass through here. They share the tag Mine,
	/// position (2, -2), a fuse of 8, the shrapnel bullet and one explosion clip. Their things
	/// lists are set by the caller once both objects exist.
	/// </summary>
	static GameObject Mine (GameObject mine, BulletController shrapnel, AudioClip explosion) {
		Make(mine, "Mine", 2f, -2f);
		mine.AddComponent<BoxCollider>();
		GridMine gridMine = mine.AddComponent<GridMine>();
		gridMine.bulletType = shrapnel;
		gridMine.fuse = 8f;
		gridMine.explodeSound = explosion;
		mine.AddComponent<InstantiateThingsOnDestroy>();
		return mine;
	}

	/// <summary>
	/// Each bullet prefab gets a 0.3 by 0.3 trigger box, so BulletController.OnTriggerEnter sees
	/// any Baddie it enters. SpawnPool gives copies the prefab's name, Bullet or MineBullet.
	/// </summary>
	static BulletController Bullet (string name) {
		GameObject bullet = EngineHost.Prefab(name);
		BoxCollider box = bullet.AddComponent<BoxCollider>();
		box.size = new Vector3(0.3f, 0.3f, 1f);
		box.isTrigger = true;
		return bullet.AddComponent<BulletController>();
	}

	/// <summary>
	/// The root is tagged Turret, so Summary counts it through TurretState.alive. It fires along
	/// direction and moves on one axis only, horizontal or vertical, never both. A body sprite and
	/// a muzzle mesh with ShowOnFire period 0.1 become its children.
	/// </summary>
	static GameObject Turret (string name, float x, float y, Vector3 direction, bool horizontal, BulletController bullet, GameObject floater, ParticleSystem flourish, GameObject ring) {
		GameObject turret = Make(new GameObject(name), "Turret", x, y);
		turret.AddComponent<BoxCollider>().isTrigger = true;
		TurretState state = turret.AddComponent<TurretState>();
		state.deathFlourish = flourish;
		state.deathRattle = new AudioClip();
		TurretCollisions collisions = turret.AddComponent<TurretCollisions>();
		collisions.floater = floater.GetComponent<FloaterController>();
		collisions.fireRatePenaltyOnDeath = 0.1f;
		BulletEmitter gun = turret.AddComponent<BulletEmitter>();
		gun.bullet = bullet;
		gun.direction = direction;
		KeyboardMovement movement = turret.AddComponent<KeyboardMovement>();
		movement.horizontal = horizontal;
		movement.vertical = !horizontal;
		turret.AddComponent<MovementLimit>();
		turret.AddComponent<IgnoreInputOnFire>().period = 0.5f;

		GameObject body = Make(new GameObject(name + " Body"), "Untagged", x, y);
		body.AddComponent<tk2dSprite>();
		Child(body, turret);
		GameObject muzzle = Make(new GameObject(name + " Muzzle"), "Untagged", x, y);
		muzzle.AddComponent<MeshRenderer>();
		muzzle.AddComponent<ShowOnFire>().period = 0.1f;
		Child(muzzle, turret);

		// The warning area is a 4 by 4 trigger at the turret's starting position. Unlike the body
		// and the muzzle, it is not parented to the turret.
		GameObject warning = Make(new GameObject(name + " Warning"), "Untagged", x, y);
		BoxCollider area = warning.AddComponent<BoxCollider>();
		area.isTrigger = true;
		area.size = new Vector3(4f, 4f, 1f);
		warning.AddComponent<EarlyWarning>().ring = ring;
		return turret;
	}

	static void MainGame () {
		GameObject input = new GameObject("Input");
		input.AddComponent<InitialiseInput>();
		input.AddComponent<InitHOTween>();

		// Both alien prefabs carry the Baddie tag and AlienCollisions. BulletController needs both
		// to pass a hit on, and Summary counts Baddie objects.
		GameObject baddie = Make(EngineHost.Prefab("Baddie"), "Baddie", 0f, 0f);
		baddie.AddComponent<BoxCollider>();
		baddie.AddComponent<AlienState>();
		baddie.AddComponent<AlienCollisions>();
		baddie.AddComponent<LinearMotor>().speed = 1f;
		GameObject tough = Make(EngineHost.Prefab("Tough Baddie"), "Baddie", 0f, 0f);
		tough.AddComponent<BoxCollider>();
		// Copies of this prefab start from startingLife 3 and 250 points, because AlienState.Awake
		// copies startingLife into life. Three bullet hits then pay 250 through AlienCollisions.
		tough.AddComponent<AlienState>().startingLife = 3;
		tough.GetComponent<AlienState>().points = 250;
		tough.AddComponent<AlienCollisions>();
		tough.AddComponent<LinearMotor>();

		BulletController bullet = Bullet("Bullet");
		BulletController shrapnel = Bullet("MineBullet");
		GameObject floater = EngineHost.Prefab("Floater");
		Text(floater, string.Empty);
		floater.AddComponent<FloaterController>().duration = 1f;
		GameObject ring = EngineHost.Prefab("Ring");
		ring.AddComponent<tk2dSprite>();
		GameObject flourish = EngineHost.Prefab("Death Flourish");
		ParticleSystem particles = flourish.AddComponent<ParticleSystem>();
		flourish.AddComponent<DestroyAfterPeriod>().period = 1f;

		GameObject pause = EngineHost.Prefab("Pause Screen");
		Text(pause, "Paused");
		// The gamepad and keypad prompts become children of the pause prefab at y -1, each with
		// its own MeshRenderer. Summary prints a text object only while its renderer is enabled.
		GameObject gamepad = Make(EngineHost.Prefab("Gamepad Prompt"), "Gamepad", 0f, -1f);
		Text(gamepad, "O: resume  A: cover");
		gamepad.AddComponent<MeshRenderer>();
		Child(gamepad, pause);
		GameObject keypad = Make(EngineHost.Prefab("Keypad Prompt"), "Keypad", 0f, -1f);
		Text(keypad, "P: resume  Esc: cover");
		keypad.AddComponent<MeshRenderer>();
		Child(keypad, pause);

		GameObject gameOver = EngineHost.Prefab("Game Over Screen");
		GameObject heading = EngineHost.Prefab("Heading");
		Text(heading, "Game Over");
		Child(heading, gameOver);

		GameObject gameController = Make(new GameObject("GameController"), "GameController", 0f, 0f);
		gameController.AddComponent<AudioSource>();
		GameState gameState = gameController.AddComponent<GameState>();
		// GameState takes the pause and game-over prefabs. Summary reads the score, multiplier,
		// bombs and flags through GameState.Instance.
		gameState.pauseScreenObject = pause;
		gameState.gameOverObject = gameOver;
		UIController ui = gameController.AddComponent<UIController>();
		// The score sits at (-4, 6) and the best score at (4, 6); both start as 0.
		ui.displayScore = Text(Make(new GameObject("Score"), "Untagged", -4f, 6f), "0");
		ui.displayAllTimeScore = Text(Make(new GameObject("Best"), "Untagged", 4f, 6f), "0");
		WaveGenerator waves = gameController.AddComponent<WaveGenerator>();
		waves.waveDataFile = "waves";
		// spawnA is the normal alien prefab and spawnB the tough one.
		waves.spawnA = baddie;
		waves.spawnB = tough;
		waves.speedChangeOnWrap = 1.2f;
		waves.timeGapOnWrap = 1f;
		ScoreMultiplierController multiplier = gameController.AddComponent<ScoreMultiplierController>();
		gameController.AddComponent<SmartBombController>();

		for (int i = 1; i <= 3; i++) {
			new GameObject("Bomb " + i).AddComponent<MeshRenderer>();
		}
		// The whiteout starts white with alpha 0, so it begins invisible.
		new GameObject("Whiteout").AddComponent<GUITexture>().color = new Color(1f, 1f, 1f, 0f);
		new GameObject("HUD Camera").AddComponent<Camera>();
		new GameObject("Multiplier Bar").AddComponent<UpdateMultiplierProgress>().controller = multiplier;
		GameObject multiplierText = new GameObject("Multiplier");
		Text(multiplierText, "x 1");
		Animation throb = multiplierText.AddComponent<Animation>();
		Clip(throb, "ThrobUp", 0.3f, WrapMode.Once);
		Clip(throb, "ThrobDown", 0.3f, WrapMode.Once);
		multiplierText.AddComponent<UpdateMultiplierText>();

		// Top sits at (0, 5), fires down and slides sideways. Left sits at (-5, 0), fires right
		// and slides up and down. Both share the bullet, floater, particle flourish and ring
		// prefabs.
		GameObject top = Turret("Top", 0f, 5f, new Vector3(0f, -1f, 0f), true, bullet, floater, particles, ring);
		GameObject left = Turret("Left", -5f, 0f, new Vector3(1f, 0f, 0f), false, bullet, floater, particles, ring);

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.transform.position = new Vector3(0f, 0f, -10f);
		mainCamera.AddComponent<Camera>();
		// The camera follow and the laser both take their two ends from these same two turrets.
		FollowTurretsIntersection follow = mainCamera.AddComponent<FollowTurretsIntersection>();
		follow.scaler = 10f;
		follow.limit = 2f;
		follow.speed = 1f;
		follow.top = top;
		follow.left = left;

		GameObject laser = new GameObject("Laser");
		laser.AddComponent<LineRenderer>();
		LaserController beam = laser.AddComponent<LaserController>();
		beam.sourceA = top.transform;
		beam.sourceB = left.transform;

		EmitAlienPeriodically emitter = Make(new GameObject("Emitter"), "Emitter", 5f, -5f).AddComponent<EmitAlienPeriodically>();
		emitter.alien = baddie.GetComponent<AlienState>();
		emitter.period = 3f;
		emitter.levelStock = 2;
		// From the emitter at (5, -5), the template (-1, 1) points toward the origin. The emitter
		// sends copies of the normal alien with period 3.
		emitter.directionTemplates = new Vector3[] { new Vector3(-1f, 1f, 0f) };
		emitter.extraLifePerActiveLevel = 0.5f;

		EmitPattern pattern = Make(new GameObject("Pattern"), "Untagged", 5f, 4f).AddComponent<EmitPattern>();
		pattern.alien = baddie.GetComponent<AlienState>();
		pattern.loop = true;
		pattern.emitDelay = 6f;
		// The pattern starts at (5, 4) with the directions left and then down-left.
		pattern.patternA = new List<Vector3> { new Vector3(-1f, 0f, 0f), new Vector3(-1f, -1f, 0f) };

		AudioClip explosion = new AudioClip();
		GameObject minePrefab = Mine(EngineHost.Prefab("Mine"), shrapnel, explosion);
		GameObject mine = Mine(new GameObject("Mine"), shrapnel, explosion);
		minePrefab.GetComponent<InstantiateThingsOnDestroy>().things = new GameObject[] { minePrefab };
		mine.GetComponent<InstantiateThingsOnDestroy>().things = new GameObject[] { minePrefab };

		// The pool is named bullets, the key that BulletController and BulletEmitter use in
		// PoolManager.Pools.
		new GameObject("Pool").AddComponent<SpawnPool>().poolName = "bullets";

		GameObject locked = new GameObject("Locked Game");
		// The overlay starts with its renderer off and a fully transparent colour. The fade
		// settings then take it to alpha 0.8 over 2, after a wait of 60.
		locked.AddComponent<MeshRenderer>().enabled = false;
		locked.renderer.material.color = new Color(0f, 0f, 0f, 0f);
		LockedGameFadeToPause fade = locked.AddComponent<LockedGameFadeToPause>();
		fade.fadeAfterPeriod = 60f;
		fade.fadeEndAlpha = 0.8f;
		fade.fadePeriod = 2f;
		fade.instantiateOnFadeEnd = new GameObject[] { PrefabText("Unlock Prompt", "Y: unlock  A: cover") };
		// Uses the same shared unlock product id as Splash and Cover.
		locked.AddComponent<OuyaPurchaseInGame>().productID = UnlockProductId;
	}
}
