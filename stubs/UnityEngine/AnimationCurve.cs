// Stand-in for the UnityEngine API (engine stand-in): AnimationCurve and Keyframe, a curve evaluated by
// cubic Hermite interpolation between its keys using their tangents; clamped before the first and after the last key.
using System;

namespace UnityEngine {
	public struct Keyframe {
		float m_time;
		float m_value;
		float m_inTangent;
		float m_outTangent;

		public Keyframe(float time, float value) {
			m_time = time;
			m_value = value;
			m_inTangent = 0f;
			m_outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent) {
			m_time = time;
			m_value = value;
			m_inTangent = inTangent;
			m_outTangent = outTangent;
		}

		public float time { get { return m_time; } }
		public float value { get { return m_value; } }
		public float inTangent { get { return m_inTangent; } }
		public float outTangent { get { return m_outTangent; } }
	}

	public class AnimationCurve {
		Keyframe[] m_keys;

		public AnimationCurve(params Keyframe[] keys) {
			this.keys = keys;
		}

		// A copy of the keys, sorted by time.
		public Keyframe[] keys {
			get { return (Keyframe[])m_keys.Clone(); }
			set {
				m_keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public float Evaluate(float time) {
			if (m_keys.Length == 0) {
				return 0f;
			}
			if (time <= m_keys[0].time) {
				return m_keys[0].value;
			}
			Keyframe last = m_keys[m_keys.Length - 1];
			if (time >= last.time) {
				return last.value;
			}
			int i = 0;
			while (time >= m_keys[i + 1].time) {
				i++;
			}
			Keyframe k0 = m_keys[i];
			Keyframe k1 = m_keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f) {
				return k1.value;
			}
			// An infinite tangent makes a step: the value holds until the next key.
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent)) {
				return k0.value;
			}
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}
