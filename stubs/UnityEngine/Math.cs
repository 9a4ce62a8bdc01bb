// Stand-in for the engine's math types (UnityEngine): only the members the scripts and the other
// stand-ins call. Angles are in degrees; Euler angles turn about z, then x, then y.
using System;

namespace UnityEngine {
	public static class Mathf {
		public static float Abs (float f) => Math.Abs (f);
		/// <summary>
		/// In this stub, a min above max makes Math.Clamp throw, while Unity's Mathf.Clamp returns
		/// one of the bounds.
		/// </summary>
		public static float Clamp (float value, float min, float max) => Math.Clamp (value, min, max);
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2 (0, 0);
		public void Normalize () {
			float m = MathF.Sqrt (x * x + y * y);
			if (m > 1e-5f) { x /= m; y /= m; } else x = y = 0;
		}
		/// <summary>
		/// Equality here is exact, whereas Unity's Vector2 == also counts vectors within a tiny
		/// distance of each other as equal.
		/// </summary>
		public static bool operator == (Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
		public static bool operator != (Vector2 a, Vector2 b) => !(a == b);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3 (0, 0, 0);
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 down => new Vector3 (0, -1, 0);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public float magnitude => MathF.Sqrt (x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator * (float d, Vector3 a) => a * d;
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);
		public static Vector3 Cross (Vector3 a, Vector3 b) => new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public static Vector3 MoveTowards (Vector3 from, Vector3 to, float step) {
			Vector3 way = to - from;
			return way.magnitude <= step ? to : from + way.normalized * step;
		}
		public override string ToString () => FormattableString.Invariant ($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion (0, 0, 0, 1);
		const float Rad = MathF.PI / 180;

		static Quaternion Axis (float deg, float ax, float ay, float az) {
			float s = MathF.Sin (deg * Rad / 2);
			return new Quaternion (ax * s, ay * s, az * s, MathF.Cos (deg * Rad / 2));
		}
		public static Quaternion Euler (float x, float y, float z) => Axis (y, 0, 1, 0) * Axis (x, 1, 0, 0) * Axis (z, 0, 0, 1);
		public static Quaternion Euler (Vector3 e) => Euler (e.x, e.y, e.z);

		public Vector3 eulerAngles {
			get {
				float ex = MathF.Asin (Math.Clamp (2 * (w * x - y * z), -1, 1));
				float ey = MathF.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				float ez = MathF.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3 (Wrap (ex / Rad), Wrap (ey / Rad), Wrap (ez / Rad));
			}
		}
		static float Wrap (float deg) => (deg % 360 + 360) % 360;

		/// <summary>Faces along forward with no roll (the up the scripts pass is always Vector3.up).</summary>
		public static Quaternion LookRotation (Vector3 forward, Vector3 upwards) => LookRotation (forward);
		public static Quaternion LookRotation (Vector3 forward) {
			Vector3 f = forward.normalized;
			return Euler (-MathF.Asin (f.y) / Rad, MathF.Atan2 (f.x, f.z) / Rad, 0);
		}

		public static Quaternion Inverse (Quaternion q) => new Quaternion (-q.x, -q.y, -q.z, q.w);

		public static Quaternion Slerp (Quaternion a, Quaternion b, float t) {
			t = Math.Clamp (t, 0, 1);
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0) { dot = -dot; b = new Quaternion (-b.x, -b.y, -b.z, -b.w); }
			float wa = 1 - t, wb = t;
			if (dot < 0.9995f) {
				float angle = MathF.Acos (dot), sin = MathF.Sin (angle);
				wa = MathF.Sin (wa * angle) / sin;
				wb = MathF.Sin (t * angle) / sin;
			}
			var q = new Quaternion (wa * a.x + wb * b.x, wa * a.y + wb * b.y, wa * a.z + wb * b.z, wa * a.w + wb * b.w);
			float m = MathF.Sqrt (q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion (q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion (
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			var u = new Vector3 (q.x, q.y, q.z);
			Vector3 t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}
}
