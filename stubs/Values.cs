// A plain stand-in for the Unity engine, not the engine: its values, time, input, logging, attributes
// and yield instructions, with only the members the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public float magnitude => Mathf.Sqrt(Dot(this, this));
    public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    /// <summary>
    /// A critically damped spring toward the target that keeps its velocity between calls.
    /// </summary>
    public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
    {
        var omega = 2 / Math.Max(0.0001f, smoothTime);
        var x = omega * Time.deltaTime;
        var decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
        var change = current - target;
        var temp = (currentVelocity + omega * change) * Time.deltaTime;
        currentVelocity = (currentVelocity - omega * temp) * decay;
        return target + (change + temp) * decay;
    }

    public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
}

public struct Quaternion
{
    /// <summary>
    /// The stub's identity carries no components at all, unlike Unity's identity, which is the
    /// rotation (0, 0, 0, 1).
    /// </summary>
    public static Quaternion identity => new Quaternion();
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1)
    {
        this.r = r;
        this.g = g;
        this.b = b;
        this.a = a;
    }

    public static Color white => new Color(1, 1, 1);
    public static Color green => new Color(0, 1, 0);
    public static Color red => new Color(1, 0, 0);
    public static Color yellow => new Color(1, 1, 0);

    public static Color Lerp(Color a, Color b, float t)
    {
        t = Math.Clamp(t, 0, 1);
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }

    public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
}

public static class Mathf
{
    public const float Deg2Rad = (float)Math.PI / 180;
    public static float Sin(float f) => (float)Math.Sin(f);
    public static float Cos(float f) => (float)Math.Cos(f);
    public static float Sqrt(float f) => (float)Math.Sqrt(f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
}

public static class Random
{
    private static readonly System.Random Source = new System.Random();

    public static float Range(float min, float max) => min + (float)Source.NextDouble() * (max - min);

    /// <summary>
    /// The maximum is excluded.
    /// </summary>
    public static int Range(int min, int max) => min < max ? Source.Next(min, max) : min;
}

public static class Time
{
    /// <summary>
    /// The frame's length times timeScale.
    /// </summary>
    public static float deltaTime { get; internal set; }
    public static float time { get; internal set; }
    public static float realtimeSinceStartup { get; internal set; }
    public static float timeScale { get; set; } = 1;
}

public static class Input
{
    public static bool GetKeyDown(string name) => Host.Down.Contains(name);
    public static bool GetMouseButtonDown(int button) => Host.Down.Contains("mouse " + button);
}

public static class Debug
{
    public static void Log(object message) => Host.Print("Log: " + message);
    public static void LogError(object message) => Host.Print("Error: " + message);
}

public static class Gizmos
{
    /// <summary>
    /// Drawn in the editor only: nothing here.
    /// </summary>
    public static void DrawWireSphere(Vector3 center, float radius)
    {
    }
}

public struct LayerMask
{
    private static readonly List<string> Names = new() { "Default" };

    /// <summary>
    /// A name not seen before gets the next free layer.
    /// </summary>
    public static int NameToLayer(string layerName)
    {
        // A name not yet listed is added and gets the next index, so this stub never returns -1 as
        // Unity does for an undefined layer. GetMask therefore sets a bit for any name it is
        // given.
        if (!Names.Contains(layerName))
            Names.Add(layerName);
        return Names.IndexOf(layerName);
    }

    public static int GetMask(params string[] layerNames) =>
        layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
}

public class ScriptableObject : Object
{
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class WaitForSecondsRealtime
{
    internal readonly float seconds;
    public WaitForSecondsRealtime(float time) => seconds = time;
}

public class WaitUntil
{
    internal readonly Func<bool> predicate;
    public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
}

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName, menuName;
}

public class TextAreaAttribute : Attribute
{
}

public class TooltipAttribute : Attribute
{
    public TooltipAttribute(string tooltip)
    {
    }
}

public class SpaceAttribute : Attribute
{
    public SpaceAttribute(float height)
    {
    }
}
