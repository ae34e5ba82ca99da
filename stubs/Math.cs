// Stand-in for Unity's maths types (Vector2, Vector3, Quaternion, Mathf, Color), as the game's scripts use them.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Kept as wrapped Euler angles, so eulerAngles returns exactly the angles given, modulo 360,
	/// and default(Quaternion) is the identity. Unity stores x, y, z, w, may return another
	/// equivalent triple, and its default is all zeros.
	/// </summary>
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => (x, y, z).GetHashCode();
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	/// <summary>A rotation kept as its Euler angles in degrees, each in [0, 360).</summary>
	public struct Quaternion
	{
		Vector3 angles;
		public static Quaternion identity => new Quaternion();
		public Vector3 eulerAngles => angles;
		public static Quaternion Euler(float x, float y, float z) =>
			new Quaternion { angles = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
		public static Quaternion Euler(Vector3 v) => Euler(v.x, v.y, v.z);
		static float Wrap(float a) => ((a % 360) + 360) % 360;
	}

	public static class Mathf
	{
		// Unity rounds a half to the even neighbour: 0.5 gives 0, 1.5 gives 2.
		public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red => new Color(1, 0, 0);
	}
}
