// Stand-in for the UnityEngine API (engine stand-in): audio sources and clips. No sound is made: a source keeps
// its settings and plays a clip for the clip's length (for ever when looping).
using System;

namespace UnityEngine {
	public class AudioClip : Object {
		float m_length;

		// Stand-in: the host makes the clips a scene holds, with their length in seconds.
		public AudioClip(string name, float length) {
			this.name = name;
			m_length = length;
		}

		public float length { get { return m_length; } }
	}

	public class AudioSource : Behaviour {
		AudioClip m_clip;
		float m_volume = 1f;
		bool m_loop;
		bool m_playOnAwake = true;
		float m_dopplerLevel = 1f;
		bool m_isPlaying;
		float m_time;
		bool m_awakeDone;

		public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_loop; } set { m_loop = value; } }
		public bool playOnAwake { get { return m_playOnAwake; } set { m_playOnAwake = value; } }
		public float dopplerLevel { get { return m_dopplerLevel; } set { m_dopplerLevel = value; } }
		public bool isPlaying { get { return m_isPlaying; } }

		// Plays the clip from its start; without a clip, or on a disabled source, nothing plays.
		public void Play() {
			m_awakeDone = true;
			if (!enabled || !gameObject.activeInHierarchy) {
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (m_clip == null) {
				return;
			}
			m_time = 0f;
			m_isPlaying = true;
		}

		public void Stop() {
			m_isPlaying = false;
			m_time = 0f;
		}

		// The first step of an enabled source on an active object plays it when playOnAwake, as loading it does.
		protected internal override void EngineFrameStep(float dt) {
			if (!enabled) {
				return;
			}
			if (!m_awakeDone) {
				m_awakeDone = true;
				if (m_playOnAwake) {
					Play();
				}
				return;
			}
			if (!m_isPlaying || m_clip == null) {
				return;
			}
			m_time += dt;
			if (m_time >= m_clip.length) {
				if (m_loop && m_clip.length > 0f) {
					m_time %= m_clip.length;
				} else {
					Stop();
				}
			}
		}
	}
}
