// Stand-in for the Unity engine, which can't be had here: only the members that src/ calls, plus what
// the example needs to build scenes and run frames. It behaves as Unity does where the game relies on
// it (scene loading at the next frame, the script messages, Invoke in game time, PlayerPrefs on disk);
// it renders nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }
    }

    public class GameObject : Object
    {
        /// <summary>
        /// The objects of the loaded scene, in the order the scene's builder made them.
        /// </summary>
        public static readonly List<GameObject> SceneObjects = new List<GameObject>();

        readonly GameObject parent;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            this.parent = parent;
            SceneObjects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (parent == null || parent.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            return SceneObjects.Find(item => item.name == name && item.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// In a loaded scene, every script whose object this turns on gets Awake (the first time) and
        /// OnEnable; every script whose object this turns off gets OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            List<GameObject> wasActive = SceneObjects.FindAll(item => item.activeInHierarchy);
            activeSelf = value;
            if (SceneManager.building)
                return;
            foreach (GameObject item in SceneObjects.ToArray())
            {
                if (wasActive.Contains(item) == item.activeInHierarchy)
                    continue;
                foreach (MonoBehaviour script in item.GetComponents<MonoBehaviour>())
                {
                    if (value)
                        script.Enable();
                    else
                        script.Send("OnDisable");
                }
            }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        /// <summary>
        /// Calls the script's own method of that name, private too, if it has one; as in Unity, an
        /// exception is logged and the frame goes on.
        /// </summary>
        internal void Send(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        public void Invoke(string methodName, float time)
        {
            SceneManager.invokes.Add((this, methodName, Time.frameCount + (int)Math.Round(time * 10)));
        }
    }

    public class Canvas : Component
    {
        public int sortingOrder;
    }

    public class RectTransform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }

        public static implicit operator Color(Color32 color)
        {
            return new Color(color.r / 255f, color.g / 255f, color.b / 255f, color.a / 255f);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public enum KeyCode
    {
        B,
        Escape
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        /// <summary>
        /// Releases the key during the next frame, for the example.
        /// </summary>
        public static void Release(KeyCode key)
        {
            released.Add(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key);
        }
    }

    /// <summary>
    /// Game time is kept as a count of frames of a tenth of a second, so whole seconds come out whole.
    /// </summary>
    public static class Time
    {
        internal static int levelLoadFrame;

        public static int frameCount { get; internal set; }

        public static float time
        {
            get { return frameCount / 10f; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (frameCount - levelLoadFrame) / 10f; }
        }
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the example's frame loop ends on it.
        /// </summary>
        public static bool HasQuit { get; private set; }

        public static void Quit()
        {
            HasQuit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Saved values, kept as key=value lines in PlayerPrefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(FileName))
                    {
                        foreach (string line in File.ReadAllLines(FileName))
                        {
                            string[] pair = line.Split('=');
                            values[pair[0]] = int.Parse(pair[1], CultureInfo.InvariantCulture);
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : 0;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            File.WriteAllLines(FileName, Values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.xml beside the program; a TextAsset is all the game loads.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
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
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The example's scene builders by scene name; a builder makes the scene's objects and sets
        /// their inspector fields.
        /// </summary>
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);

        internal static readonly List<(MonoBehaviour script, string method, int frame)> invokes = new List<(MonoBehaviour, string, int)>();
        internal static bool building;
        static string pending;

        public static string LoadedScene { get; private set; }

        /// <summary>
        /// The load completes at the start of the next frame, as in Unity; the name is case-insensitive.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        /// <summary>
        /// One frame: a pending scene load, pending Starts, every Update, due Invokes, then a tenth
        /// of a second of game time.
        /// </summary>
        public static void RunFrame()
        {
            if (pending != null)
                Load();
            MonoBehaviour script;
            while ((script = Array.Find(ActiveScripts(), item => !item.started)) != null)
            {
                script.started = true;
                script.Send("Start");
            }
            foreach (MonoBehaviour item in ActiveScripts())
            {
                if (item.started && item.gameObject.activeInHierarchy)
                    item.Send("Update");
            }
            foreach (var call in invokes.FindAll(item => item.frame <= Time.frameCount))
            {
                invokes.Remove(call);
                call.script.Send(call.method);
            }
            Input.released.Clear();
            Time.frameCount++;
        }

        static void Load()
        {
            foreach (MonoBehaviour script in ActiveScripts())
                script.Send("OnDisable");
            GameObject.SceneObjects.Clear();
            invokes.Clear();
            LoadedScene = Builders.Keys.First(key => string.Equals(key, pending, StringComparison.OrdinalIgnoreCase));
            pending = null;
            building = true;
            Builders[LoadedScene]();
            building = false;
            Time.levelLoadFrame = Time.frameCount;
            foreach (MonoBehaviour script in ActiveScripts())
                script.Enable();
        }

        static MonoBehaviour[] ActiveScripts()
        {
            return GameObject.SceneObjects.Where(item => item.activeInHierarchy).SelectMany(item => item.GetComponents<MonoBehaviour>()).ToArray();
        }
    }
}
