// Stand-in for the Unity engine: the members the game's scripts call, with no renderer, and a
// small face (Engine) through which the host builds scenes and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }

    public class Image : Behaviour { public Sprite sprite; }

    public class Slider : Behaviour { public float minValue, maxValue, value; }

    public class Button : Behaviour { public Events.UnityEvent onClick = new Events.UnityEvent(); }
}

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public override string ToString() { return string.Format("({0}, {1}, {2})", x, y, z); }
    }

    public struct Quaternion { public static Quaternion identity; }

    public class Object
    {
        public string name;

        /// <summary>An active copy of a prefab in the scene, its components copied.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, only the original's own components are copied, each by a shallow
            // MemberwiseClone, and no children; the copy starts as a root and the rotation
            // argument is not used.
            GameObject copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
                copy.Add((Component)component.MemberwiseClone());
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject gameObject { get { return this; } }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() { return Add(new T()); }

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            if (Engine.scene.Contains(this))
                Engine.Send(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        }

        public T GetComponentInParent<T>() where T : Component
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
        }

        /// <summary>
        /// A message that no component defines is skipped silently in this stub; Unity's default
        /// requires a receiver and logs an error.
        /// </summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
                Engine.Send(component, methodName);
        }

        /// <summary>"A/B/C" is an active object C whose parent is B, whose parent is A.</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            return Engine.scene.FirstOrDefault(o =>
            {
                Transform t = o.transform;
                for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
                    if (t == null || t.gameObject.name != names[i])
                        return false;
                return true;
            });
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

        public T GetComponentInParent<T>() where T : Component { return gameObject.GetComponentInParent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// SetParent(null) throws here, where Unity moves the object to the root.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null)
                parent.children.Remove(this);
            parent = newParent;
            newParent.children.Add(this);
        }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(string methodName)
        {
            Coroutine coroutine = new Coroutine { owner = this, name = methodName, routine = (IEnumerator)Engine.Send(this, methodName) };
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
        }

        public void StopCoroutine(string methodName) { Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName); }
    }

    internal class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal double resumeAt;

        internal void Step()
        {
            if (!routine.MoveNext())
                Engine.coroutines.Remove(this);
            else
                resumeAt = Engine.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Canvas : Behaviour { public string sortingLayerName = "Default"; }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour { public Sprite sprite; }

    public class Rigidbody2D : Component { public float gravityScale = 1; }

    public class Animator : Behaviour
    {
        public void SetTrigger(string name) { Debug.Log(gameObject.name + " animates " + name); }
    }

    public class AudioSource : Behaviour
    {
        public void Play() { Debug.Log(gameObject.name + " plays its sound"); }
    }

    public static class AudioListener { public static float volume = 1; }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // This stub takes the first enabled Camera of any object; Unity picks an enabled
            // camera tagged MainCamera.
            get { return Engine.scene.SelectMany(o => o.components).OfType<Camera>().FirstOrDefault(c => c.enabled); }
        }

        /// <summary>There is no renderer: screen and world points are the same.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class Input { public static Vector3 mousePosition; }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output rather than Unity's log, which is how the tests read log lines
        /// from the captured console.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Time
    {
        public static float timeScale = 1;

        /// <summary>
        /// Every frame lasts exactly FrameSeconds scaled, 0.01 at timeScale 0.5, while Unity's
        /// varies with real frame time.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameSeconds * timeScale; } }
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static string loadedLevelName = "";

        /// <summary>The scene changes once the frame that asked for it is over.</summary>
        public static void LoadLevel(string name)
        {
            if (Engine.builders.ContainsKey(name) || Engine.LevelBuilder != null && Regex.IsMatch(name, @"^\d+-\d+$"))
                Engine.pending = name;
            else
                Debug.Log("Scene '" + name + "' is not in the build");
        }
    }

    /// <summary>Kept in one file, read at first use and written by Save.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                return prefs;
            }
        }

        /// <summary>
        /// A key stored by SetString throws FormatException here unless it parses as an int; Unity
        /// returns the default on a type mismatch.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return Prefs.ContainsKey(key) ? int.Parse(Prefs[key]) : defaultValue; }

        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }

        public static string GetString(string key, string defaultValue = "") { return Prefs.ContainsKey(key) ? Prefs[key] : defaultValue; }

        public static void SetString(string key, string value) { Prefs[key] = value; }

        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save() { File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value)); }
    }

    /// <summary>The host's face: scene builders, frames and seconds.</summary>
    public static class Engine
    {
        public const float FrameSeconds = 0.02f;
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string pending;
        internal static double time;

        /// <summary>Builds the scenes named like "1-4".</summary>
        public static Action<string> LevelBuilder;

        public static IEnumerable<GameObject> Objects { get { return scene.ToArray(); } }

        public static void Register(string name, Action build) { builders[name] = build; }

        /// <summary>A GameObject kept out of the scene, for Instantiate to copy.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            scene.Remove(prefab);
            return prefab;
        }

        public static void Run(double seconds)
        {
            for (double frames = Math.Round(seconds / FrameSeconds); frames > 0; frames--)
                Frame();
        }

        public static void Frame()
        {
            if (pending != null)
                Load();
            time += (double)FrameSeconds * Time.timeScale;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate runs exactly once per frame while time moves, whereas Unity may run it
            // zero or several times per frame.
            if (Time.timeScale > 0)
                Message("FixedUpdate");
            Message("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
                if (coroutines.Contains(coroutine) && time >= coroutine.resumeAt - 1e-9)
                    coroutine.Step();
            Message("OnGUI");
        }

        private static void Load()
        {
            string name = pending;
            pending = null;
            scene.Clear();
            coroutines.Clear();
            Application.loadedLevelName = name;
            Debug.Log("Scene " + name + " loaded");
            if (builders.ContainsKey(name))
                builders[name]();
            else
                LevelBuilder(name);
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return scene.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
        }

        private static void Message(string methodName)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                Send(behaviour, methodName);
        }

        /// <summary>Calls a message by name, whatever its access; a script's exception is logged, as Unity does.</summary>
        internal static object Send(Component target, string methodName)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return method == null ? null : method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
                return null;
            }
        }
    }
}
