// Stand-in for the UnityEngine API (engine stand-in): the legacy Animation component, its states and clips.
// Only the scale curves of a clip are sampled (SetCurve): each state keeps its time, speed and wrap mode, advances once a frame, stops at its end
// when it plays once, and sends the clip's animation events to the object as it passes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode {
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	// A call of functionName on the animated object when the clip's time passes time.
	public class AnimationEvent {
		public string functionName;
		public float time;
	}

	public class AnimationClip : Object {
		// Stand-in: the host makes the clips a scene holds, with their length in seconds.
		public AnimationClip(string name, float length) {
			this.name = name;
			this.length = length;
		}

		public float length { get; }
		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt) {
			Events.Add(evt);
		}

		internal List<AnimationEvent> Events { get; } = new List<AnimationEvent>();

		// The clip's curves; this stand-in samples those of the animated object's own Transform
		// ("localScale.x", ".y", ".z").
		internal List<KeyValuePair<string, AnimationCurve>> Curves = new List<KeyValuePair<string, AnimationCurve>>();

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) {
			Curves.Add(new KeyValuePair<string, AnimationCurve>(propertyName, curve));
		}
	}

	public class AnimationState {
		internal AnimationState(AnimationClip clip, string name) {
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		internal AnimationState Copy() {
			return (AnimationState)MemberwiseClone();
		}

		public string name { get; }
		public AnimationClip clip { get; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip.length; } }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }

		// Default means the clip's mode, and Once when that is Default too.
		internal WrapMode EffectiveWrapMode {
			get {
				WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode;
				return mode != WrapMode.Default ? mode : WrapMode.Once;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable {
		List<AnimationState> m_states = new List<AnimationState>();

		// The default clip, which Play() plays; it must have been added with AddClip.
		public AnimationClip clip { get; set; }

		public AnimationState this[string name] {
			get {
				foreach (AnimationState s in m_states) {
					if (s.name == name) {
						return s;
					}
				}
				return null;
			}
		}

		public bool isPlaying {
			get {
				foreach (AnimationState s in m_states) {
					if (s.enabled) {
						return true;
					}
				}
				return false;
			}
		}

		public IEnumerator GetEnumerator() {
			return new List<AnimationState>(m_states).GetEnumerator();
		}

		// A state named newName for the clip; one of the same name is replaced.
		public void AddClip(AnimationClip clip, string newName) {
			if (clip == null) {
				Debug.LogError("Animation.AddClip: the clip is null");
				return;
			}
			AnimationState state = new AnimationState(clip, newName);
			for (int i = 0; i < m_states.Count; i++) {
				if (m_states[i].name == newName) {
					m_states[i] = state;
					return;
				}
			}
			m_states.Add(state);
		}

		public bool IsPlaying(string name) {
			AnimationState s = this[name];
			return s != null && s.enabled;
		}

		public bool Play() {
			if (clip == null) {
				return false;
			}
			foreach (AnimationState s in m_states) {
				if (s.clip == clip) {
					return Play(s.name);
				}
			}
			Debug.LogWarning("Default clip could not be found in attached animations list.");
			return false;
		}

		// Stops the other states and plays this one; one already playing is not rewound.
		public bool Play(string animation) {
			AnimationState state = this[animation];
			if (state == null) {
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\n" +
					"Please attach an animation clip with the name '" + animation + "' to this animation.");
				return false;
			}
			foreach (AnimationState s in m_states) {
				if (s != state && s.enabled) {
					StopState(s);
				}
			}
			state.enabled = true;
			return true;
		}

		static void StopState(AnimationState s) {
			s.enabled = false;
			s.time = 0f;
		}

		protected internal override void EngineFrameStep(float dt) {
			if (!enabled) {
				return;
			}
			foreach (AnimationState s in m_states.ToArray()) {
				if (!s.enabled) {
					continue;
				}
				float from = s.time;
				float to = from + dt * s.speed;
				s.time = to;
				float after = to;
				WrapMode mode = s.EffectiveWrapMode;
				bool once = mode == WrapMode.Once;
				bool ended = once && ((s.speed > 0f && to >= s.length) || (s.speed < 0f && to <= 0f));
				if (ended) {
					to = s.speed > 0f ? s.length : 0f;
				}
				SendEvents(s, from, to, mode == WrapMode.Loop || mode == WrapMode.PingPong);
				Sample(s, Math.Max(0f, Math.Min(to, s.length)));
				// An event may have played or stopped the state meanwhile.
				if (ended && s.enabled && s.time == after) {
					StopState(s);
				}
			}
		}

		void Sample(AnimationState s, float t) {
			foreach (KeyValuePair<string, AnimationCurve> c in s.clip.Curves) {
				Vector3 scale = transform.localScale;
				scale["xyz".IndexOf(c.Key[c.Key.Length - 1])] = c.Value.Evaluate(t);
				transform.localScale = scale;
			}
		}

		// The clip's events whose time lies between from and to (from itself only when starting at 0), in the
		// order the time passes them; looping clips repeat their events every length.
		void SendEvents(AnimationState s, float from, float to, bool repeats) {
			List<AnimationEvent> events = s.clip.Events;
			if (events.Count == 0 || from == to) {
				return;
			}
			float length = s.length;
			bool forward = to > from;
			int firstCycle = 0, lastCycle = 0;
			if (repeats && length > 0f) {
				firstCycle = (int)Math.Floor(Math.Min(from, to) / length);
				lastCycle = (int)Math.Floor(Math.Max(from, to) / length);
			}
			List<KeyValuePair<float, AnimationEvent>> due = new List<KeyValuePair<float, AnimationEvent>>();
			for (int k = firstCycle; k <= lastCycle; k++) {
				foreach (AnimationEvent e in events) {
					float t = k * length + e.time;
					bool inside = forward ? ((t > from || (from == 0f && t == 0f)) && t <= to) : (t < from && t >= to);
					if (inside) {
						due.Add(new KeyValuePair<float, AnimationEvent>(t, e));
					}
				}
			}
			due.Sort((a, b) => forward ? a.Key.CompareTo(b.Key) : b.Key.CompareTo(a.Key));
			foreach (KeyValuePair<float, AnimationEvent> d in due) {
				if (this == null || gameObject == null) {
					return;
				}
				gameObject.SendMessage(d.Value.functionName);
			}
		}

		// A copy gets its own states.
		protected internal override void EngineAfterClone() {
			List<AnimationState> states = new List<AnimationState>();
			foreach (AnimationState s in m_states) {
				states.Add(s.Copy());
			}
			m_states = states;
		}
	}
}
