// Stand-in for Unity's Quaternion (UnityEngine), written from the game's callers.
// Unity's conventions: left-handed, Y up, Euler angles in degrees applied Z, then X, then Y.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		// identity, Inverse, AngleAxis and eulerAngles are for the Transform stand-in.
		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double dHalf = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(dHalf);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(dHalf));
		}

		// Rotates about Z, then X, then Y (all in degrees).
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		// Degrees, each in 0..360; the inverse of Euler.
		public Vector3 eulerAngles
		{
			get
			{
				Quaternion q = Normalized(this);
				double x = q.x, y = q.y, z = q.z, w = q.w;
				double m12 = 2.0 * (y * z - w * x);
				double m02 = 2.0 * (x * z + w * y);
				double m22 = 1.0 - 2.0 * (x * x + y * y);
				double m10 = 2.0 * (x * y + w * z);
				double m11 = 1.0 - 2.0 * (x * x + z * z);
				double m00 = 1.0 - 2.0 * (y * y + z * z);
				double m20 = 2.0 * (x * z - w * y);
				double dCosX = Math.Sqrt(m10 * m10 + m11 * m11);
				double dX = Math.Atan2(-m12, dCosX);
				double dY, dZ;
				if (dCosX > 3e-4) {
					dY = Math.Atan2(m02, m22);
					dZ = Math.Atan2(m10, m11);
				} else {
					// Looking (nearly) straight up or down: Y and Z turn about the same axis, Z is left 0.
					dY = Math.Atan2(-m20, m00);
					dZ = 0.0;
				}
				return new Vector3(Wrap360(dX), Wrap360(dY), Wrap360(dZ));
			}
		}

		// Looks along forward with Vector3.up as up.
		public static Quaternion LookRotation(Vector3 forward)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(Vector3.up, f);
			if (r.magnitude < 1e-6f) r = Vector3.right;
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);

			// Rotation matrix with columns r, u, f.
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float fTrace = m00 + m11 + m22;
			Quaternion q;
			if (fTrace > 0f) {
				float s = (float)Math.Sqrt(fTrace + 1f) * 2f;
				q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			} else if (m00 > m11 && m00 > m22) {
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			} else if (m11 > m22) {
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			} else {
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return Normalized(q);
		}

		// t is clamped to 0..1; takes the short way round and normalizes the result.
		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f)
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			return Normalized(new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t,
				a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
		}

		// a * b applies b first, then a.
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// Rotates v. A zero quaternion (new Quaternion()) leaves v as it is.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}

		private static Quaternion Normalized(Quaternion q)
		{
			float fMag = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			if (fMag < 1e-6f) return identity;
			return new Quaternion(q.x / fMag, q.y / fMag, q.z / fMag, q.w / fMag);
		}

		private static float Wrap360(double dRad)
		{
			double dDeg = dRad * 180.0 / Math.PI + 0.0;
			dDeg %= 360.0;
			if (dDeg < 0.0) dDeg += 360.0;
			float f = (float)dDeg;
			return f >= 360f ? 0f : f;
		}
	}
}
