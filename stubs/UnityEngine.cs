// Stand-in for the Unity engine: a scene of GameObjects that Player runs frame by frame, with the
// engine members that these scripts call. Player is the host's side: levels, the scene and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Player
    {
        public static readonly List<Action> levels = new List<Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        // Runs frames until Time.time has moved on by seconds, one frame at least.
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            do
            {
                foreach (var g in objects.ToArray())
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        if (b && g.activeSelf && !b.started)
                        {
                            b.started = true;
                            Call(b, "Start");
                        }
                        if (b && g.activeSelf)
                            Call(b, "Update");
                    }
                var waiting = routines;
                routines = new List<(MonoBehaviour, IEnumerator, float)>();
                foreach (var r in waiting.Where(r => r.owner))
                    if (Time.time < r.until)
                        routines.Add(r);
                    else
                        Step(r.owner, r.routine);
                objects.RemoveAll(g => !g);
                // Every frame adds exactly 0.05 to Time.time however long it really took, whereas
                // Unity uses the measured frame time.
                Time.time += 0.05f;
            } while (Time.time < end);
        }

        internal static void Call(object target, string name)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(target, null);
                    return;
                }
            }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            var wait = routine.Current as WaitForSeconds;
            routines.Add((owner, routine, wait == null ? 0 : Time.time + wait.seconds));
        }
    }

    public class Object
    {
        internal bool destroyed, kept;

        static bool Alive(Object o) => !(o is null || o.destroyed || o is Component c && c.gameObject.destroyed);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a) ? a : null, Alive(b) ? b : null);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        /// <summary>
        /// The object reads as null at once, whereas Unity destroys it only at the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object o) => o.destroyed = true;
        /// <summary>
        /// LoadLevelAsync checks only a GameObject's own flag, so a component passed here does not
        /// keep its GameObject, as it would in Unity.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => o.kept = true;
        /// <summary>
        /// Components on inactive GameObjects count here, whereas Unity's FindObjectOfType skips
        /// inactive objects.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object =>
            Player.objects.Where(g => g).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string name;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Player.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in require.types)
                    if (!components.Any(t.IsInstanceOfType))
                        AddComponent(t);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // Awake runs here even on an inactive GameObject, whereas Unity waits until that
            // GameObject becomes active.
            Player.Call(c, "Awake");
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public static void print(object message) => Debug.Log(message);
        public void StartCoroutine(IEnumerator routine) => Player.Step(this, routine);
    }

    public class ScriptableObject : Object { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type[] types;
        public RequireComponent(params Type[] types) => this.types = types;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// The values are kept in memory only, whereas Unity saves them to disk between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) ? (string)v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static int loadedLevel { get; private set; }
        public static string streamingAssetsPath => Directory.CreateDirectory("StreamingAssets").FullName;

        // Destroys what the loaded level made, bar what DontDestroyOnLoad keeps, and builds the level again.
        public static void LoadLevelAsync(int index)
        {
            foreach (var g in Player.objects.Where(g => !g.kept))
                Object.Destroy(g);
            Player.objects.RemoveAll(g => !g);
            loadedLevel = index;
            // The level is built synchronously before this returns, unlike Unity, which loads it
            // in the background.
            Player.levels[index]();
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action listeners;
        public void AddListener(Action listener) => listeners += listener;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Networking
{
    // A real HTTP GET, done by the time the constructor returns.
    public class WWW
    {
        static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient();
        public readonly string error;
        public readonly byte[] bytes;

        public WWW(string url)
        {
            try
            {
                var response = client.GetAsync(url).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode)
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }
}
