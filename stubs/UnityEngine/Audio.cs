// Stand-in for the UnityEngine API (engine stand-in): audio sources and clips. No sound is made: a source keeps
// its settings and plays a clip for the clip's length (for ever when looping).
namespace UnityEngine {
	public class AudioClip : Object {
		// Stand-in: the host makes the clips a scene holds, with their length in seconds.
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	public class AudioSource : Behaviour {
		float m_volume = 1f;
		float m_time;
		bool m_awakeDone;

		public AudioClip clip { get; set; }
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float dopplerLevel { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		// Plays the clip from its start; without a clip, or on a disabled source, nothing plays.
		public void Play() {
			m_awakeDone = true;
			if (!enabled || !gameObject.activeInHierarchy) {
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (clip == null) {
				return;
			}
			m_time = 0f;
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
			m_time = 0f;
		}

		// The first step of an enabled source on an active object plays it when playOnAwake, as loading it does.
		protected internal override void EngineFrameStep(float dt) {
			if (!enabled) {
				return;
			}
			if (!m_awakeDone) {
				m_awakeDone = true;
				if (playOnAwake) {
					Play();
				}
				return;
			}
			if (!isPlaying || clip == null) {
				return;
			}
			m_time += dt;
			if (m_time >= clip.length) {
				if (loop && clip.length > 0f) {
					m_time %= clip.length;
				} else {
					Stop();
				}
			}
		}
	}
}
