// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which
// isn't here: only the members that the menu's scripts call, plus Engine, the host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class GameObject
    {
        public string name;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        /// <summary>
        /// As in the engine, a MonoBehaviour's Awake runs when it is added to an active object, or
        /// else when its object is first activated.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is Transform added)
            {
                components.Remove(transform);
                transform = added;
            }
            components.Add(component);
            if (activeSelf) { (component as MonoBehaviour)?.Wake(); }
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) { foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) { behaviour.Wake(); } }
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public class RectTransform : Transform { }

    public class AudioSource : Component
    {
        // There is no sound device: the source only keeps whether it plays and whether it is muted.
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class WaitForSeconds
    {
        public readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        private bool awoken;

        internal void Wake()
        {
            if (awoken) { return; }
            awoken = true;
            GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        /// <summary>
        /// Runs the named IEnumerator method of this behaviour, private ones too, up to its first
        /// yield; Engine.Step resumes it.
        /// </summary>
        public void StartCoroutine(string methodName, object value)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Engine.Start((IEnumerator)method.Invoke(this, new[] { value }));
        }
    }

    /// <summary>
    /// Not part of Unity's API: the host's loop. Each Step is one frame; it resumes the coroutines
    /// (and the tweens, which run as coroutines) that are due.
    /// </summary>
    public static class Engine
    {
        private class Routine
        {
            public IEnumerator Steps;
            public float Due;
        }

        public static float Time;
        private static readonly List<Routine> routines = new List<Routine>();

        internal static void Start(IEnumerator steps)
        {
            Routine routine = new Routine { Steps = steps };
            routines.Add(routine);
            Resume(routine);
        }

        public static void Step(float deltaTime)
        {
            Time += deltaTime;
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.Due <= Time) { Resume(routine); }
            }
        }

        private static void Resume(Routine routine)
        {
            if (!routine.Steps.MoveNext()) { routines.Remove(routine); return; }
            routine.Due = Time + ((routine.Steps.Current as WaitForSeconds)?.Seconds ?? 0.0f);
        }
    }

    /// <summary>
    /// Saved as key=value lines in a text file, written on each change. Path is the file, in the
    /// working directory unless pointed elsewhere.
    /// </summary>
    public static class PlayerPrefs
    {
        public static string Path = "PlayerPrefs.txt";

        private static Dictionary<string, int> Read()
        {
            if (!File.Exists(Path)) { return new Dictionary<string, int>(); }
            return File.ReadAllLines(Path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }

        public static bool HasKey(string key) { return Read().ContainsKey(key); }

        public static int GetInt(string key) { return Read().TryGetValue(key, out int value) ? value : 0; }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(Path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        public static void Quit() { Environment.Exit(0); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>No scenes are written here: LoadScene says which build index was asked for and keeps it.</summary>
    public static class SceneManager
    {
        public static int LoadedBuildIndex = -1;

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadedBuildIndex = sceneBuildIndex;
            Console.WriteLine("SceneManager: loading the scene of build index " + sceneBuildIndex);
        }
    }
}
