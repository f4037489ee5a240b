/*
 * Loads a text wave script from Resources, turns it into spawn events sorted by time, and replays
 * them as game time advances. Start reads the file through ParseWaveData, which splits each line
 * into a time delta and a sequence; ParseWaveSequence and CreateSpawnEvent build each event from
 * the one before it, so fields a line leaves out carry over. Update moves events that are due from
 * the active queue to the next queue and instantiates them. When the active queue empties, the two
 * queues swap, wave time resets, speed scaling and coordinate flipping change, and the game state
 * moves to its next level, so the same events replay on each pass.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public class WaveGenerator : MonoBehaviour {
	// Editor properties

	public string waveDataFile; 
	
	/// <summary>
	/// Prefabs picked by spawn codes a to h in ParseSpawnCode; an unknown or empty code falls back
	/// to spawnA.
	/// </summary>
	public GameObject spawnA;
	public GameObject spawnB;
	public GameObject spawnC;
	public GameObject spawnD;
	public GameObject spawnE;
	public GameObject spawnF;
	public GameObject spawnG;
	public GameObject spawnH;
	
	/// <summary>
	/// When true, each wrap toggles _flipCoordinates, so Spawn mirrors every second pass through
	/// the origin.
	/// </summary>
	public bool flipOnWrap;
	/// <summary>
	/// Multiplies _speedScaler at each wrap before clamping to the minimum and maximum, e.g. 1.5
	/// with limits 1 and 3 gives 1.5, 2.25, then 3 instead of 3.375.
	/// </summary>
	public float speedChangeOnWrap;
	public float speedChangeMinimum;
	public float speedChangeMaximum;
	
	/// <summary>
	/// After a wrap, wave time restarts at minus this value, so an event at time 0 waits this many
	/// seconds.
	/// </summary>
	public float timeGapOnWrap;

	// Internal

	private struct SpawnEvent
	{
		public GameObject prefab;
		public Vector3 position;
		public Vector3 direction;
		public SpawnLinearMotor speed;

		public float appearanceTime;
	}

	/// <summary>
	/// Values copied to LinearMotor in Spawn; only speed is multiplied by _speedScaler.
	/// </summary>
	private struct SpawnLinearMotor
	{
		public float speed;
		public float finalSpeed;
		public float scaleSpeedOverPeriod;
	}

	/// <summary>
	/// Used with a count of 2, so only the first colon splits time from sequence.
	/// </summary>
	private readonly char[] WaveDataDelimiterForTimeAndSequence = { ':' };
	/// <summary>
	/// Collects events as they spawn, in the same sorted order, ready to become the active queue at
	/// the next wrap.
	/// </summary>
	private Queue<SpawnEvent> _nextSpawnQueue;
	private Queue<SpawnEvent> _activeSpawnQueue;

	private float _waveTime;

	/// <summary>
	/// Current line and item within it; read only to place parse error messages.
	/// </summary>
	private int _waveDataFileLine;
	private int _waveDataFileLineItem;

	private float _speedScaler;
	private bool _flipCoordinates;

	private GameState _gameState;
	private AudioClip _spawnAudio;

	/// <summary>
	/// Needs a scene object named GameController with a GameState; the queues must exist before
	/// ParseWaveData, which fills _activeSpawnQueue.
	/// </summary>
	void Start()
	{
		GameObject gameController = GameObject.Find ("GameController");
		_gameState = gameController.GetComponent<GameState>();

		_activeSpawnQueue = new Queue<SpawnEvent>();
		_nextSpawnQueue = new Queue<SpawnEvent>();

		_waveTime = 0.0f;
		_speedScaler = 1.0f;
		_flipCoordinates = false;

		TextAsset waveFile = Resources.Load(waveDataFile) as TextAsset;
		ParseWaveData(waveFile.text);

		_spawnAudio = Resources.Load ("spawn") as AudioClip;
	}

	/// <summary>
	/// Unity calls this when the component is added or reset in the editor, giving the inspector
	/// its defaults.
	/// </summary>
	void Reset()
	{
		waveDataFile = string.Empty;
		
		spawnA = null;
		spawnB = null;
		spawnC = null;
		spawnD = null;
		spawnE = null;
		spawnF = null;
		spawnG = null;
		spawnH = null;

		flipOnWrap = true;
		speedChangeMinimum = 1.0f;
		speedChangeMaximum = 3.0f;
		speedChangeOnWrap = 1.0f;
		timeGapOnWrap = 0.0f;
	}

	/// <summary>
	/// Comparison for List.Sort, which is not stable, so events with equal times may come out in
	/// either order.
	/// </summary>
	static int CompareSpawnEventsByAppearanceTime(SpawnEvent x, SpawnEvent y)
	{
		if (x.appearanceTime < y.appearanceTime)
			return -1;
		if (x.appearanceTime > y.appearanceTime)
			return 1;
		else 
			return 0;
	}

	/// <summary>
	/// Each line has the form "delta: sequence"; deltas add up, so lines "2: ..." then "3: ..." get
	/// base times 2 and 5. Blank lines and lines starting with # are skipped.
	/// </summary>
	private void ParseWaveData(string waveData)
	{
		using (StringReader waveDataReader = new StringReader(waveData)) {
			
			_waveDataFileLine = 0;

			string line;
			float time = 0.0f;
			List<SpawnEvent> spawnEvents = new List<SpawnEvent>();

			while((line = waveDataReader.ReadLine()) != null) {

				_waveDataFileLine++;
				line = line.Trim();
				
				if (line.Length > 0 &&
				    line[0] != '#') {

					string[] parts = line.Split(WaveDataDelimiterForTimeAndSequence, 2);

					if (parts.Length == 2) {
						float timeInWave = ParseFloat(parts[0], "Wave Time");
						string waveSequence = parts[1];
						
						ParseWaveSequence(spawnEvents, time + timeInWave, waveSequence);

						time += timeInWave;
					} else {
						Debug.LogError("Could not parse wave data at line " + _waveDataFileLine + ". Could not find time and data.");
					}
				}
			}

			// Sorting is needed because t offsets inside a sequence can push events past those of
			// later lines, and Update stops at the first event that is not yet due.
			spawnEvents.Sort(CompareSpawnEventsByAppearanceTime);

			_activeSpawnQueue.Clear();
			foreach(SpawnEvent spawnEvent in spawnEvents)
				_activeSpawnQueue.Enqueue(spawnEvent);

			if (spawnEvents.Count == 0)
				Debug.LogError("Found no spawn events in wave file.");
			else {
				SpawnEvent lastSpawnEvent = spawnEvents[spawnEvents.Count-1];
				Debug.Log("Waves file loaded. Last spawn event after " + lastSpawnEvent.appearanceTime + " seconds (which is " + lastSpawnEvent.appearanceTime / 60.0f + " minutes)");
			}

		}
	}

	/// <summary>
	/// Items are separated by semicolons, and each item is space-separated tokens made of a code
	/// letter and a value. Each item adds one event built from the previous one. The first starts
	/// from a new zeroed event, so its position, direction and speeds build on zero.
	/// </summary>
	private void ParseWaveSequence(List<SpawnEvent> events, float baseTime, string waveSequence) {

		string[] waveItems = waveSequence.Split(new char[] { ';' } );

		string xString = string.Empty;
		string yString = string.Empty;
		string directions = string.Empty;
		string timeOffset = string.Empty;
		string velocity = string.Empty;
		string location = string.Empty;

		SpawnEvent lastSpawnEvent = new SpawnEvent();
		lastSpawnEvent.appearanceTime = baseTime;

		_waveDataFileLineItem = 0;
		foreach(string waveItem in waveItems) {
			
			_waveDataFileLineItem++;

			string[] parts = waveItem.Split (new char[] { ' ' } );
			foreach(string rawPart in parts) {

				string part = rawPart.Trim ();

				// Tokens shorter than two characters, including empty ones from repeated spaces,
				// carry no value and are skipped.
				if (part.Length < 2) {
					Debug.LogWarning("Skipping incomplete sequence detail: '" + part + "'");
				} else {
					// The code letter is matched case-insensitively; the value keeps its case.
					char type = part.ToLower()[0];
					string value = part.Substring(1);

					switch (type)
					{
					case 's':
						location = value;
						break;
					case 'x':
						xString = value;
						break;
					case 'y': 
						yString = value;
						break;
					case 't':
						timeOffset = value;
						break;
					case 'd':
						directions = value;
						break;
					case 'v':
						velocity = value;
						break;
					default:
						Debug.LogError("Unrecognised sequence detail code. String: '" + part + "'");
						break;
					}
				} 
			}

			// CreateSpawnEvent returns a struct whose appearanceTime is zero, so the time is
			// worked out first from the previous event plus the t offset and set afterwards.
			float updatedTimeOffset = lastSpawnEvent.appearanceTime;
			updatedTimeOffset += ParseFloat(timeOffset, "timeOffset");

			lastSpawnEvent = CreateSpawnEvent(lastSpawnEvent, location, xString, yString, directions, timeOffset, velocity);
			lastSpawnEvent.appearanceTime = updatedTimeOffset;

			Log("Adding spawn event at " + lastSpawnEvent.appearanceTime + "-----------------");
			events.Add(lastSpawnEvent);

			// Only after the first item are these strings cleared, so the second item adds no
			// offsets unless it gives its own; location is kept for every item of the line.
			if (_waveDataFileLineItem == 1) {
				// carry forward previous location
				xString = string.Empty;
				yString = string.Empty;
				directions = string.Empty;
				timeOffset = string.Empty;
				velocity = string.Empty;
			}
		}
	}

	/// <summary>
	/// A null or empty value gives 0, so a missing field adds nothing. Parsing uses the invariant
	/// culture, so "1.5" reads the same in any locale. A format error is logged and 0 returned.
	/// </summary>
	private float ParseFloat(string value, string label) {
		float result = 0.0f;
		if (value != null && value.Length > 0) {
			try {
				result = float.Parse(value, CultureInfo.InvariantCulture);
			} catch (FormatException e) {
				Debug.LogError(waveDataFile + ":" + _waveDataFileLine + " item " + _waveDataFileLineItem + " - Could not parse value (" + value + ") for " + label + ": " + e);
			}
		}
		return result;
	}

	private SpawnEvent CreateSpawnEvent(SpawnEvent lastSpawnEvent, string spawnCode, string x, string y, string directions, string timeOffset, string velocity)
	{
		Log("EnqueueSpawn spawnCode:" + spawnCode + ", x:" + x + ", y:" + y + ", directions:" + directions + ", timeOffset:" + timeOffset + ", velocity:" + velocity);

		SpawnEvent spawnEvent = new SpawnEvent();
		spawnEvent.prefab = ParseSpawnCode(lastSpawnEvent, spawnCode);
		spawnEvent.position = ParseSpawnPosition(lastSpawnEvent, x, y);
		spawnEvent.direction = ParseSpawnDirection(lastSpawnEvent, directions);
		spawnEvent.speed = ParseSpawnVelocity(lastSpawnEvent, velocity);
		
		return spawnEvent;
	}

	/// <summary>
	/// Starts from the previous event's speeds and adds the values split on '/'. A 'c' in either
	/// case zeroes them first: previous speed 2 with "1" gives 3, while "c1/0.5" gives speed 1 and
	/// final speed 0.5.
	/// </summary>
	private SpawnLinearMotor ParseSpawnVelocity(SpawnEvent lastSpawnEvent, string velocity)
	{
		SpawnLinearMotor speed = lastSpawnEvent.speed;
		if (velocity.ToLower().Contains("c"))
		{
			speed.speed = 0.0f;
			speed.finalSpeed = 0.0f;
			speed.scaleSpeedOverPeriod = 0.0f;

			velocity = velocity.Replace("c", string.Empty);
			velocity = velocity.Replace ("C", string.Empty);
		}
		string[] velocityAndDeceleration = velocity.Split(new char[] { '/' } );
		if (velocityAndDeceleration.Length > 0)
		{
			speed.speed += ParseFloat(velocityAndDeceleration[0], "speed");
		}
		if (velocityAndDeceleration.Length > 1)
		{
			speed.finalSpeed += ParseFloat(velocityAndDeceleration[1], "finalSpeed");
		}
		if (velocityAndDeceleration.Length > 2)
		{
			speed.scaleSpeedOverPeriod += ParseFloat(velocityAndDeceleration[2], "scaleSpeedOverPeriod");
		}
		
		Log ("speed.speed: " + speed.speed);
		Log ("speed.finalSpeed: " + speed.finalSpeed);
		Log ("speed.scaleSpeedOverPeriod: " + speed.scaleSpeedOverPeriod);

		return speed;
	}

	/// <summary>
	/// Starts from the previous direction. Letters are checked in this fixed order, not the order
	/// they are written, so later checks win: "ud" gives y = -1. Unlike velocity, matching here is
	/// case-sensitive.
	/// </summary>
	private Vector3 ParseSpawnDirection(SpawnEvent lastSpawnEvent, string directions)
	{
		Vector3 directionVector = lastSpawnEvent.direction;
		if (directions.Contains("c"))
		{
			directionVector.x = 0.0f;
			directionVector.y = 0.0f;
		}
		if (directions.Contains("u"))
		{
			directionVector.y = 1.0f;
		}
		if (directions.Contains("d"))
		{
			directionVector.y = -1.0f;
		}
		if (directions.Contains("l"))
		{
			directionVector.x = -1.0f;
		}
		if (directions.Contains("r"))
		{
			directionVector.x = 1.0f;
		}
		// '|' picks up or down and '-' picks right or left, each with even odds.
		if (directions.Contains("|"))
		{
			if (UnityEngine.Random.value <= 0.5)
				directionVector.y = 1.0f;
			else
				directionVector.y = -1.0f;
		}
		if (directions.Contains("-"))
		{
			if (UnityEngine.Random.value <= 0.5)
				directionVector.x = 1.0f;
			else
				directionVector.x = -1.0f;
		}
		// '+' sets only one axis, so the other keeps its earlier value and the result may be
		// diagonal.
		if (directions.Contains("+"))
		{
			float randomDirectionOrdinal = UnityEngine.Random.value;
			if (randomDirectionOrdinal <= 0.25)
				directionVector.x = 1.0f;
			else if (randomDirectionOrdinal <= 0.5)
				directionVector.x = -1.0f;
			else if (randomDirectionOrdinal <= 0.75)
				directionVector.y = 1.0f;
			else
				directionVector.y = -1.0f;
		}
		// 'x' picks one of four diagonals.
		if (directions.Contains("x"))
		{
			float randomDirectionOrdinal = UnityEngine.Random.value;
			if (randomDirectionOrdinal <= 0.25) {
				directionVector.x = 1.0f;
				directionVector.y = 1.0f;
			} else if (randomDirectionOrdinal <= 0.5) {
				directionVector.x = -1.0f;
				directionVector.y = -1.0f;
			} else if (randomDirectionOrdinal <= 0.75) {
				directionVector.x = -1.0f;
				directionVector.y = 1.0f;
			} else {
				directionVector.x = 1.0f;
				directionVector.y = -1.0f;
			}
		}
		// '*' picks one of eight directions, each with odds of one in eight.
		if (directions.Contains("*"))
		{
			float randomDirectionOrdinal = UnityEngine.Random.value;
			if (randomDirectionOrdinal <= 0.125)
				directionVector.x = 1.0f;
			else if (randomDirectionOrdinal <= 0.25)
				directionVector.x = -1.0f;
			else if (randomDirectionOrdinal <= 0.375)
				directionVector.y = 1.0f;
			else if (randomDirectionOrdinal <= 0.5)
				directionVector.y = -1.0f;
			else if (randomDirectionOrdinal <= 0.625) {
				directionVector.x = 1.0f;
				directionVector.y = 1.0f;
			} else if (randomDirectionOrdinal <= 0.75) {
				directionVector.x = -1.0f;
				directionVector.y = -1.0f;
			} else if (randomDirectionOrdinal <= 0.875) {
				directionVector.x = -1.0f;
				directionVector.y = 1.0f;
			} else {
				directionVector.x = 1.0f;
				directionVector.y = -1.0f; 
			}
		}
		
		Log ("directionVector: " + directionVector);
		return directionVector;
	}

	/// <summary>
	/// x and y are offsets added to the previous event's position.
	/// </summary>
	private Vector3 ParseSpawnPosition(SpawnEvent lastSpawnEvent, string x, string y)
	{
		Vector3 position = lastSpawnEvent.position;
		position.x += ParseFloat (x, "x");
		position.y += ParseFloat (y, "y");

		Log ("position: " + position);
		return position;
	}

	private GameObject ParseSpawnCode(SpawnEvent lastSpawnEvent, string spawnCode)
	{
		spawnCode = spawnCode.ToLower ();

		switch (spawnCode)
		{
		case "a":
			Log("spawn: a");
			return spawnA;
		case "b":
			Log("spawn: b");
			return spawnB;
		case "c":
			Log("spawn: c");
			return spawnC;
		case "d":
			Log("spawn: d");
			return spawnD;
		case "e":
			Log("spawn: e");
			return spawnE;
		case "f":
			Log("spawn: f");
			return spawnF;
		case "g":
			Log("spawn: g");
			return spawnG;
		case "h":
			Log("spawn: h");
			return spawnH;
		}

		Log("Unrecognised spawn code '" + spawnCode + "' defaulting to 'a'");
		return spawnA;
	}

	/// <summary>
	/// Time does not advance once the game is over. The while loop can spawn several events in one
	/// frame if they are all due.
	/// </summary>
	void Update()
	{
		if (_gameState.gameOver)
			return;

		_waveTime += GameState.gameDeltaTime;
		while(_activeSpawnQueue.Count > 0 && _waveTime >= _activeSpawnQueue.Peek().appearanceTime) {
			SpawnEvent spawnEvent = _activeSpawnQueue.Dequeue();
			_nextSpawnQueue.Enqueue(spawnEvent);
			Spawn(spawnEvent);
		}

		// Checked in the same frame as the last spawn, so the wrap follows the final event without
		// waiting a frame.
		if (_activeSpawnQueue.Count == 0) {
			Log("Spawn queue wrapped");
			if (flipOnWrap)
				_flipCoordinates = !_flipCoordinates;
			_speedScaler *= speedChangeOnWrap;
			_speedScaler = Mathf.Clamp(_speedScaler, speedChangeMinimum, speedChangeMaximum);

			// The next queue holds every spawned event in order, and the emptied active queue
			// becomes the new collector.
			Queue<SpawnEvent> swap = _activeSpawnQueue;
			_activeSpawnQueue = _nextSpawnQueue;
			_nextSpawnQueue = swap;
			_waveTime = -timeGapOnWrap;

			_gameState.NextLevel();
		}
	}

	/// <summary>
	/// The prefab must carry a LinearMotor. Flipping negates x and y of both position and
	/// direction. Direction is normalized, so (1, 1) becomes a unit diagonal, and finalSpeed is not
	/// scaled.
	/// </summary>
	private void Spawn(SpawnEvent spawnEvent)
	{
		Vector3 position = spawnEvent.position;
		Vector3 direction = spawnEvent.direction;
		float speed = spawnEvent.speed.speed * _speedScaler;

		if (_flipCoordinates)
		{
			position.x *= -1.0f; position.y *= -1.0f;
			direction.x *= -1.0f; direction.y *= -1.0f;
		}

		GameObject currentSpawn = Instantiate(spawnEvent.prefab, position, Quaternion.identity) as GameObject;
		LinearMotor motor = currentSpawn.GetComponent<LinearMotor>();
		motor.direction = direction.normalized;
		motor.speed = speed;
		motor.finalSpeed = spawnEvent.speed.finalSpeed;
		motor.scaleSpeedOverPeriod = spawnEvent.speed.scaleSpeedOverPeriod;

		GameObject gameController = GameObject.Find ("GameController");
		gameController.audio.PlayOneShot (_spawnAudio);

	}

	/// <summary>
	/// The body is empty, so every Log call discards its message.
	/// </summary>
	private void Log(string message)
	{
	}
}
