// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI). Unity can't run here, so this holds the
// members the game's scripts call, with Unity's names and meanings, and beyond them (class Engine) only what
// the start (example/) needs to drive it: the scene list, loading a scene's objects and stepping frames.
// Nothing is drawn or heard: the start prints what a scene shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Sends no Awake or OnEnable in this stub, unlike Unity, which calls them here when the
        /// object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name, gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Behaviours that become active get Awake (the first time) and OnEnable; those that become inactive get OnDisable.
        public void SetActive(bool value)
        {
            var tree = Engine.Tree(this).ToList();
            var was = tree.Select(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            for (int i = 0; i < tree.Count && Engine.loaded; i++)
                if (was[i] != tree[i].activeInHierarchy)
                    foreach (var b in tree[i].GetComponents<MonoBehaviour>())
                        if (value) Engine.Enable(b);
                        else if (b.awake) Engine.Send(b, "OnDisable");
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        /// <summary>
        /// Kept apart from the parent's position, so moving a parent leaves its children in place;
        /// in Unity, position is in world space and children move with their parent.
        /// </summary>
        public Vector3 position { get; set; }
        public Vector3 eulerAngles { get; set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        /// <summary>
        /// Adds without wrapping, so angles can pass 360; Unity returns eulerAngles within 0 to
        /// 360.
        /// </summary>
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            eulerAngles = new Vector3((float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public override string ToString() => $"({x:0.0}, {y:0.0}, {z:0.0})";
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        static T Get<T>(string key, T missing) => prefs.TryGetValue(key, out var value) && value is T t ? t : missing;
        public static int GetInt(string key) => Get(key, 0);
        public static float GetFloat(string key) => Get(key, 0f);
        public static string GetString(string key) => Get(key, "");
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        // The scene asked for is loaded once the current frame is over.
        public static void LoadLevel(int index)
        {
            Console.WriteLine("LoadLevel: " + Engine.scenes[index].name);
            Engine.pending = index;
        }

        /// <summary>
        /// An unknown name gives index -1, and LoadLevel throws on it; Unity logs an error instead.
        /// </summary>
        public static void LoadLevel(string name) => LoadLevel(Engine.scenes.FindIndex(s => s.name == name));

        /// <summary>
        /// Returns an operation with no progress, and the load waits for the frame's end as with
        /// LoadLevel; Unity loads in the background.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            return new AsyncOperation();
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        public static void Quit()
        {
            Console.WriteLine("Quit");
            Engine.quit = true;
        }
    }

    public class AsyncOperation { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1, spatialBlend;
        public bool mute;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Plays nothing in this stub; Unity plays the clip once over the source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Material : Object { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    // Not Unity's API: what the start needs to play the Unity player's part.
    public static class Engine
    {
        public static List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static bool loaded;
        internal static int pending = -1;
        internal static Action nextFrame;
        internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        // Unloads the scene (OnDisable, pending Invokes and coroutines dropped), builds the one asked for,
        // then sends Awake and OnEnable to its active behaviours, then Start.
        public static void Load(int index)
        {
            // Sends no OnDestroy, which Unity sends to the objects of an unloaded scene.
            foreach (var b in Behaviours()) Send(b, "OnDisable");
            objects = new List<GameObject>();
            invokes.Clear();
            coroutines.Clear();
            loaded = false;
            pending = -1;
            Application.loadedLevel = index;
            scenes[index].build();
            loaded = true;
            foreach (var b in Behaviours()) if (!b.awake) Enable(b);
            StartAll();
        }

        // One frame: last frame's callbacks, Start for newly active behaviours, Update, coroutines, due Invokes,
        // then the scene asked for, if any.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var callbacks = nextFrame;
            nextFrame = null;
            callbacks?.Invoke();
            StartAll();
            foreach (var b in Behaviours()) Send(b, "Update");
            // A coroutine that yielded an AsyncOperation is never resumed here, while Unity
            // resumes it once the operation is done.
            foreach (var c in coroutines.ToList()) if (!(c.Current is AsyncOperation) && !c.MoveNext()) coroutines.Remove(c);
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(i);
                Send(i.behaviour, i.method);
            }
            if (pending >= 0) Load(pending);
        }

        static IEnumerable<MonoBehaviour> Behaviours() => objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>());

        static void StartAll()
        {
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                if (Send(b, "Start") is IEnumerator coroutine && coroutine.MoveNext()) coroutines.Add(coroutine);
            }
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awake) Send(b, "Awake");
            b.awake = true;
            Send(b, "OnEnable");
        }

        internal static object Send(MonoBehaviour b, string method) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal static IEnumerable<GameObject> Tree(GameObject g) =>
            new[] { g }.Concat(Enumerable.Range(0, g.transform.childCount).SelectMany(i => Tree(g.transform.GetChild(i).gameObject)));
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// A plain field here: Unity's Slider clamps the value to its range and raises
        /// onValueChanged.
        /// </summary>
        public float value;
    }
}
