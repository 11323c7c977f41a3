// Stand-in for the Unity engine's maths types: only the members the game's scripts call, with
// Unity's conventions (clamped Lerp, == within 1e-5, Euler angles in degrees, int Range max excluded).
using System;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 zero { get { return new Vector2(0, 0); } }

	public static Vector2 Lerp(Vector2 a, Vector2 b, float t) {
		t = Mathf.Clamp01(t);
		return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
	}

	public static float Distance(Vector2 a, Vector2 b) { return Vector3.Distance(a, b); }
	public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
	public static bool operator ==(Vector2 a, Vector2 b) { return (Vector3)a == (Vector3)b; }
	public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
	public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
		t = Mathf.Clamp01(t);
		return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}

	public static float Distance(Vector3 a, Vector3 b) {
		Vector3 d = a - b;
		return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static bool operator ==(Vector3 a, Vector3 b) { return Distance(a, b) < 1e-5f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	static Quaternion Axis(float degrees, int axis) {
		double half = degrees * Math.PI / 360;
		float s = (float)Math.Sin(half), c = (float)Math.Cos(half);
		return new Quaternion(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0, c);
	}

	// Unity's order: about z, then x, then y.
	public static Quaternion Euler(float x, float y, float z) { return Axis(y, 1) * Axis(x, 0) * Axis(z, 2); }
	public static Quaternion Euler(Vector3 angles) { return Euler(angles.x, angles.y, angles.z); }

	public Vector3 eulerAngles {
		get {
			double ex = Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
			double ey = Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
			double ez = Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
			return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
		}
	}

	static float Degrees(double radians) { return (float)((radians * 180 / Math.PI + 360) % 360); }

	static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

	// Takes the shorter way and normalises.
	public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
		t = Mathf.Clamp01(t);
		float sign = Dot(a, b) < 0 ? -1 : 1;
		Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t, a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
		float length = (float)Math.Sqrt(Dot(q, q));
		return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
	}

	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
			a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
	public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
}

public static class Mathf {
	public static float Round(float f) { return (float)Math.Round(f); }
	public static float Abs(float f) { return Math.Abs(f); }
	public static int Abs(int i) { return Math.Abs(i); }
	public static float Clamp01(float t) { return Math.Max(0, Math.Min(1, t)); }
	public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
}

public static class Random {
	static System.Random source = new System.Random();

	/// <summary>
	/// The sequence for a seed is System.Random's, not the one Unity gives for the same seed.
	/// </summary>
	public static void InitState(int seed) { source = new System.Random(seed); }
	/// <summary>
	/// NextDouble never returns 1, whereas Unity's Random.value can return both 0 and 1.
	/// </summary>
	public static float value { get { return (float)source.NextDouble(); } }
	public static int Range(int min, int max) { return max > min ? source.Next(min, max) : min; }
	/// <summary>
	/// So max is never returned here; Unity's float Range includes max.
	/// </summary>
	public static float Range(float min, float max) { return min + (max - min) * value; }
}
}
