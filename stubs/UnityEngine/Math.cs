// Stand-in for the Unity engine (UnityEngine): the value types and math helpers that the game's
// scripts call. Rotations are kept as Euler angles, which is all the scripts read back.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>
		/// The unsigned angle in degrees between the two directions; 0 when either is zero.
		/// </summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			double lengths = Math.Sqrt((from.x * from.x + from.y * from.y + from.z * from.z) * (to.x * to.x + to.y * to.y + to.z * to.z));
			if (lengths < 1e-15) {
				return 0.0f;
			}
			double cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
			return (float)(Math.Acos(Math.Clamp(cos, -1.0, 1.0)) * 180.0 / Math.PI);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Quaternion
	{
		private Vector3 mEuler;

		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}

		public static Quaternion Euler(Vector3 euler)
		{
			Quaternion rotation = new Quaternion();
			rotation.mEuler = euler;
			return rotation;
		}

		/// <summary>
		/// Each angle is given back between 0 and 360, as Unity does: a turn to -90 reads 270.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return new Vector3(normalize(mEuler.x), normalize(mEuler.y), normalize(mEuler.z)); }
		}

		private static float normalize(float angle)
		{
			float result = angle % 360.0f;
			return result < 0.0f ? result + 360.0f : result;
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Vector2 size
		{
			get { return new Vector2(width, height); }
		}

		public Vector2 center
		{
			get { return new Vector2(x + width / 2.0f, y + height / 2.0f); }
			set { x = value.x - width / 2.0f; y = value.y - height / 2.0f; }
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp(Color from, Color to, float t)
		{
			t = Math.Clamp(t, 0.0f, 1.0f);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public static class Mathf
	{
		public static int Min(int a, int b)
		{
			return Math.Min(a, b);
		}

		public static float Abs(float value)
		{
			return Math.Abs(value);
		}

		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * Math.Clamp(t, 0.0f, 1.0f);
		}
	}

	public static class Random
	{
		private static System.Random mGenerator = new System.Random();

		/// <summary>
		/// The maximum is excluded, as in Unity; when max is not above min, min comes back.
		/// </summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : mGenerator.Next(min, max);
		}
	}
}
