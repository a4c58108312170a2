// Stand-in for the HOTween tween library (Holoville.HOTween): HOTween.To tweens named float properties over game time, advanced from Engine.FrameHooks.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Core {
	public static class TweenDelegate {
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween {
	public enum EaseType {
		EaseInOutCubic
	}

	public class TweenParms {
		internal List<KeyValuePair<string, object>> m_props = new List<KeyValuePair<string, object>>();
		internal EaseType m_ease;
		internal TweenDelegate.TweenCallback m_onComplete;

		/// <summary>Tweens the float property named p_propName to p_endVal.</summary>
		public TweenParms Prop(string p_propName, object p_endVal) {
			m_props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
			return this;
		}

		public TweenParms Ease(EaseType p_easeType) {
			m_ease = p_easeType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function) {
			m_onComplete = p_function;
			return this;
		}
	}

	public static class HOTween {
		class Tween {
			public object m_target;
			public float m_duration;
			public float m_elapsed;
			public EaseType m_ease;
			public TweenDelegate.TweenCallback m_onComplete;
			public List<Member> m_members = new List<Member>();
		}

		class Member {
			public PropertyInfo m_property;
			public float m_start;
			public float m_end;
		}

		static readonly List<Tween> s_tweens = new List<Tween>();
		static readonly Action<float> s_hook = Advance;

		/// <summary>Tweens each property of p_parms on p_target from its current value to the given one over p_duration seconds of game time.</summary>
		public static void To(object p_target, float p_duration, TweenParms p_parms) {
			if (!Engine.FrameHooks.Contains(s_hook)) {
				// First use, or the engine was reset: tweens of the earlier run are gone with it.
				s_tweens.Clear();
				Engine.FrameHooks.Add(s_hook);
			}
			Tween tween = new Tween();
			tween.m_target = p_target;
			tween.m_duration = p_duration;
			tween.m_ease = p_parms.m_ease;
			tween.m_onComplete = p_parms.m_onComplete;
			Type type = p_target.GetType();
			foreach (KeyValuePair<string, object> prop in p_parms.m_props) {
				Member m = new Member();
				m.m_property = type.GetProperty(prop.Key, BindingFlags.Public | BindingFlags.Instance);
				if (m.m_property == null) {
					throw new ArgumentException("HOTween: no property " + prop.Key + " on " + type.Name);
				}
				m.m_start = Convert.ToSingle(m.m_property.GetValue(p_target, null));
				m.m_end = Convert.ToSingle(prop.Value);
				tween.m_members.Add(m);
			}
			s_tweens.Add(tween);
		}

		static void Advance(float p_dt) {
			foreach (Tween tween in s_tweens.ToArray()) {
				tween.m_elapsed += p_dt;
				// A hair of tolerance, so 30 frames of 1/60 s finish a 0.5 s tween despite float rounding.
				bool done = tween.m_elapsed >= tween.m_duration - 0.0001f;
				float k = done ? 1f : Evaluate(tween.m_ease, tween.m_elapsed / tween.m_duration);
				foreach (Member m in tween.m_members) {
					m.m_property.SetValue(tween.m_target, done ? m.m_end : m.m_start + (m.m_end - m.m_start) * k, null);
				}
				if (done) {
					s_tweens.Remove(tween);
					if (tween.m_onComplete != null) {
						tween.m_onComplete();
					}
				}
			}
		}

		/// <summary>Eased progress for t in 0..1 (Penner's equations).</summary>
		static float Evaluate(EaseType p_ease, float t) {
			switch (p_ease) {
				case EaseType.EaseInOutCubic:
					if (t < 0.5f) {
						return 4f * t * t * t;
					}
					float u = t - 1f;
					return 1f + 4f * u * u * u;
			}
			return t;
		}

	}
}
