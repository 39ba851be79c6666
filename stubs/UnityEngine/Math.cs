// Stand-in for Unity's vectors, rotations, colours, bounds, layer masks and its Mathf and Random.
using System;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public float magnitude => Mathf.Sqrt(x * x + y * y);

    public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);

    public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
    {
        float distance = (target - current).magnitude;
        return distance <= maxDistanceDelta ? target : Vector3.Lerp(current, target, maxDistanceDelta / distance);
    }

    public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 up => new(0, 1, 0);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);

    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

    public static Quaternion identity => new(0, 0, 0, 1);

    public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

    static Quaternion Axis(float x, float y, float z, float degrees)
    {
        float half = degrees * Mathf.Deg2Rad / 2, sin = Mathf.Sin(half);
        return new(x * sin, y * sin, z * sin, Mathf.Cos(half));
    }

    public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x, a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
        return new(r.x, r.y, r.z);
    }
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public struct Bounds
{
    public Vector3 center, extents;

    public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

    public bool Contains(Vector3 point) => Mathf.Abs(point.x - center.x) <= extents.x && Mathf.Abs(point.y - center.y) <= extents.y && Mathf.Abs(point.z - center.z) <= extents.z;
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new() { value = value };
}

public static class Mathf
{
    public const float Rad2Deg = 57.29578f, Deg2Rad = 0.01745329f, Infinity = float.PositiveInfinity;

    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Sin(float f) => MathF.Sin(f);
    public static float Cos(float f) => MathF.Cos(f);
    public static float Abs(float f) => MathF.Abs(f);
    public static float Sqrt(float f) => MathF.Sqrt(f);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
}

public static class Random
{
    static readonly System.Random random = new();

    public static int Range(int min, int max) => random.Next(min, max);
    /// <summary>
    /// The float result here stays below max, since NextDouble is under 1, while Unity's float
    /// Range can return max itself.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}
