// Plain stand-in of Unity's math types for this game's code; not Unity. Rotations are handed on to System.Numerics.
using System;
using S = System.Numerics;

namespace UnityEngine
{
    /// <summary>
    /// Vectors, quaternions, colours and rects with Unity's member names, built as records of their
    /// lowercase fields; quaternion products, vector rotation, axis-angle, inverse, slerp and look
    /// rotation convert to System.Numerics types and back.
    /// </summary>
    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static float Distance(Vector2 a, Vector2 b) => (a - b).magnitude;

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    /// <summary>
    /// Equality here is the record's exact comparison of fields, unlike Unity, where == on two
    /// Vector3s is true when they lie within about 1e-5 of each other.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        internal S.Vector3 Numeric => new S.Vector3(x, y, z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public record struct Vector4(float x, float y, float z, float w)
    {
        public Vector4 normalized
        {
            get
            {
                // A zero vector gives NaN components here, unlike Unity, which returns the zero
                // vector.
                S.Vector4 n = S.Vector4.Normalize(new S.Vector4(x, y, z, w));
                return new Vector4(n.X, n.Y, n.Z, n.W);
            }
        }

        public override string ToString() => $"({x}, {y}, {z}, {w})";
    }

    public record struct Quaternion(float x, float y, float z, float w)
    {
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        S.Quaternion Numeric => new S.Quaternion(x, y, z, w);
        static Quaternion Of(S.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        // a * b turns by b, then by a.
        public static Quaternion operator *(Quaternion a, Quaternion b) => Of(a.Numeric * b.Numeric);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            S.Vector3 r = S.Vector3.Transform(v.Numeric, q.Numeric);
            return new Vector3(r.X, r.Y, r.Z);
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis) => Of(S.Quaternion.CreateFromAxisAngle(S.Vector3.Normalize(axis.Numeric), angle * Mathf.Deg2Rad));

        // Turns about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        public static Quaternion Inverse(Quaternion q) => Of(S.Quaternion.Inverse(q.Numeric));
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => Of(S.Quaternion.Slerp(a.Numeric, b.Numeric, Mathf.Clamp01(t)));

        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized, u = Vector3.Cross(f, r);
            return Of(S.Quaternion.CreateFromRotationMatrix(new S.Matrix4x4(r.x, r.y, r.z, 0, u.x, u.y, u.z, 0, f.x, f.y, f.z, 0, 0, 0, 0, 1)));
        }

        // The angles that Euler turns back into this rotation, each in 0..360.
        public Vector3 eulerAngles
        {
            get
            {
                double m12 = 2 * (y * z - w * x), m02 = 2 * (x * z + w * y), m22 = 1 - 2 * (x * x + y * y);
                double m10 = 2 * (x * y + w * z), m11 = 1 - 2 * (x * x + z * z), m00 = 1 - 2 * (y * y + z * z), m20 = 2 * (x * z - w * y);
                double ax = Math.Asin(Math.Clamp(-m12, -1, 1));
                bool locked = Math.Abs(m12) > 0.9999;
                double ay = locked ? Math.Atan2(-m20, m00) : Math.Atan2(m02, m22);
                double az = locked ? 0 : Math.Atan2(m10, m11);
                return new Vector3(Degrees(ax), Degrees(ay), Degrees(az));
            }
        }

        static float Degrees(double radians) => Mathf.Repeat((float)(radians * 180 / Math.PI), 360);
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        public static float Repeat(float t, float length) => Math.Clamp(t - Floor(t / length) * length, 0, length);

        // Turns the short way round.
        public static float LerpAngle(float a, float b, float t)
        {
            float d = Repeat(b - a, 360);
            return a + (d > 180 ? d - 360 : d) * Clamp01(t);
        }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
    }

    public record struct Rect(float x, float y, float width, float height)
    {
        public float xMin => x;
        public float yMin => y;
    }
}
