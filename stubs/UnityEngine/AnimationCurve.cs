// Stand-in for the UnityEngine API (engine stand-in): AnimationCurve and Keyframe, a curve evaluated by
// cubic Hermite interpolation between its keys (flat tangents); clamped before the first and after the last key.
using System;

namespace UnityEngine {
	public struct Keyframe {
		public Keyframe(float time, float value) {
			this.time = time;
			this.value = value;
		}

		public float time { get; }
		public float value { get; }
	}

	public class AnimationCurve {
		Keyframe[] m_keys;

		// Keeps a copy of the keys, sorted by time.
		public AnimationCurve(params Keyframe[] keys) {
			m_keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
			Array.Sort(m_keys, (a, b) => a.time.CompareTo(b.time));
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
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h01 = -2f * t3 + 3f * t2;
			return h00 * k0.value + h01 * k1.value;
		}
	}
}
