// Stand-in for the BezierPath curve helper: cubic Bézier curves through 3n+1 control points, sampled into drawing points.
using System.Collections.Generic;
using UnityEngine;

public class BezierPath {
	public int SEGMENTS_PER_CURVE = 8;

	List<Vector3> m_controlPoints = new List<Vector3>();

	/// <summary>Points 3i..3i+3 make curve i; each curve's end is the next one's start.</summary>
	public void SetControlPoints(List<Vector3> newControlPoints) {
		m_controlPoints = new List<Vector3>(newControlPoints);
	}

	/// <summary>SEGMENTS_PER_CURVE evenly spaced samples per curve (t = i / SEGMENTS_PER_CURVE, i below it), then the last control point.</summary>
	public List<Vector3> GetDrawingPoints0() {
		List<Vector3> points = new List<Vector3>();
		int curves = (m_controlPoints.Count - 1) / 3;
		for (int c = 0; c < curves; c++) {
			for (int i = 0; i < SEGMENTS_PER_CURVE; i++) {
				float t = i / (float)SEGMENTS_PER_CURVE;
				points.Add(CalculateBezierPoint(t, m_controlPoints[3 * c], m_controlPoints[3 * c + 1], m_controlPoints[3 * c + 2], m_controlPoints[3 * c + 3]));
			}
		}
		if (m_controlPoints.Count > 0) {
			points.Add(m_controlPoints[curves > 0 ? 3 * curves : m_controlPoints.Count - 1]);
		}
		return points;
	}

	static Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3) {
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}
}
