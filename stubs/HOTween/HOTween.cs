// Stand-in for the HOTween tweening library: a tween moves each named property or field (float,
// Vector3, Color) of its target from its value to the given one over duration seconds of frames,
// calling OnUpdate each step and OnComplete at the end. Only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core {
	public class TweenEvent {
		public object[] parms;
	}
}

namespace Holoville.HOTween {
	public delegate void TweenCallback();
	public delegate void TweenCallbackWParms(TweenEvent data);

	public class TweenParms {
		internal readonly Dictionary<string, object> props = new Dictionary<string, object>();
		internal TweenCallback onUpdate;
		internal TweenCallback onComplete;
		internal TweenCallbackWParms onCompleteWParms;
		internal object[] completeParms;

		public TweenParms Prop(string propertyName, object endValue) {
			props[propertyName] = endValue;
			return this;
		}

		public TweenParms OnUpdate(TweenCallback function) {
			onUpdate = function;
			return this;
		}

		public TweenParms OnComplete(TweenCallback function) {
			onComplete = function;
			return this;
		}

		public TweenParms OnComplete(TweenCallbackWParms function, params object[] funcParms) {
			onCompleteWParms = function;
			completeParms = funcParms;
			return this;
		}
	}

	public class Tweener {
		internal object target;
		internal float duration;
		internal float elapsed;
		internal TweenParms parms;
		internal readonly List<KeyValuePair<MemberInfo, object>> from = new List<KeyValuePair<MemberInfo, object>>();

		internal void Set(MemberInfo member, object value) {
			if (member is FieldInfo) {
				((FieldInfo)member).SetValue(target, value);
			} else {
				((PropertyInfo)member).SetValue(target, value);
			}
		}

		/// <summary>Returns true at the end of the tween.</summary>
		internal bool Step() {
			elapsed += Time.deltaTime;
			// Progress here is linear in elapsed time. HOTween's default ease is out-quad, so in
			// this stub values move at an even rate where the library slows toward the end.
			float t = duration > 0f ? Mathf.Clamp(elapsed / duration, 0f, 1f) : 1f;
			foreach (KeyValuePair<MemberInfo, object> f in from) {
				Set(f.Key, Lerp(f.Value, parms.props[f.Key.Name], t));
			}
			if (parms.onUpdate != null) {
				parms.onUpdate();
			}
			if (t < 1f) {
				return false;
			}
			if (parms.onComplete != null) {
				parms.onComplete();
			}
			if (parms.onCompleteWParms != null) {
				parms.onCompleteWParms(new TweenEvent { parms = parms.completeParms });
			}
			return true;
		}

		/// <summary>
		/// Only float, Vector3 and Color are blended here. Any other type fails the Color cast,
		/// whereas HOTween tweens many more types.
		/// </summary>
		static object Lerp(object a, object b, float t) {
			if (a is float) {
				return Mathf.Lerp((float)a, (float)b, t);
			}
			if (a is Vector3) {
				return (Vector3)a + ((Vector3)b - (Vector3)a) * t;
			}
			Color x = (Color)a;
			Color y = (Color)b;
			return new Color(Mathf.Lerp(x.r, y.r, t), Mathf.Lerp(x.g, y.g, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t));
		}
	}

	public static class HOTween {
		internal static readonly List<Tweener> tweens = new List<Tweener>();
		static HOTweenRunner _runner;

		public static void Init() {
			if (_runner == null) {
				GameObject go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_runner = go.AddComponent<HOTweenRunner>();
			}
		}

		public static Tweener To(object target, float duration, TweenParms parms) {
			Init();
			Tweener tween = new Tweener { target = target, duration = duration, parms = parms };
			foreach (string name in parms.props.Keys) {
				MemberInfo member = (MemberInfo)target.GetType().GetField(name) ?? target.GetType().GetProperty(name);
				object value = member is FieldInfo ? ((FieldInfo)member).GetValue(target) : ((PropertyInfo)member).GetValue(target);
				tween.from.Add(new KeyValuePair<MemberInfo, object>(member, value));
			}
			tweens.Add(tween);
			return tween;
		}
	}

	/// <summary>Steps the tweens once a frame; a tween whose target is destroyed is dropped.</summary>
	public class HOTweenRunner : MonoBehaviour {
		void Update() {
			foreach (Tweener tween in HOTween.tweens.ToArray()) {
				UnityEngine.Object o = tween.target as UnityEngine.Object;
				if ((o is not null && o == null) || tween.Step()) {
					HOTween.tweens.Remove(tween);
				}
			}
		}

		void OnDestroy() {
			HOTween.tweens.Clear();
		}
	}
}
