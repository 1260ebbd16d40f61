// Stand-in for the Unity engine's scripting API (namespace UnityEngine). It is not the engine: there is no
// renderer, physics, audio or device here. It holds only what the game's scripts and their host (example/)
// call. Scene objects are plain objects; the device values (screen, platform, memory, cores, joysticks,
// network) are what the host sets, with this machine's own cores, memory and name by default; EngineLoop is
// the host's handle on the engine's clock, frames and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class Object
    {
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform;
        private bool active = true;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(Transform));
        }

        public bool activeSelf { get { return active; } }

        public void SetActive(bool value) { active = value; }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public Component GetComponent(Type type) { return components.Find(type.IsInstanceOfType); }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }

        // This object's components of the type and those of all its descendants, the inactive ones too
        // when asked.
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            transform.Collect(type, includeInactive, found);
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.Run(routine); }

        public static void print(object message) { Console.WriteLine(message); }
    }

    public class Transform : Component
    {
        public Vector3 position, localPosition, eulerAngles, localScale = new Vector3(1f, 1f, 1f);
        private Transform parent;
        private readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
        }

        // A direct child by its name, or null.
        public Transform Find(string name) { return children.Find(child => child.gameObject.name == name); }

        public bool IsChildOf(Transform ancestor)
        {
            for (Transform t = this; t != null; t = t.parent)
                if (t == ancestor) return true;
            return false;
        }

        internal void Collect(Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !gameObject.activeSelf) return;
            Component component = GetComponent(type);
            if (component != null) found.Add(component);
            foreach (Transform child in children) child.Collect(type, includeInactive, found);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Collider2D : Behaviour
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public static class Mathf
    {
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }

        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    }

    public enum RuntimePlatform { LinuxEditor, LinuxPlayer, IPhonePlayer, Android, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width, height, sleepTimeout;
        public static float dpi;
    }

    public static class Application
    {
        public static RuntimePlatform platform;
        public static NetworkReachability internetReachability;
        public static int targetFrameRate;
        // What the game asked of the device: to quit, and the last address it opened.
        public static bool quitRequested;
        public static string openedURL;

        public static bool isEditor { get { return platform == RuntimePlatform.LinuxEditor; } }

        public static void Quit() { quitRequested = true; }

        public static void OpenURL(string url) { openedURL = url; }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize, processorCount;
        public static string deviceModel, deviceName;
    }

    public static class Input
    {
        public static string[] joystickNames;

        public static string[] GetJoystickNames() { return (string[])joystickNames.Clone(); }
    }

    // The device's saved preferences, kept for the run.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static void DeleteAll() { values.Clear(); }

        public static void Save() { }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets() { }
    }

    // A Java class on Android. There is no JVM here: each static call is recorded as "class.method".
    public class AndroidJavaClass : IDisposable
    {
        public static readonly List<string> calls = new List<string>();
        private readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args) { calls.Add(className + "." + methodName); }

        // Releases the native class reference; the stand-in holds none.
        public void Dispose() { }
    }

    // The host's handle on the engine: its clock, the frames that resume coroutines, and a fresh start.
    public static class EngineLoop
    {
        public static float time;
        private static readonly List<KeyValuePair<IEnumerator, float>> waiting = new List<KeyValuePair<IEnumerator, float>>();

        // As the engine does, a new coroutine runs at once up to its first yield.
        internal static Coroutine Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                waiting.Add(new KeyValuePair<IEnumerator, float>(routine, time + (wait != null ? wait.seconds : 0f)));
            }
            return new Coroutine();
        }

        // Moves the clock on by one frame and resumes each coroutine whose wait has passed.
        public static void Frame(float deltaTime)
        {
            time += deltaTime;
            List<KeyValuePair<IEnumerator, float>> due = waiting.FindAll(entry => entry.Value <= time);
            waiting.RemoveAll(entry => entry.Value <= time);
            foreach (KeyValuePair<IEnumerator, float> entry in due) Run(entry.Key);
        }

        // A fresh engine: no coroutine, no saved preference, nothing asked, and this machine as the device.
        public static void Reset()
        {
            time = 0f;
            waiting.Clear();
            PlayerPrefs.DeleteAll();
            AndroidJavaClass.calls.Clear();
            Screen.width = Screen.height = Screen.sleepTimeout = 0;
            Screen.dpi = 0f;
            Application.platform = RuntimePlatform.LinuxEditor;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.targetFrameRate = -1;
            Application.quitRequested = false;
            Application.openedURL = null;
            SystemInfo.systemMemorySize = (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
            SystemInfo.processorCount = Environment.ProcessorCount;
            SystemInfo.deviceModel = RuntimeInformation.OSDescription;
            SystemInfo.deviceName = Environment.MachineName;
            Input.joystickNames = new string[0];
        }
    }
}
