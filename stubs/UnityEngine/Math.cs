// Stand-in for the Unity engine's value types and maths (vectors, colours, rects, rays, Mathf,
// Random).
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }

        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

        public override bool Equals(object o) { return o is Vector3 v && this == v; }

        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }

        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
    }

    /// <summary>
    /// Holds its Euler angles; the stand-in does no rotation maths.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

        /// <summary>
        /// Colours compare exactly, channel by channel, in this stub, unlike Unity, which treats
        /// colours as equal when they differ by only a tiny amount.
        /// </summary>
        public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }

        public static bool operator !=(Color x, Color y) { return !(x == y); }

        public override bool Equals(object o) { return o is Color c && this == c; }

        public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }

    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

        public static implicit operator Color32(Color c) { return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a)); }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }

        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

    }

    public static class Random
    {
        static readonly System.Random _random = new System.Random();

        /// <summary>
        /// The upper bound is exclusive.
        /// </summary>
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }

        /// <summary>
        /// The upper bound is inclusive.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
    }
}
