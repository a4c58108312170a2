using UnityEngine;

/// <summary>
/// One finger's touch from its start to its end. Positions are in input coordinates (origin bottom-left);
/// ScreenPosition gives the GUI coordinates (origin top-left).
/// </summary>
public class TouchInformation {
	public enum ESwipeDirection {
		None, Left, Right, Up, Down
	}

	/// <summary>
	/// A tap lasts at most this many seconds...
	/// </summary>
	const float kTapMaxTime = 0.5f;

	/// <summary>
	/// ...and moves at most this many inches from its start.
	/// </summary>
	const float kTapMaxDistance = 0.25f;

	/// <summary>
	/// A swipe moves at least this many inches from its start, mostly along one axis...
	/// </summary>
	const float kSwipeMinDistance = 0.5f;

	/// <summary>
	/// ...within this many seconds.
	/// </summary>
	const float kSwipeMaxTime = 1f;

	/// <summary>
	/// The radius in inches of the move pad that TouchIndicator draws around the touch's start (its m_padSize of 0.5,
	/// drawn 2 * m_padSize * dpi wide); the horizontal axis is full there.
	/// </summary>
	const float kPadRadius = 0.5f;

	/// <summary>
	/// Share of the coasting speed lost per second after the finger has left.
	/// </summary>
	const float kCoastFriction = 3f;

	/// <summary>
	/// Unique per touch, increasing; key mappings bind to it.
	/// </summary>
	public int m_id;
	public int m_fingerId;
	public Vector2 m_startPosition;
	public Vector2 m_endPosition;
	float m_startTime;
	float m_endTime;

	/// <summary>
	/// The finger's last motion in pixels per second; zero once it holds still.
	/// </summary>
	Vector2 m_velocity;

	public TouchInformation(int _id, int _fingerId, Vector2 _position, float _time) {
		m_id = _id;
		m_fingerId = _fingerId;
		m_startPosition = _position;
		m_endPosition = _position;
		m_startTime = _time;
		m_endTime = _time;
	}

	/// <summary>
	/// True once the finger has left the screen.
	/// </summary>
	public bool IsDead { get; private set; }

	/// <summary>
	/// The current position in GUI coordinates (y from the top).
	/// </summary>
	public Vector2 ScreenPosition {
		get { return new Vector2(m_endPosition.x, Screen.height - m_endPosition.y); }
	}

	float Duration {
		get { return m_endTime - m_startTime; }
	}

	/// <summary>
	/// A finished touch that was short and stayed near its start.
	/// </summary>
	public bool IsTap {
		get {
			return IsDead && Duration <= kTapMaxTime
				&& (m_endPosition - m_startPosition).magnitude <= kTapMaxDistance * UIHelpers.Dpi;
		}
	}

	/// <summary>
	/// Moves the touch on to a new position, at the given time.
	/// </summary>
	public void MoveTo(Vector2 _position, float _time, float _deltaTime) {
		Vector2 delta = _position - m_endPosition;
		// Holding still ends the motion, so a finger that stops before leaving does not coast.
		if (_deltaTime > 0) {
			m_velocity = delta / _deltaTime;
		}
		m_endPosition = _position;
		m_endTime = _time;
	}

	/// <summary>
	/// Ends the touch at its last position; the last motion is kept for Extrapolate.
	/// </summary>
	public void End(Vector2 _position, float _time, float _deltaTime) {
		if (_position != m_endPosition) {
			MoveTo(_position, _time, _deltaTime);
		}
		m_endTime = _time;
		IsDead = true;
	}

	/// <summary>
	/// The direction of a swipe: the main axis of the move from the start; None when the move is too short or too
	/// slow for a swipe.
	/// </summary>
	public ESwipeDirection GetSwipeDirection() {
		Vector2 move = m_endPosition - m_startPosition;
		if (move.magnitude < kSwipeMinDistance * UIHelpers.Dpi || Duration > kSwipeMaxTime) {
			return ESwipeDirection.None;
		}
		if (Mathf.Abs(move.x) >= Mathf.Abs(move.y)) {
			return move.x > 0 ? ESwipeDirection.Right : ESwipeDirection.Left;
		}
		return move.y > 0 ? ESwipeDirection.Up : ESwipeDirection.Down;
	}

	/// <summary>
	/// -1 (left) to 1 (right) from the sideways offset to the start, full at the pad's radius.
	/// </summary>
	public float GetHorizontalAxis() {
		float offset = m_endPosition.x - m_startPosition.x;
		return Mathf.Clamp(offset / (kPadRadius * UIHelpers.Dpi), -1f, 1f);
	}

	/// <summary>
	/// The position, in GUI coordinates, carried on by the finger's last motion over one frame. With _advance the
	/// touch moves there and the motion slows down, so calling it every frame coasts to a stop.
	/// </summary>
	public Vector2 Extrapolate(bool _advance) {
		Vector2 position = m_endPosition + m_velocity * Time.deltaTime;
		if (_advance) {
			m_endPosition = position;
			m_velocity *= Mathf.Max(0f, 1f - kCoastFriction * Time.deltaTime);
		}
		return new Vector2(position.x, Screen.height - position.y);
	}
}
