// Stand-in for the Unity engine: the vectors, rects and maths that the scripts use.
namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 up => new Vector2(0, 1);
		public float magnitude => MathF.Sqrt(x * x + y * y);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;
		public static float Angle(Vector2 from, Vector2 to)
		{
			float d = from.magnitude * to.magnitude;
			return d < 1e-15f ? 0 : MathF.Acos(Math.Clamp((from.x * to.x + from.y * to.y) / d, -1f, 1f)) * 180 / MathF.PI;
		}
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => MathF.Sqrt(Dot(this, this));
		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => $"({x + 0:0.##}, {y + 0:0.##}, {z + 0:0.##})";
	}

	/// <summary>x and y are the top left corner in GUI space.</summary>
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Vector2 center => new Vector2(x + width / 2, y + height / 2);
		public bool Contains(Vector2 p) => p.x >= x && p.x < x + width && p.y >= y && p.y < y + height;
		public override string ToString() => $"({x:0.#}, {y:0.#}, {width:0.#} x {height:0.#})";
	}

	/// <summary>Holds only the rotation that GUIUtility.RotateAroundPivot adds, in degrees.</summary>
	public struct Matrix4x4
	{
		public float rotation;
	}

	public static class Mathf
	{
		public static float Round(float f) => MathF.Round(f);
		public static float Abs(float f) => MathF.Abs(f);
		/// <summary>
		/// The tolerance here is a fixed 1e-6, whereas Unity's grows with the larger of the two
		/// magnitudes.
		/// </summary>
		public static bool Approximately(float a, float b) => MathF.Abs(a - b) < 1e-6f;
	}

	public struct Color
	{
		/// <summary>
		/// This gives a Color with no channels, where Unity's green is opaque green (0, 1, 0, 1).
		/// </summary>
		public static Color green => new Color();
	}

	public enum TextAnchor { MiddleCenter }
}
