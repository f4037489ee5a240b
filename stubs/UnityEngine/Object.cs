// Stand-in for Unity 4's UnityEngine objects (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). Not the engine: only what the game's scripts call, written from
// those callers, on the small frame loop in EngineHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string _name;

		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		// A destroyed object equals null and tests false, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return o != null;
		}

		public static Object Instantiate(Object original) {
			return EngineHost.Copy(original);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = EngineHost.Copy(original);
			Transform t = EngineHost.GameObjectOf(copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj) {
			if (obj != null) {
				EngineHost.destroyQueue.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object obj) {
			EngineHost.GameObjectOf(obj).kept = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool kept;
		bool _active = true;
		readonly Transform _transform;

		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool inScene) {
			this.name = name;
			this.inScene = inScene;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			if (inScene) {
				EngineHost.objects.Add(this);
			}
		}

		public Transform transform {
			get { return _transform; }
		}

		public bool activeSelf {
			get { return _active; }
		}

		public bool activeInHierarchy {
			get { return _active && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			_active = value;
			if (value) {
				EngineHost.Awaken(this);
			}
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// As adding it in the editor: null public arrays and Lists are made empty, then Reset runs,
		/// then Awake where the object is in the running scene.
		/// </summary>
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			EngineHost.FillEmptyCollections(c);
			EngineHost.Call(c, "Reset", null);
			EngineHost.Awaken(this);
			return c;
		}

		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T && !c.destroyed) {
					return c as T;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class {
			List<T> found = new List<T>();
			EngineHost.Collect(this, found);
			return found.ToArray();
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public GUITexture guiTexture {
			get { return GetComponent<GUITexture>(); }
		}

		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) {
				EngineHost.Message(c, methodName, value);
			}
		}

		/// <summary>
		/// The name is matched whole, so a name with slashes is not read as a path of parents as
		/// Unity reads it.
		/// </summary>
		public static GameObject Find(string name) {
			return EngineHost.Active().Find(g => g.name == name);
		}

		/// <summary>
		/// A tag that matches nothing gives null here whether or not it is defined, unlike Unity,
		/// which throws for a tag that is not defined. FindGameObjectsWithTag below likewise gives
		/// an empty array.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return EngineHost.Active().Find(g => g.tag == tag);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return EngineHost.Active().FindAll(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awoken;
		internal bool started;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go.transform; }
		}

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		public string tag {
			get { return go.tag; }
			set { go.tag = value; }
		}

		public Renderer renderer {
			get { return go.renderer; }
		}

		public AudioSource audio {
			get { return go.audio; }
		}

		public Animation animation {
			get { return go.animation; }
		}

		public GUITexture guiTexture {
			get { return go.guiTexture; }
		}

		public T GetComponent<T>() where T : class {
			return go.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : class {
			return go.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName, object value = null) {
			go.SendMessage(methodName, value);
		}

		/// <summary>
		/// Called on a copy made by Instantiate, after its fields were copied, to give it state of
		/// its own where a copied field would be shared.
		/// </summary>
		internal virtual void Copied() {
		}
	}

	public class Behaviour : Component {
		/// <summary>
		/// This is a plain field here, so changing it calls no OnEnable or OnDisable, unlike
		/// Unity's enabled property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) {
			return EngineHost.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines() {
			EngineHost.coroutines.RemoveAll(c => c.owner == this);
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal double resumeTime;
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// Positions are world positions; the parent gives the hierarchy, not an offset.
	/// </summary>
	public sealed class Transform : Component, IEnumerable {
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Vector3 forward = new Vector3(0f, 0f, 1f);

		public Transform parent {
			get { return _parent; }
			set {
				if (_parent != null) {
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null) {
					value.children.Add(this);
				}
			}
		}

		/// <summary>
		/// Sets only forward here and leaves rotation as it was, unlike Unity, where LookAt turns
		/// the rotation and forward follows from it.
		/// </summary>
		public void LookAt(Vector3 worldPosition) {
			forward = (worldPosition - position).normalized;
		}

		public IEnumerator GetEnumerator() {
			return children.ToArray().GetEnumerator();
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) {
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}
}
