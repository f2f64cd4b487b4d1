// Stand-in for the Unity engine: a plain scene, frame loop and input with only the members the
// game's scripts call. No physics, rendering or animation playback; Engine is driven by example/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Gone(Object o) => (object)o == null || o.dead;

        /// <summary>
        /// Only a GameObject can be copied here. A component passed in gives null to Clone, which
        /// then throws; Unity instead copies the component's whole object and returns the copied
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Clone(original as GameObject, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Clone(original as GameObject, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return (T)(Object)copy;
        }

        // Copies the object, its components' public fields and its children into the scene.
        static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
            copy.activeSelf = original.activeSelf;
            foreach (Component c in original.components)
            {
                Type type = c.GetType();
                Component n = type == typeof(Transform) ? copy.transform : copy.Add((Component)Activator.CreateInstance(type));
                // Copies public fields only, and as they are, so a reference into the original's
                // own tree still points at the original. Unity also copies serialized private
                // fields and redirects such references to the copy.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                    f.SetValue(n, f.GetValue(c));
            }
            copy.transform.SetParent(parent);
            foreach (Transform child in original.transform.children)
                Clone(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// Takes the object out at once, not at the end of the frame as in Unity. A component
        /// passed in is left alone, where Unity removes it.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!(o is GameObject g) || g.dead)
                return;
            g.transform.SetParent(null);
            foreach (GameObject x in g.Tree().ToList())
            {
                x.dead = true;
                Engine.objects.Remove(x);
                x.components.ForEach(c => c.dead = true);
            }
            Engine.routines.RemoveAll(r => r.owner.dead);
        }

        public static void Destroy(Object o, float t) => Engine.Run(o, DestroyLater(o, t));

        static IEnumerator DestroyLater(Object o, float t)
        {
            yield return new WaitForSeconds(t);
            Destroy(o);
        }

        public static T[] FindObjectsOfType<T>() =>
            Engine.objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;
        internal bool active => activeSelf && (transform.parent == null || transform.parent.gameObject.active);

        public GameObject(string name)
        {
            this.name = name;
            Add(new Transform());
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.active);

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        // A RectTransform takes the place of the plain Transform, as in Unity.
        internal Component Add(Component c)
        {
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Includes inactive children, unlike Unity, whose default skips them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(o => o.components.OfType<T>()).ToArray();
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));
        public void SetActive(bool value) => activeSelf = value;

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                found |= Engine.Call(b, methodName, value);
            // Unity logs this case as an error; here it is an ordinary log line.
            if (!found)
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
    }

    public class Transform : Component
    {
        /// <summary>
        /// A world position stored on its own: moving a parent does not move its children, as it
        /// would in Unity.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = new Quaternion { w = 1f };
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent { get => parentTransform; set => SetParent(value); }

        public void SetParent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => position; set => position = new Vector3(value.x, value.y, position.z); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public void Invoke(string methodName, float time) => StartCoroutine(Later(methodName, time));

        IEnumerator Later(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName, null);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// The engine's own loop, which the Unity player runs: the scene's objects, the frames, the
    /// coroutines and the scene loads. SceneManager.LoadScene asks the builder for a scene by name.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        static Action<string> build;
        static int frame;
        public static string scene { get; private set; }

        public static void Start(Action<string> builder, string firstScene)
        {
            build = builder;
            PlayerPrefs.Load();
            Social.Active = null;
            Load(firstScene);
        }

        internal static void Load(string name)
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToList())
                Object.Destroy(o);
            scene = name;
            Time.timeSinceLevelLoad = 0f;
            build(name);
            Starts();
        }

        // Takes an object and its children out of the scene, as a prefab: it gets no messages.
        public static GameObject Prefab(GameObject o)
        {
            foreach (GameObject x in o.Tree())
                objects.Remove(x);
            return o;
        }

        public static void Click(float x, float y, bool touch)
        {
            Input.position = new Vector3(x, y, 0f);
            Input.click = !touch;
            Input.touchCount = touch ? 1 : 0;
        }

        public static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            Starts();
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (!b.dead && b.started)
                    Call(b, "Update", null);
            foreach (Routine r in routines.ToArray())
                if (!r.owner.dead && r.frame < frame && Time.time >= r.at)
                    Step(r);
            Input.click = false;
            Input.touchCount = 0;
        }

        static void Starts()
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>())
                if (!b.dead && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
        }

        internal static bool Call(MonoBehaviour b, string methodName, object value)
        {
            MethodInfo m = b.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            m?.Invoke(b, m.GetParameters().Length > 0 ? new[] { value } : null);
            return m != null;
        }

        internal static void Run(Object owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, routine = routine };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (r.routine.MoveNext())
            {
                r.at = Time.time + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0f);
                r.frame = frame;
            }
            else
                routines.Remove(r);
        }

        internal class Routine
        {
            public Object owner;
            public IEnumerator routine;
            public float at;
            public int frame;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 forward = new Vector3(0f, 0f, 1f);
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1f;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 d = target - current;
            float m = d.magnitude;
            return m <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / m);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float s = (float)Math.Sin(angle * Math.PI / 360.0);
            return new Quaternion { x = axis.x * s, y = axis.y * s, z = axis.z * s, w = (float)Math.Cos(angle * Math.PI / 360.0) };
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public static float Abs(float f) => Math.Abs(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    // What the example feeds in lasts one frame.
    public static class Input
    {
        internal static bool click;
        internal static Vector3 position;
        public static int touchCount { get; internal set; }
        public static Vector3 mousePosition => position;
        public static bool GetMouseButtonDown(int button) => click && button == 0;
        /// <summary>
        /// The index is ignored and the phase is always Began, where Unity gives that touch's
        /// current phase.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Began, position = position };
    }

    // An orthographic camera on a screen of pixelWidth by pixelHeight.
    public class Camera : Component
    {
        public float orthographicSize = 5f;
        public int pixelWidth = 960;
        public int pixelHeight = 540;

        /// <summary>
        /// Gives the first camera in the scene, where Unity looks for an enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 2f * orthographicSize / pixelHeight;
            return transform.position + new Vector3((p.x - pixelWidth / 2f) * unit, (p.y - pixelHeight / 2f) * unit, p.z);
        }
    }

    // A prefab for each file in the Resources folder beside the program.
    public static class Resources
    {
        /// <summary>
        /// Only checks for a .png file and returns an empty object named by the path, where Unity
        /// loads the asset itself from the build.
        /// </summary>
        public static Object Load(string path) =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? Engine.Prefab(new GameObject(path)) : null;
    }

    // Kept in memory; Save writes them to a file that the next start reads back.
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> prefs;

        internal static void Load() =>
            prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();

        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static int GetInt(string key) => prefs.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void Save() => File.WriteAllLines(file, prefs.Select(p => p.Key + "=" + p.Value));
    }

    public class Animator : Component
    {
        public void SetTrigger(string name) => Debug.Log("[animation] " + gameObject.name + ": " + name);
    }

    // The sound device: what plays shows in the output.
    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, since nothing here ends a clip; in Unity it turns false
        /// when the clip finishes.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Debug.Log("[sound] " + name);
        }

        public void Stop()
        {
            if (isPlaying)
                Debug.Log("[sound] " + name + " stops");
            isPlaying = false;
        }
    }

    public class Sprite : Object { }
    public class Collider2D : Component { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        /// <summary>
        /// Throws while Active is null, as it is after Engine.Start, where Unity's Social.Active
        /// falls back to a default platform.
        /// </summary>
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string id, double progress, Action<bool> callback) => Active.ReportProgress(id, progress, callback);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string id, double progress, Action<bool> callback);
    }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        /// <summary>
        /// The mode is ignored and the scene is replaced at once. Unity loads it at the next frame
        /// and keeps the old scene for Additive.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.Load(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public Sprite sprite; }

    public class Button : Component
    {
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() => calls.ToList().ForEach(c => c());
        }
    }
}
