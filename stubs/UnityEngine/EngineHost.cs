// Stand-in for the Unity 4 engine's player loop: not the engine, only a small frame loop that
// runs the game's scripts as the engine would (messages by name, Start before the first update,
// triggers and collisions of boxes, coroutines, end-of-frame destroys and level loads). The host
// (the example, the tests) registers scenes, makes prefabs and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class EngineHost {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly HashSet<(BoxCollider, BoxCollider)> _touching = new HashSet<(BoxCollider, BoxCollider)>();
		static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		static bool _building;
		internal static string pendingLevel;
		internal static int frameCount;
		internal static double time;

		/// <summary>True once the game has called Application.Quit.</summary>
		public static bool quit;

		public static void RegisterScene(string name, Action build) {
			_scenes[name] = build;
		}

		/// <summary>A GameObject kept out of the scene, for Instantiate to copy.</summary>
		public static GameObject Prefab(string name) {
			return new GameObject(name, false);
		}

		/// <summary>Every object in the running scene, active or not.</summary>
		public static GameObject[] SceneObjects() {
			return objects.FindAll(g => !g.destroyed).ToArray();
		}

		/// <summary>Ends the running scene, kept objects included, and builds the named one.</summary>
		public static void Start(string scene) {
			Unload(true);
			coroutines.Clear();
			_touching.Clear();
			pendingLevel = null;
			quit = false;
			frameCount = 0;
			time = 0;
			Input.Clear();
			Build(scene);
		}

		/// <summary>
		/// One rendered frame. The engine runs the physics steps that the time passed calls for:
		/// one a frame here unless the host asks for none or several.
		/// </summary>
		public static void Frame(int fixedSteps = 1) {
			Input.BeginFrame();
			foreach (Behaviour b in Behaviours()) {
				if (!b.started && Alive(b)) {
					b.started = true;
					Call(b, "Start", null);
				}
			}
			for (int i = 0; i < fixedSteps; i++) {
				Each("FixedUpdate");
				Physics();
			}
			Each("Update");
			StepCoroutines();
			Each("LateUpdate");
			DestroyQueued();
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Unload(false);
				Build(level);
			}
			frameCount++;
			time += Time.deltaTime;
		}

		/// <summary>As a scene loads: every object is made and set up, then each is awoken.</summary>
		static void Build(string scene) {
			Application.loadedLevelName = scene;
			_building = true;
			try {
				_scenes[scene]();
			} finally {
				_building = false;
			}
			foreach (GameObject g in objects.ToArray()) {
				Awaken(g);
			}
		}

		static void Unload(bool everything) {
			foreach (GameObject g in objects.ToArray()) {
				if (g.transform.parent == null && (everything || !g.kept)) {
					destroyQueue.Add(g);
				}
			}
			DestroyQueued();
		}

		internal static List<GameObject> Active() {
			return objects.FindAll(g => !g.destroyed && g.activeInHierarchy);
		}

		static List<Behaviour> Behaviours() {
			List<Behaviour> found = new List<Behaviour>();
			foreach (GameObject g in Active()) {
				foreach (Component c in g.components) {
					if (c is Behaviour) {
						found.Add((Behaviour)c);
					}
				}
			}
			return found;
		}

		static bool Alive(Behaviour b) {
			return !b.destroyed && b.enabled && !b.go.destroyed && b.go.activeInHierarchy;
		}

		static void Each(string message) {
			foreach (Behaviour b in Behaviours()) {
				if (b.started && Alive(b)) {
					Call(b, message, null);
				}
			}
		}

		/// <summary>A message reaches only enabled components of active objects.</summary>
		internal static void Message(Component c, string method, object arg) {
			Behaviour b = c as Behaviour;
			if (b != null && Alive(b)) {
				Call(c, method, arg);
			}
		}

		internal static void Call(Component c, string method, object arg) {
			MethodInfo m = Method(c.GetType(), method);
			if (m == null) {
				return;
			}
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				// As in the engine, an exception in a script is reported and the frame goes on.
				Debug.LogError(e.InnerException);
			}
		}

		static MethodInfo Method(Type type, string name) {
			MethodInfo found;
			if (_methods.TryGetValue((type, name), out found)) {
				return found;
			}
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1) {
						found = m;
						break;
					}
				}
			}
			_methods[(type, name)] = found;
			return found;
		}

		internal static void Awaken(GameObject g) {
			if (_building || !g.inScene || !g.activeInHierarchy) {
				return;
			}
			foreach (Component c in g.components.ToArray()) {
				if (!c.awoken) {
					c.awoken = true;
					Call(c, "Awake", null);
				}
			}
			foreach (Transform child in g.transform.children.ToArray()) {
				Awaken(child.gameObject);
			}
		}

		internal static void FillEmptyCollections(Component c) {
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if (f.GetValue(c) == null && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))) {
					f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
				}
			}
		}

		internal static void Collect<T>(GameObject g, List<T> found) where T : class {
			if (!g.activeInHierarchy) {
				return;
			}
			foreach (Component c in g.components) {
				if (c is T && !c.destroyed) {
					found.Add(c as T);
				}
			}
			foreach (Transform child in g.transform.children) {
				Collect(child.gameObject, found);
			}
		}

		internal static GameObject GameObjectOf(Object o) {
			return o is GameObject ? (GameObject)o : ((Component)o).gameObject;
		}

		/// <summary>
		/// Copies the object's GameObject with its children and components into the scene,
		/// pointing references inside the copy at the copies, and returns the copy of what it was
		/// given.
		/// </summary>
		internal static Object Copy(Object original) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject root = CopyTree(GameObjectOf(original), null, map, copies);
			root.name += "(Clone)";
			foreach (Component c in copies) {
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Object value = f.GetValue(c) as Object;
						if (value is not null && map.ContainsKey(value)) {
							f.SetValue(c, map[value]);
						}
					}
				}
			}
			Awaken(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies) {
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.parent = parent;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				made.go = copy;
				copy.components.Add(made);
				CopyFields(c, made);
				made.Copied();
				map[c] = made;
				copies.Add(made);
			}
			foreach (Transform child in source.transform.children) {
				CopyTree(child.gameObject, copy.transform, map, copies);
			}
			return copy;
		}

		/// <summary>
		/// The game's components keep their public (serialised) fields; the stand-ins' components
		/// keep all of theirs.
		/// </summary>
		static void CopyFields(Component from, Component to) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType) {
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
				if (t.Assembly == typeof(Component).Assembly) {
					flags |= BindingFlags.NonPublic;
				}
				foreach (FieldInfo f in t.GetFields(flags)) {
					if (!f.IsInitOnly) {
						f.SetValue(to, f.GetValue(from));
					}
				}
			}
		}

		static void DestroyQueued() {
			while (destroyQueue.Count > 0) {
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				List<Component> dying = new List<Component>();
				foreach (Object o in batch) {
					if (o.destroyed) {
						continue;
					}
					if (o is GameObject) {
						MarkTree((GameObject)o, dying);
					} else {
						o.destroyed = true;
						dying.Add((Component)o);
						((Component)o).go.components.Remove((Component)o);
					}
				}
				foreach (Component c in dying) {
					if (c.awoken) {
						Call(c, "OnDestroy", null);
					}
				}
			}
			objects.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed);
		}

		static void MarkTree(GameObject g, List<Component> dying) {
			g.destroyed = true;
			if (g.transform.parent != null && !g.transform.parent.destroyed) {
				g.transform.parent = null;
			}
			foreach (Component c in g.components) {
				c.destroyed = true;
				dying.Add(c);
			}
			foreach (Transform child in g.transform.children.ToArray()) {
				MarkTree(child.gameObject, dying);
			}
		}

		/// <summary>
		/// Two enabled boxes that begin to overlap: both objects get OnTriggerEnter if either is a
		/// trigger, else OnCollisionEnter.
		/// </summary>
		static void Physics() {
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject g in Active()) {
				foreach (Component c in g.components) {
					if (c is BoxCollider && ((BoxCollider)c).enabled) {
						boxes.Add((BoxCollider)c);
					}
				}
			}
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++) {
				for (int j = i + 1; j < boxes.Count; j++) {
					if (boxes[i].Overlaps(boxes[j])) {
						now.Add((boxes[i], boxes[j]));
					}
				}
			}
			foreach ((BoxCollider a, BoxCollider b) in now) {
				if (_touching.Contains((a, b)) || !Touchable(a) || !Touchable(b)) {
					continue;
				}
				if (a.isTrigger || b.isTrigger) {
					a.go.SendMessage("OnTriggerEnter", b);
					if (Touchable(a) && Touchable(b)) {
						b.go.SendMessage("OnTriggerEnter", a);
					}
				} else {
					a.go.SendMessage("OnCollisionEnter", new Collision(b));
					if (Touchable(a) && Touchable(b)) {
						b.go.SendMessage("OnCollisionEnter", new Collision(a));
					}
				}
			}
			_touching.Clear();
			_touching.UnionWith(now);
		}

		static bool Touchable(BoxCollider c) {
			return c.enabled && !c.go.destroyed && c.go.activeInHierarchy;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c) {
			if (!c.routine.MoveNext()) {
				coroutines.Remove(c);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeFrame = frameCount + 1;
			c.resumeTime = wait == null ? 0 : time + wait.seconds;
		}

		static void StepCoroutines() {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) {
					coroutines.Remove(c);
				} else if (coroutines.Contains(c) && frameCount >= c.resumeFrame && time + 1e-4 >= c.resumeTime) {
					Step(c);
				}
			}
		}
	}
}
