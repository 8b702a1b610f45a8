// Stand-in for the game engine's math types (vectors, quaternions, colours, Mathf, Random), written
// from the scripts' calls; it is not the engine.
using System;

namespace UnityEngine {

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public static Vector3 one { get { return new Vector3(1, 1, 1); } }
    public static Vector3 up { get { return new Vector3(0, 1, 0); } }
    public static Vector3 down { get { return new Vector3(0, -1, 0); } }

    public float magnitude { get { return MathF.Sqrt(Dot(this, this)); } }
    public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static Vector3 operator *(float d, Vector3 a) { return a * d; }
    public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

    public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
        Vector3 gap = target - current;
        float distance = gap.magnitude;
        return distance <= maxDistanceDelta || distance == 0 ? target : current + gap / distance * maxDistanceDelta;
    }

    internal static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
    internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
    internal static Vector3 Cross(Vector3 a, Vector3 b) {
        return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    }

    /// <summary>
    /// Trailing zeros are dropped here, so (1, 0, 0) prints as "(1, 0, 0)", where Unity prints a
    /// fixed number of decimals.
    /// </summary>
    public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
}

public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public void Normalize() { float m = MathF.Sqrt(x * x + y * y); if(m > 1e-5f) { x /= m; y /= m; } }
    public static float Distance(Vector2 a, Vector2 b) { return MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
}

/// <summary>Rotations as the engine defines them: Euler(x, y, z) applies z, then x, then y.</summary>
public struct Quaternion {
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

    public static Quaternion Euler(float x, float y, float z) {
        return Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);
    }

    static Quaternion Axis(Vector3 axis, float degrees) {
        float half = degrees * Mathf.Deg2Rad / 2, s = MathF.Sin(half);
        return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
    }

    public Vector3 eulerAngles {
        get {
            float ex = MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1f, 1f));
            float ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
            float ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
            return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
        }
    }

    static float Degrees(float radians) { return ((radians * Mathf.Rad2Deg) % 360 + 360) % 360; }

    static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

    internal Quaternion normalized {
        get { float m = MathF.Sqrt(Dot(this, this)); return new Quaternion(x / m, y / m, z / m, w / m); }
    }

    public static float Angle(Quaternion a, Quaternion b) {
        float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
        return dot > 1 - 1e-6f ? 0 : 2 * MathF.Acos(dot) * Mathf.Rad2Deg;
    }

    public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
        float angle = Angle(from, to);
        return angle == 0 ? to : Slerp(from, to, Math.Min(1f, maxDegreesDelta / angle));
    }

    static Quaternion Slerp(Quaternion a, Quaternion b, float t) {
        float dot = Dot(a, b);
        if(dot < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); dot = -dot; }
        float wa = 1 - t, wb = t;
        if(dot < 0.9995f) {
            float theta = MathF.Acos(dot), sin = MathF.Sin(theta);
            wa = MathF.Sin(wa * theta) / sin;
            wb = MathF.Sin(wb * theta) / sin;
        }
        return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb).normalized;
    }

    internal static Quaternion Inverse(Quaternion q) {
        float n = Dot(q, q);
        return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) {
        return new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static Vector3 operator *(Quaternion q, Vector3 v) {
        Vector3 u = new Vector3(q.x, q.y, q.z);
        Vector3 t = Vector3.Cross(u, v) * 2;
        return v + t * q.w + Vector3.Cross(u, t);
    }
}

public struct Color {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public static Color red { get { return new Color(1, 0, 0, 1); } }
    public static Color black { get { return new Color(0, 0, 0, 1); } }
    public static Color white { get { return new Color(1, 1, 1, 1); } }

    public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }

    /// <summary>
    /// Prints channels as 0 to 255 without alpha, as "(255,0,0)" for red, where Unity prints RGBA
    /// as fractions.
    /// </summary>
    public override string ToString() {
        return string.Format("({0},{1},{2})", Mathf.RoundToInt(r * 255), Mathf.RoundToInt(g * 255), Mathf.RoundToInt(b * 255));
    }
}

public struct Color32 {
    public byte r, g, b, a;

    public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public static class Mathf {
    internal const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

    public static float Sin(float f) { return MathF.Sin(f); }
    public static float Abs(float f) { return Math.Abs(f); }
    public static float Min(float a, float b) { return Math.Min(a, b); }
    public static int CeilToInt(float f) { return (int)MathF.Ceiling(f); }
    internal static int RoundToInt(float f) { return (int)MathF.Round(f); }
    internal static float Clamp01(float t) { return Math.Clamp(t, 0f, 1f); }
    public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

    public static float MoveTowards(float current, float target, float maxDelta) {
        return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
    }
}

public static class Random {
    /// <summary>
    /// With the fixed seed 0, every run draws the same numbers, unlike Unity, which seeds its
    /// generator differently each run.
    /// </summary>
    internal static System.Random generator = new System.Random(0);

    public static float value { get { return (float)generator.NextDouble(); } }
    public static int Range(int min, int max) { return generator.Next(min, max); }
    public static float Range(float min, float max) { return min + value * (max - min); }

    public static Vector3 insideUnitSphere {
        get {
            Vector3 v;
            do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while(v.magnitude > 1);
            return v;
        }
    }
}
}
