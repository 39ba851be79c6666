// Stand-in for Unity's time, log, resources, player prefs, audio, sprites, animators, quality levels and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public static class Time
{
    /// <summary>
    /// A fixed 1/60 second each frame, where Unity measures the real time of the last frame.
    /// </summary>
    public static float deltaTime = 1f / 60;
    public static float time { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Resources
{
    internal static readonly Dictionary<string, Object> assets = new();

    public static Object Load(string path) => assets[path];
}

public static class PlayerPrefs
{
    /// <summary>
    /// Prefs live only in memory and are lost at exit, whereas Unity keeps them between runs.
    /// </summary>
    static readonly Dictionary<string, object> prefs = new();

    public static bool HasKey(string key) => prefs.ContainsKey(key);
    public static int GetInt(string key) => prefs.TryGetValue(key, out object value) ? (int)value : 0;
    public static void SetInt(string key, int value) => prefs[key] = value;
    public static string GetString(string key) => prefs.TryGetValue(key, out object value) ? (string)value : "";
    public static void SetString(string key, string value) => prefs[key] = value;
    public static void DeleteAll() => prefs.Clear();
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    public AudioClip clip;
    public float volume = 1, pitch = 1;

    public void Play() { }
}

public static class AudioListener
{
    public static bool pause;
}

public class SpriteRenderer : Component
{
    public Color color;
}

public class Animator : Component
{
    readonly HashSet<string> bools = new();

    public void SetBool(string name, bool value) { if (value) bools.Add(name); else bools.Remove(name); }
    public bool GetBool(string name) => bools.Contains(name);
    public void Play(string stateName, int layer, float normalizedTime) { }
}

public static class QualitySettings
{
    static int level;

    public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
    public static int GetQualityLevel() => level;
    public static void SetQualityLevel(int index) => level = index;
}

public class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute { }

public class HideInInspector : Attribute { }

public class Header : Attribute
{
    public Header(string header) { }
}
