// Stand-in for the Unity engine: vectors, rounding, random numbers, time, input and the yield instructions.
using System;
using System.Collections.Generic;

namespace UnityEngine;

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

    public Vector3(float x, float y, float z = 0f)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public static float Distance(Vector3 a, Vector3 b)
    {
        var d = a - b;
        return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
    }

    // Steps at most maxDistanceDelta toward target, landing exactly on it once within reach.
    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        float distance = Distance(current, target);
        return distance <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / distance);
    }
}

public static class Mathf
{
    public static int CeilToInt(float f) => (int)Math.Ceiling(f);
}

public struct Quaternion
{
    public static Quaternion identity => new Quaternion();
}

public static class Random
{
    static System.Random random = new();

    /// <summary>
    /// This can never give 1, as NextDouble excludes it, while Unity's Random.value can return 1.
    /// </summary>
    public static float value => (float)random.NextDouble();

    public static void InitState(int seed) => random = new System.Random(seed);

    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Time
{
    internal static double now;

    /// <summary>
    /// Fixed at 1/60 s, while Unity's deltaTime is the measured length of the last frame.
    /// </summary>
    public static float deltaTime => 1f / 60f;
}

public static class Input
{
    internal static HashSet<string> held = new();

    public static bool GetKey(string name) => held.Contains(name);
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class WaitForEndOfFrame
{
}
