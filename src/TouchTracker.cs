using System.Collections.Generic;
using UnityEngine;

namespace TouchDetection {
	/// <summary>
	/// Turns the engine's touches into TouchInformation records, one per finger from its start to its end. Where the
	/// platform has no touch screen, the left mouse button acts as finger 0.
	/// </summary>
	public class TouchTracker {
		/// <summary>
		/// The touches that started, went on, or ended in the last Track call.
		/// </summary>
		public List<TouchInformation> m_started = new List<TouchInformation>();
		public List<TouchInformation> m_updated = new List<TouchInformation>();
		public List<TouchInformation> m_ended = new List<TouchInformation>();

		Dictionary<int, TouchInformation> m_active = new Dictionary<int, TouchInformation>();
		List<int> m_seenFingers = new List<int>();
		int m_nextId;

		/// <summary>
		/// The live touch with that id, or null.
		/// </summary>
		public TouchInformation Find(int _id) {
			foreach (TouchInformation ti in m_active.Values) {
				if (ti.m_id == _id) {
					return ti;
				}
			}
			return null;
		}

		/// <summary>
		/// Reads this frame's touches, or the mouse, and sorts the records into started, updated and ended.
		/// </summary>
		public void Track() {
			m_started.Clear();
			m_updated.Clear();
			m_ended.Clear();
			m_seenFingers.Clear();

			if (Helpers.onMobilePlatform) {
				for (int i = 0; i < Input.touchCount; i++) {
					Touch touch = Input.GetTouch(i);
					Apply(touch.fingerId, touch.position, touch.phase);
				}
			}
			else {
				TrackMouse();
			}

			// A finger the engine no longer reports has left without an end.
			List<int> lost = new List<int>();
			foreach (int fingerId in m_active.Keys) {
				if (!m_seenFingers.Contains(fingerId)) {
					lost.Add(fingerId);
				}
			}
			foreach (int fingerId in lost) {
				TouchInformation ti = m_active[fingerId];
				End(ti, ti.m_endPosition);
			}
		}

		void TrackMouse() {
			Vector3 mouse = Input.mousePosition;
			Vector2 position = new Vector2(mouse.x, mouse.y);

			if (Input.GetMouseButtonDown(0)) {
				Apply(0, position, TouchPhase.Began);
			}
			else if (Input.GetMouseButtonUp(0)) {
				Apply(0, position, TouchPhase.Ended);
			}
			else if (Input.GetMouseButton(0)) {
				Apply(0, position, TouchPhase.Moved);
			}
		}

		void Apply(int _fingerId, Vector2 _position, TouchPhase _phase) {
			m_seenFingers.Add(_fingerId);
			TouchInformation ti;
			m_active.TryGetValue(_fingerId, out ti);

			if (_phase == TouchPhase.Began || ti == null) {
				if (ti != null) {
					// A new start on a finger still held ends the old touch first.
					End(ti, ti.m_endPosition);
				}
				if (_phase == TouchPhase.Ended || _phase == TouchPhase.Canceled) {
					return;
				}
				ti = new TouchInformation(m_nextId++, _fingerId, _position, Time.time);
				m_active[_fingerId] = ti;
				m_started.Add(ti);
				return;
			}

			if (_phase == TouchPhase.Ended || _phase == TouchPhase.Canceled) {
				End(ti, _position);
				return;
			}

			ti.MoveTo(_position, Time.time, Time.deltaTime);
			m_updated.Add(ti);
		}

		void End(TouchInformation _ti, Vector2 _position) {
			_ti.End(_position, Time.time, Time.deltaTime);
			m_active.Remove(_ti.m_fingerId);
			m_ended.Add(_ti);
		}
	}
}
