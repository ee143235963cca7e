// Stand-in for the Unity engine's maths: Vector2, Vector3, Quaternion, Color, Color32, Mathf and
// Random. Every Lerp and Slerp clamps t to 0..1, as in Unity. Quaternion hands on to System.Numerics.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Value types for the game's maths. Each quaternion operation rebuilds a System.Numerics
	/// quaternion from the four fields and copies the result back, and Random draws from one
	/// shared, unseeded System.Random.
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0.0f, 0.0f); }
		}

		public static Vector2 operator -(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x - b.x, a.y - b.y);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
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

		public static Vector3 zero
		{
			get { return new Vector3(0.0f, 0.0f, 0.0f); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0.0f, 1.0f, 0.0f); }
		}

		public static Vector3 right
		{
			get { return new Vector3(1.0f, 0.0f, 0.0f); }
		}

		public static Vector3 forward
		{
			get { return new Vector3(0.0f, 0.0f, 1.0f); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		/// <summary>
		/// Compares the components exactly, unlike Unity, whose Vector3 == also counts vectors a
		/// tiny distance apart as equal. Results that differ only by rounding are unequal here.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Vector3 v && this == v;
		}

		public override int GetHashCode()
		{
			return HashCode.Combine(x, y, z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		private Quaternion(System.Numerics.Quaternion q)
		{
			x = q.X;
			y = q.Y;
			z = q.Z;
			w = q.W;
		}

		private System.Numerics.Quaternion Numerics
		{
			get { return new System.Numerics.Quaternion(x, y, z, w); }
		}

		public static Quaternion identity
		{
			get { return new Quaternion(System.Numerics.Quaternion.Identity); }
		}

		/// <summary>
		/// The angle is in degrees.
		/// </summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			System.Numerics.Vector3 unit = System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(axis.x, axis.y, axis.z));
			return new Quaternion(System.Numerics.Quaternion.CreateFromAxisAngle(unit, angle * MathF.PI / 180.0f));
		}

		/// <summary>
		/// Turns z degrees about z, then x about x, then y about y, as in Unity.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return new Quaternion(System.Numerics.Quaternion.Slerp(a.Numerics, b.Numerics, Mathf.Clamp01(t)));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.Numerics * b.Numerics);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			System.Numerics.Vector3 turned = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), q.Numerics);
			return new Vector3(turned.X, turned.Y, turned.Z);
		}

		/// <summary>
		/// The x, y and z angles of Euler, each in degrees from 0 to 360.
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				float sinX = -2.0f * (y * z - w * x);

				if (MathF.Abs(sinX) > 0.9999f)
				{
					// Looking straight up or down, z and y turn about the same axis: y takes it all.
					float angleY = MathF.Atan2(-2.0f * (x * z - w * y), 1.0f - 2.0f * (y * y + z * z));
					return new Vector3(Degrees(MathF.CopySign(MathF.PI / 2.0f, sinX)), Degrees(angleY), 0.0f);
				}

				return new Vector3(Degrees(MathF.Asin(sinX)),
					Degrees(MathF.Atan2(2.0f * (x * z + w * y), 1.0f - 2.0f * (x * x + y * y))),
					Degrees(MathF.Atan2(2.0f * (x * y + w * z), 1.0f - 2.0f * (x * x + z * z))));
			}
		}

		private static float Degrees(float radians)
		{
			float degrees = radians * 180.0f / MathF.PI;
			return degrees < 0.0f ? degrees + 360.0f : degrees;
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
			return new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
		}

		/// <summary>
		/// Each byte over 255.
		/// </summary>
		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255.0f, c.g / 255.0f, c.b / 255.0f, c.a / 255.0f);
		}

		public override string ToString()
		{
			return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		internal static float Clamp01(float t)
		{
			return Math.Clamp(t, 0.0f, 1.0f);
		}
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		/// <summary>
		/// The upper bound is left out.
		/// </summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}
}
