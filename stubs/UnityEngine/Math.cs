// Stand-in for Unity's math types (Vector2, Vector3, Quaternion, Matrix4x4, Color, Mathf, Random), written from the game's calls.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float this[int i]
        {
            // Any index other than 0 or 1 reads and writes z here; Unity's Vector3 throws
            // IndexOutOfRangeException for indexes outside 0 to 2.
            get => i == 0 ? x : i == 1 ? y : z;
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        static Quaternion Axis(Vector3 axis, float degrees)
        {
            var s = (float)Math.Sin(degrees * Math.PI / 360);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(degrees * Math.PI / 360));
        }

        // Unity's order: z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            Axis(Vector3.up, y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);

        // Looks along forward with the world's up, as Transform.LookAt(point) does.
        public static Quaternion LookRotation(Vector3 forward) =>
            Euler(-(float)(Math.Asin(Math.Clamp(forward.normalized.y, -1f, 1f)) * 180 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public Vector3 eulerAngles
        {
            get
            {
                float m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y), m12 = 2 * (y * z - w * x);
                float m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z);
                return new Vector3(Deg(Math.Asin(Math.Clamp(-m12, -1f, 1f))), Deg(Math.Atan2(m02, m22)), Deg(Math.Atan2(m10, m11)));
            }
        }

        static float Deg(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Matrix4x4
    {
        float[] m;

        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            var r = new float[16];
            for (int c = 0; c < 3; c++)
            {
                var axis = new Vector3();
                axis[c] = scale[c];
                axis = rotation * axis;
                for (int i = 0; i < 3; i++) r[i * 4 + c] = axis[i];
                r[c * 4 + 3] = position[c];
            }
            r[15] = 1;
            return new Matrix4x4 { m = r };
        }

        // The inverse of TRS(position, rotation, scale).
        public static Matrix4x4 InverseTRS(Vector3 position, Quaternion rotation, Vector3 scale)
        {
            var r = new float[16];
            for (int i = 0; i < 3; i++)
            {
                var axis = new Vector3();
                axis[i] = 1;
                axis = rotation * axis / scale[i];
                for (int c = 0; c < 3; c++) r[i * 4 + c] = axis[c];
                r[i * 4 + 3] = -(axis.x * position.x + axis.y * position.y + axis.z * position.z);
            }
            r[15] = 1;
            return new Matrix4x4 { m = r };
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    public static class Random
    {
        /// <summary>
        /// A fixed seed of 1 gives the same numbers on every run, and Engine.Clear reseeds it;
        /// Unity starts from a random seed.
        /// </summary>
        internal static System.Random Source = new System.Random(1);
        public static int Range(int min, int max) => min >= max ? min : Source.Next(min, max);
        /// <summary>
        /// max is never returned here, as NextDouble stays below 1; Unity's float Range includes
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)Source.NextDouble() * (max - min);
    }
}
