// Stand-in for the Unity engine (UnityEngine), written for this project: the object model, the
// frame loop with its host side, time, input, logging, files and JSON, as far as src/ calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.scene.SelectMany(g => g.components).OfType<T>().ToArray();

        // src/ destroys only materials, which hold no engine memory here, so nothing is freed.
        public static void Destroy(Object obj)
        {
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                behaviour.Send("Awake");
                behaviour.Send("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                Send(value ? "OnEnable" : "OnDisable");
            }
        }

        // Unity's messages are private methods of the script, called by name.
        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            Coroutine.running.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => Coroutine.running.Remove(coroutine);
    }

    public class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        private readonly IEnumerator routine;
        internal float resumeAt;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        // Runs to the next yield; a coroutine stopped meanwhile is no longer in running and stays out.
        internal void Step()
        {
            if (!routine.MoveNext()) running.Remove(this);
            else resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0f);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object { }

    public class Texture2D : Object { }

    public class ExecuteInEditMode : Attribute { }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Each frame sets it to 1 / Host.frameRate, unlike Unity, where it is the measured length
        /// of the last frame.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> down = new HashSet<string>();

        /// <summary>
        /// An axis never set gives 0, unlike Unity, which throws an ArgumentException for an axis
        /// not defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        public static bool GetMouseButtonDown(int button) => down.Contains("Mouse" + button);

        // Host side: an axis stays held until set again; a button (Jump, Mouse0) is down for the next frame.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void PressButton(string buttonName) => down.Add(buttonName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Application
    {
        /// <summary>
        /// Writable and taken from the working directory, unlike Unity, where it is read-only and
        /// set by the player.
        /// </summary>
        public static string dataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions plain = new JsonSerializerOptions { IncludeFields = true };
        private static readonly JsonSerializerOptions pretty = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        /// <summary>
        /// System.Text.Json writes public properties as well as public fields, unlike Unity's
        /// JsonUtility, which writes serializable fields only.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint = false) =>
            JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, plain);
    }

    public static class RenderSettings
    {
        public static float fogDensity { get; set; }
    }

    // Host side: the player's frame loop, for the example and the tests.
    public static class Host
    {
        public static int frameRate = 60;
        private static double clock;

        // Starts what was added since the last frame, updates every enabled behaviour, then resumes
        // the coroutines that are due.
        public static void Frame()
        {
            Time.deltaTime = 1f / frameRate;
            clock += 1.0 / frameRate;
            Time.time = (float)clock;
            List<Behaviour> behaviours = Object.FindObjectsOfType<Behaviour>().ToList();
            foreach (Behaviour behaviour in behaviours.Where(b => b.enabled && !b.started).ToList())
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (Behaviour behaviour in behaviours.Where(b => b.enabled))
            {
                behaviour.Send("Update");
            }
            foreach (Coroutine coroutine in Coroutine.running.Where(c => c.resumeAt <= Time.time).ToList())
            {
                if (Coroutine.running.Contains(coroutine)) coroutine.Step();
            }
            Input.down.Clear();
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds * frameRate); frames > 0; frames--) Frame();
        }

        public static void Reset()
        {
            GameObject.scene.Clear();
            Coroutine.running.Clear();
            Input.axes.Clear();
            Input.down.Clear();
            clock = 0;
            Time.time = 0;
        }
    }
}
