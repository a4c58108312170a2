// Stand-in for the UnityEngine API (engine stand-in): Matrix4x4, a 4x4 transformation matrix (column vectors, m[row, column]).
using System;

namespace UnityEngine {
	public struct Matrix4x4 {
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public static Matrix4x4 identity {
			get {
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public float this[int row, int column] {
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		// Column-major index, as the engine orders it.
		public float this[int index] {
			get {
				switch (index) {
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set {
				switch (index) {
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		// Translation, rotation and scale: scales first, then rotates, then translates.
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) {
			Vector3 r = q * new Vector3(s.x, 0f, 0f);
			Vector3 u = q * new Vector3(0f, s.y, 0f);
			Vector3 f = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = r.x; m.m01 = u.x; m.m02 = f.x; m.m03 = pos.x;
			m.m10 = r.y; m.m11 = u.y; m.m12 = f.y; m.m13 = pos.y;
			m.m20 = r.z; m.m21 = u.z; m.m22 = f.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		public Matrix4x4 inverse {
			get {
				float[] a = new float[16];
				for (int i = 0; i < 16; i++) {
					a[i] = this[i / 4, i % 4];
				}
				// Gauss-Jordan elimination with partial pivoting on the row-major copy a.
				float[] inv = new float[16];
				for (int i = 0; i < 4; i++) {
					inv[i * 4 + i] = 1f;
				}
				for (int c = 0; c < 4; c++) {
					int pivot = c;
					for (int r = c + 1; r < 4; r++) {
						if (Math.Abs(a[r * 4 + c]) > Math.Abs(a[pivot * 4 + c])) {
							pivot = r;
						}
					}
					if (Math.Abs(a[pivot * 4 + c]) < 1e-12f) {
						return zero;
					}
					if (pivot != c) {
						for (int k = 0; k < 4; k++) {
							float t = a[c * 4 + k]; a[c * 4 + k] = a[pivot * 4 + k]; a[pivot * 4 + k] = t;
							t = inv[c * 4 + k]; inv[c * 4 + k] = inv[pivot * 4 + k]; inv[pivot * 4 + k] = t;
						}
					}
					float d = a[c * 4 + c];
					for (int k = 0; k < 4; k++) {
						a[c * 4 + k] /= d;
						inv[c * 4 + k] /= d;
					}
					for (int r = 0; r < 4; r++) {
						if (r == c) {
							continue;
						}
						float f = a[r * 4 + c];
						if (f == 0f) {
							continue;
						}
						for (int k = 0; k < 4; k++) {
							a[r * 4 + k] -= f * a[c * 4 + k];
							inv[r * 4 + k] -= f * inv[c * 4 + k];
						}
					}
				}
				Matrix4x4 m = new Matrix4x4();
				for (int i = 0; i < 16; i++) {
					m[i / 4, i % 4] = inv[i];
				}
				return m;
			}
		}

		// A point under an affine matrix: translation applies, no divide.
		public Vector3 MultiplyPoint3x4(Vector3 v) {
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z + m03,
				m10 * v.x + m11 * v.y + m12 * v.z + m13,
				m20 * v.x + m21 * v.y + m22 * v.z + m23);
		}

		// A direction: rotation and scale only.
		public Vector3 MultiplyVector(Vector3 v) {
			return new Vector3(
				m00 * v.x + m01 * v.y + m02 * v.z,
				m10 * v.x + m11 * v.y + m12 * v.z,
				m20 * v.x + m21 * v.y + m22 * v.z);
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs) {
			Matrix4x4 m = new Matrix4x4();
			for (int r = 0; r < 4; r++) {
				for (int c = 0; c < 4; c++) {
					m[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
				}
			}
			return m;
		}

		public static Vector4 operator *(Matrix4x4 lhs, Vector4 v) {
			return new Vector4(
				lhs.m00 * v.x + lhs.m01 * v.y + lhs.m02 * v.z + lhs.m03 * v.w,
				lhs.m10 * v.x + lhs.m11 * v.y + lhs.m12 * v.z + lhs.m13 * v.w,
				lhs.m20 * v.x + lhs.m21 * v.y + lhs.m22 * v.z + lhs.m23 * v.w,
				lhs.m30 * v.x + lhs.m31 * v.y + lhs.m32 * v.z + lhs.m33 * v.w);
		}
	}
}
