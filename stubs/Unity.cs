// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): game objects,
// behaviours and their lifecycle, fixed-step frames, coroutines, scenes, prefs, input and the components
// the game uses. Engine is the host's side of it: it registers the scene builders and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action[] scenes = new Action[0];
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static int pending = -1;
        internal static AsyncOperation loadingOp;

        public static void Load(int index)
        {
            objects.Clear();
            routines.Clear();
            loadingOp = null;
            Application.loadedLevel = index;
            scenes[index]();
            foreach (GameObject go in objects.ToList())
            {
                if (go.activeInHierarchy)
                    go.Awaken();
            }
            // Unity runs Start before the scene's first frame takes input.
            StartAll();
        }

        static List<MonoBehaviour> Active() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();

        static void StartAll()
        {
            foreach (MonoBehaviour b in Active())
            {
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
        }

        public static void Frame()
        {
            Time.frame++;
            if (loadingOp != null && (loadingOp.progress += 0.1f) >= 1)
            {
                loadingOp.isDone = true;
                pending = loadingOp.scene;
            }
            StartAll();
            foreach (MonoBehaviour b in Active())
                b.Call("Update");
            foreach (Routine r in routines.ToList())
            {
                if (Time.time >= r.resume)
                    r.Step();
            }
            Input.pressed = KeyCode.None;
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Load(index);
            }
        }

        public static void Run(float seconds)
        {
            for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
                Frame();
        }

        public static void Reset()
        {
            PlayerPrefs.DeleteAll();
            pending = -1;
            Load(0);
        }

        public static void StartRoutine(IEnumerator routine)
        {
            Routine r = new Routine { routine = routine };
            r.Step();
        }
    }

    internal class Routine
    {
        public IEnumerator routine;
        public float resume;

        public void Step()
        {
            Engine.routines.Remove(this);
            if (!routine.MoveNext())
                return;
            resume = routine.Current is WaitForSeconds w ? Time.time + w.seconds - 0.001f : Time.time + Time.deltaTime;
            Engine.routines.Add(this);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        internal int scene;
    }

    public static class Time
    {
        internal static int frame;
        /// <summary>
        /// A fixed, settable step of 0.02 s here; in Unity, deltaTime is read-only and varies from
        /// frame to frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time => frame * deltaTime;
    }

    public static class Application
    {
        public static int loadedLevel;
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static KeyCode pressed;
        public static bool GetKeyDown(KeyCode key) => key == pressed;
    }

    public static class PlayerPrefs
    {
        public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) ? v as string ?? "" : "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + random.Next(1000001) / 1000000f * (max - min);
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public struct Vector3
    {
        public float x, y, z;
        public static Vector3 zero => new Vector3();
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public class Object
    {
        public string name;

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        public bool activeSelf = true;
        public int layer;
        public string tag = "Untagged";

        // Every transform here is a RectTransform, so UI objects and others are built alike.
        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            transform.parent = parent;
            parent?.children.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Matches the exact name only, while Unity's Find also accepts a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Deactivating calls no OnDisable here, unlike Unity, which calls it on each enabled
        /// behaviour.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
                Awaken();
        }

        internal void Awaken()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
                b.Call("OnEnable");
            }
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf)
                    child.gameObject.Awaken();
            }
        }

        /// <summary>
        /// A method that no behaviour has is skipped silently here, while Unity's SendMessage logs
        /// an error by default when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>())
                b.Call(methodName, value);
        }
    }

    /// <summary>
    /// A component's name field is separate and unset here, whereas in Unity a component's name is
    /// its game object's name.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent;
        public readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A field here, so position.y can be assigned in place; Unity's position is a property
        /// returning a copy, where that assignment would not compile.
        /// </summary>
        public Vector3 position;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Coroutines run until the next scene load here, while Unity stops a behaviour's
        /// coroutines when its object is deactivated or destroyed.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(routine);

        public static void print(object message) => Console.WriteLine(message);

        internal void Call(string methodName, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length)
                m.Invoke(this, args);
        }
    }

    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Material
    {
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioSource : Component
    {
        public void Play() => Console.WriteLine("sound " + gameObject.name);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.scenes.Length;

        public static void LoadScene(int index)
        {
            if (index < 0 || index >= Engine.scenes.Length)
                Console.WriteLine("error: no scene " + index);
            else
                Engine.pending = index;
        }

        public static AsyncOperation LoadSceneAsync(int index)
        {
            AsyncOperation op = new AsyncOperation { scene = index };
            if (index < 0 || index >= Engine.scenes.Length)
                Console.WriteLine("error: no scene " + index);
            else
                Engine.loadingOp = op;
            return op;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() => listeners.ToList().ForEach(l => l());
        }
    }
}
