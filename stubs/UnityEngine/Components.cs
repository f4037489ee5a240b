// Stand-in for Unity 4's built-in components and assets (Renderer, Material, AudioSource,
// AudioClip, TextAsset, Camera, GUITexture, ParticleSystem, Collider, BoxCollider, Collision,
// Animation): plain values, only the members the game's scripts and the host call. Nothing is
// drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();

		internal override void Copied() {
			material = new Material { color = material.color };
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class LineRenderer : Renderer {
		public readonly Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) {
			positions[index] = position;
		}
	}

	public class AudioClip : Object {
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;

		/// <summary>The clips played so far, for the host to read.</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();

		/// <summary>
		/// Only records the clip in played. Nothing sounds and volume is not applied, where Unity
		/// plays the clip once at the source's volume.
		/// </summary>
		public void PlayOneShot(AudioClip clip) {
			played.Add(clip);
		}
	}

	public class Camera : Behaviour {
		public static Camera[] allCameras {
			get {
				List<Camera> found = new List<Camera>();
				foreach (GameObject g in EngineHost.Active()) {
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled) {
						found.Add(c);
					}
				}
				return found.ToArray();
			}
		}
	}

	public class GUITexture : Behaviour {
		public Color color = Color.white;
	}

	public class ParticleSystem : Component {
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
	}

	/// <summary>A box of its size around its object's position.</summary>
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Boxes here are axis-aligned around the transform position and ignore rotation, scale and
		/// any centre offset, unlike Unity's BoxCollider, which is placed by its center and turned
		/// and scaled with its transform. Faces that only touch do not count: sizes 1 and 1 at x 0
		/// and 1 give 1 &lt; 1, which is false.
		/// </summary>
		internal bool Overlaps(BoxCollider other) {
			Vector3 d = transform.position - other.transform.position;
			Vector3 s = (size + other.size) * 0.5f;
			return Mathf.Abs(d.x) < s.x && Mathf.Abs(d.y) < s.y && Mathf.Abs(d.z) < s.z;
		}
	}

	public class Collision {
		public readonly Collider collider;

		public Collision(Collider collider) {
			this.collider = collider;
		}
	}

	public enum WrapMode {
		Once,
		Loop
	}

	public sealed class AnimationEvent {
		public string functionName;
		public float time;
	}

	/// <summary>A clip has a length and events that call a method by name when reached.</summary>
	public sealed class AnimationClip : Object {
		public float length;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) {
			events.Add(evt);
		}
	}

	public sealed class AnimationState {
		public string name;
		internal float time;
		internal AnimationClip clip;
	}

	public sealed class Animation : Behaviour, IEnumerable {
		public AnimationClip clip;
		List<AnimationState> _states = new List<AnimationState>();
		List<AnimationState> _queue = new List<AnimationState>();
		AnimationState _playing;

		internal override void Copied() {
			List<AnimationState> states = _states;
			_states = new List<AnimationState>();
			_queue = new List<AnimationState>();
			_playing = null;
			foreach (AnimationState s in states) {
				AddClip(s.clip, s.name);
			}
		}

		/// <summary>The first clip added becomes the default clip.</summary>
		public void AddClip(AnimationClip newClip, string newName) {
			_states.Add(new AnimationState { name = newName, clip = newClip });
			if (clip == null) {
				clip = newClip;
			}
		}

		public int GetClipCount() {
			return _states.Count;
		}

		public bool isPlaying {
			get { return _playing != null; }
		}

		public bool IsPlaying(string name) {
			return _playing != null && _playing.name == name;
		}

		public bool Play() {
			AnimationState state = _states.Find(s => s.clip == clip);
			return state != null && Play(state.name);
		}

		public bool Play(string name) {
			AnimationState state = _states.Find(s => s.name == name);
			if (state == null) {
				return false;
			}
			_queue.Clear();
			if (_playing != state) {
				state.time = 0f;
				_playing = state;
			}
			return true;
		}

		public void PlayQueued(string name) {
			AnimationState state = _states.Find(s => s.name == name);
			if (_playing == null) {
				Play(name);
			} else if (state != null) {
				_queue.Add(state);
			}
		}

		public void Stop() {
			_playing = null;
			_queue.Clear();
		}

		public void Rewind() {
			foreach (AnimationState s in _states) {
				s.time = 0f;
			}
		}

		public IEnumerator GetEnumerator() {
			return _states.GetEnumerator();
		}

		void Update() {
			if (_playing == null) {
				return;
			}
			AnimationState state = _playing;
			float from = state.time;
			state.time += Time.deltaTime;
			foreach (AnimationEvent e in state.clip.events) {
				if (e.time > from && e.time <= state.time + 1e-4f || (from == 0f && e.time == 0f)) {
					SendMessage(e.functionName);
				}
			}
			if (_playing == state && state.time >= state.clip.length - 1e-4f) {
				if (state.clip.wrapMode == WrapMode.Loop) {
					state.time = 0f;
				} else {
					_playing = null;
					if (_queue.Count > 0) {
						_playing = _queue[0];
						_queue.RemoveAt(0);
						_playing.time = 0f;
					}
				}
			}
		}
	}
}
