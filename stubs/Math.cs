/*
 * Stand-in for the Unity engine's value types: Vector2, Vector3, Color and Mathf.
 */
using System;

namespace UnityEngine {
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero {
            get { return new Vector2(0, 0); }
        }

        /// <summary>
        /// Exact comparison here and for Vector3, unlike Unity, whose == on vectors treats values
        /// within a small tolerance as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(Vector2 a, Vector2 b) {
            return !(a == b);
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0);
        }

        public override bool Equals(object other) {
            return other is Vector2 v && this == v;
        }

        public override int GetHashCode() {
            return HashCode.Combine(x, y);
        }
    }

    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one {
            get { return new Vector3(1, 1, 1); }
        }

        /// <summary>
        /// Any axis other than 0 or 1 gives z here, unlike Unity, which throws for an index outside
        /// 0 to 2.
        /// </summary>
        public float this[int axis] {
            get { return axis == 0 ? x : axis == 1 ? y : z; }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 v, float f) {
            return new Vector3(v.x * f, v.y * f, v.z * f);
        }

        public static bool operator ==(Vector3 a, Vector3 b) {
            return a.x == b.x && a.y == b.y && a.z == b.z;
        }

        public static bool operator !=(Vector3 a, Vector3 b) {
            return !(a == b);
        }

        public override bool Equals(object other) {
            return other is Vector3 v && this == v;
        }

        public override int GetHashCode() {
            return HashCode.Combine(x, y, z);
        }
    }

    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white   { get { return new Color(1, 1, 1); } }
        public static Color black   { get { return new Color(0, 0, 0); } }
        public static Color blue    { get { return new Color(0, 0, 1); } }
        public static Color cyan    { get { return new Color(0, 1, 1); } }
        public static Color green   { get { return new Color(0, 1, 0); } }
        public static Color magenta { get { return new Color(1, 0, 1); } }
        public static Color red     { get { return new Color(1, 0, 0); } }
        /// <summary>
        /// Pure (1, 1, 0) here, unlike Unity, whose yellow is (1, 0.92, 0.016, 1).
        /// </summary>
        public static Color yellow  { get { return new Color(1, 1, 0); } }
        public static Color clear   { get { return new Color(0, 0, 0, 0); } }

        public static bool operator ==(Color c, Color d) {
            return c.r == d.r && c.g == d.g && c.b == d.b && c.a == d.a;
        }

        public static bool operator !=(Color c, Color d) {
            return !(c == d);
        }

        public override bool Equals(object other) {
            return other is Color c && this == c;
        }

        public override int GetHashCode() {
            return HashCode.Combine(r, g, b, a);
        }
    }

    public static class Mathf {
        public static int FloorToInt(float f) {
            return (int)Math.Floor(f);
        }
    }
}
