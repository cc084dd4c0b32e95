// Stand-in for Unity 4's engine math: Quaternion (left-handed, degrees, Euler order Z, X, Y).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		// Degrees, each in 0..360, as Unity.
		public Vector3 eulerAngles
		{
			get { return MakePositive(ToEulerRad(this) * Mathf.Rad2Deg); }
			set { this = Euler(value); }
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		// As Unity: the conjugate (rotations are unit quaternions).
		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag <= 1e-6f)
			{
				return identity;
			}
			double half = angle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin(half) / mag;
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		// Unity's order: z first, then x, then y.
		internal static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		internal static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		// The shortest turn taking one direction to the other (worked in double, so that it holds up to nearly
		// opposite directions).
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			double fromLength = Math.Sqrt((double)fromDirection.x * fromDirection.x + (double)fromDirection.y * fromDirection.y + (double)fromDirection.z * fromDirection.z);
			double toLength = Math.Sqrt((double)toDirection.x * toDirection.x + (double)toDirection.y * toDirection.y + (double)toDirection.z * toDirection.z);
			if (fromLength < Vector3.kEpsilon || toLength < Vector3.kEpsilon)
			{
				return identity;
			}
			double fx = fromDirection.x / fromLength, fy = fromDirection.y / fromLength, fz = fromDirection.z / fromLength;
			double tx = toDirection.x / toLength, ty = toDirection.y / toLength, tz = toDirection.z / toLength;
			double cx = fy * tz - fz * ty, cy = fz * tx - fx * tz, cz = fx * ty - fy * tx;
			double w = 1.0 + fx * tx + fy * ty + fz * tz;
			if (w < 1e-6 && cx * cx + cy * cy + cz * cz < 1e-12)
			{
				// Opposite: half a turn about an axis normal to from, the one Unity takes (from x the axis of from's
				// smallest component).
				double ax = Math.Abs(fx), ay = Math.Abs(fy), az = Math.Abs(fz);
				Vector3 other = ax < ay && ax < az ? Vector3.right : ay < az ? Vector3.up : Vector3.forward;
				Vector3 axis = Vector3.Cross(new Vector3((float)fx, (float)fy, (float)fz), other).normalized;
				return new Quaternion(axis.x, axis.y, axis.z, 0f);
			}
			double length = Math.Sqrt(cx * cx + cy * cy + cz * cz + w * w);
			return new Quaternion((float)(cx / length), (float)(cy / length), (float)(cz / length), (float)(w / length));
		}

		// The rotation whose forward is forward and whose up is as near upwards as can be; as Unity, identity for a
		// zero forward and the shortest turn from Vector3.forward when upwards is parallel to forward.
		internal static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 zAxis = forward.normalized;
			if (zAxis == Vector3.zero)
			{
				return identity;
			}
			Vector3 xAxis = Vector3.Cross(upwards, zAxis);
			if (xAxis.magnitude < Vector3.kEpsilon)
			{
				return FromToRotation(Vector3.forward, zAxis);
			}
			xAxis.Normalize();
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			return FromBasis(xAxis, yAxis, zAxis);
		}

		internal static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		// Normalized lerp, t clamped to 0..1, taking the short way round.
		public static Quaternion Lerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			float sign = Dot(from, to) < 0f ? -1f : 1f;
			return Normalize(new Quaternion(
				from.x + t * (sign * to.x - from.x),
				from.y + t * (sign * to.y - from.y),
				from.z + t * (sign * to.z - from.z),
				from.w + t * (sign * to.w - from.w)));
		}

		// lhs * rhs applies rhs first, then lhs.
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f, y2 = rotation.y * 2f, z2 = rotation.z * 2f;
			float xx = rotation.x * x2, yy = rotation.y * y2, zz = rotation.z * z2;
			float xy = rotation.x * y2, xz = rotation.x * z2, yz = rotation.y * z2;
			float wx = rotation.w * x2, wy = rotation.w * y2, wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}

		internal static Quaternion Normalize(Quaternion q)
		{
			float mag = (float)Math.Sqrt(Dot(q, q));
			if (mag < Vector3.kEpsilon)
			{
				return identity;
			}
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		// The rotation taking the x, y and z axes to the given orthonormal axes.
		static Quaternion FromBasis(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
		{
			float trace = xAxis.x + yAxis.y + zAxis.z;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				return Normalize(new Quaternion((yAxis.z - zAxis.y) / s, (zAxis.x - xAxis.z) / s, (xAxis.y - yAxis.x) / s, 0.25f * s));
			}
			if (xAxis.x > yAxis.y && xAxis.x > zAxis.z)
			{
				float s = (float)Math.Sqrt(1f + xAxis.x - yAxis.y - zAxis.z) * 2f;
				return Normalize(new Quaternion(0.25f * s, (yAxis.x + xAxis.y) / s, (zAxis.x + xAxis.z) / s, (yAxis.z - zAxis.y) / s));
			}
			if (yAxis.y > zAxis.z)
			{
				float s = (float)Math.Sqrt(1f + yAxis.y - xAxis.x - zAxis.z) * 2f;
				return Normalize(new Quaternion((yAxis.x + xAxis.y) / s, 0.25f * s, (zAxis.y + yAxis.z) / s, (zAxis.x - xAxis.z) / s));
			}
			else
			{
				float s = (float)Math.Sqrt(1f + zAxis.z - xAxis.x - yAxis.y) * 2f;
				return Normalize(new Quaternion((zAxis.x + xAxis.z) / s, (zAxis.y + yAxis.z) / s, 0.25f * s, (xAxis.y - yAxis.x) / s));
			}
		}

		// The rotation matrix (rotation = Y * X * Z) taken apart into angles in radians: y first, then x and z
		// from what is left once y is undone, so that the three always give the rotation back; at x = +-90
		// (gimbal lock) z is 0 and y takes the whole turn, as Unity.
		static Vector3 ToEulerRad(Quaternion q)
		{
			float m00 = 1f - 2f * (q.y * q.y + q.z * q.z);
			float m01 = 2f * (q.x * q.y - q.w * q.z);
			float m02 = 2f * (q.x * q.z + q.w * q.y);
			float m12 = 2f * (q.y * q.z - q.w * q.x);
			float m20 = 2f * (q.x * q.z - q.w * q.y);
			float m21 = 2f * (q.y * q.z + q.w * q.x);
			float m22 = 1f - 2f * (q.x * q.x + q.y * q.y);
			double y;
			if (Math.Sqrt(m02 * m02 + m22 * m22) < 1e-5)
			{
				y = m12 < 0f ? Math.Atan2(m01, m00) : Math.Atan2(-m01, m00);
			}
			else
			{
				y = Math.Atan2(m02, m22);
			}
			double sy = Math.Sin(y), cy = Math.Cos(y);
			double x = Math.Atan2(-m12, sy * m02 + cy * m22);
			double z = Math.Atan2(sy * m21 - cy * m01, cy * m00 - sy * m20);
			return new Vector3((float)x, (float)y, (float)z);
		}

		static Vector3 MakePositive(Vector3 euler)
		{
			return new Vector3(MakePositive(euler.x), MakePositive(euler.y), MakePositive(euler.z));
		}

		// Unity's fudge: a hair below zero stays as it is, rather than becoming nearly 360.
		static float MakePositive(float angle)
		{
			const float negativeFlip = -0.005729578f;
			if (angle < negativeFlip)
			{
				return angle + 360f;
			}
			if (angle > 360f + negativeFlip)
			{
				return angle - 360f;
			}
			return angle + 0f; // no -0
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
		}
	}
}
