// Stand-in for Unity's player loop (Engine, the stand-in's own entry for hosts and tests), Time, Input, Screen, Debug, Gizmos and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Object> Doomed = new List<Object>();

        // One frame: Start, physics, Update, due Invokes, then the frame's Destroy calls; the frame's touches and keys end with it.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var behaviours = GameObject.All.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in behaviours)
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            Physics.Step(deltaTime);
            foreach (var b in behaviours)
                if (b.started && b.isActiveAndEnabled)
                    b.Call("Update");
            foreach (var i in MonoBehaviour.Invokes.Where(i => i.time <= Time.time).ToArray())
            {
                MonoBehaviour.Invokes.Remove(i);
                if (i.target != null) i.target.Call(i.method);
            }
            foreach (var o in Doomed.ToArray())
                if (o is GameObject g && g != null) g.Kill();
            Doomed.Clear();
            Input.touches = new Touch[0];
            Input.keysDown.Clear();
        }

        // Unloads the scene as quitting does (OnDisable, then PlayerPrefs are saved) and starts the clock again.
        public static void Clear()
        {
            foreach (var g in GameObject.All.Where(g => g.transform.parent == null).ToArray())
                g.Kill();
            MonoBehaviour.Invokes.Clear();
            Doomed.Clear();
            Physics.Contacts.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Input.touches = new Touch[0];
            Input.acceleration = Input.mousePosition = Vector3.zero;
            Random.Source = new System.Random(1);
            PlayerPrefs.Save();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { C = 99, F = 102 }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // The host sets touches and keys for one frame; acceleration and mousePosition stay until set again.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static int touchCount => touches.Length;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Screen
    {
        public static int width = 960, height = 640;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    // The editor draws gizmos; the stand-in has no renderer.
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    // Kept in the file named by PLAYERPREFS (PlayerPrefs.txt by default), one key=value a line.
    public static class PlayerPrefs
    {
        public static string Path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
        static Dictionary<string, int> data;

        static Dictionary<string, int> Data => data ??= File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static void Save() => File.WriteAllLines(Path, Data.Select(p => p.Key + "=" + p.Value));
        public static void DeleteAll() => data = new Dictionary<string, int>();
    }
}
