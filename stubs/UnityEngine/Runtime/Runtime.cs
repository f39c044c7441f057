// Stand-in for UnityEngine (engine core): Time, Debug, yield instructions, attributes, Application, PlayerPrefs, Resources, Input, Physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut;
        internal static float dt, udt;
        public static float time => (float)t;
        public static float deltaTime => dt;
        public static float unscaledTime => (float)ut;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, string prefix, object message)
        {
            var text = message?.ToString() ?? "Null";
            Console.WriteLine(prefix + text);
            Application.RaiseLog(text, type);
        }

        public static void Log(object message) => Write(LogType.Log, "", message);
        public static void LogWarning(object message) => Write(LogType.Warning, "Warning: ", message);
        public static void LogError(object message) => Write(LogType.Error, "Error: ", message);
        public static void LogException(Exception exception) => Write(LogType.Exception, "Error: ", exception);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting => !predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int lastStep = -1;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int scene = -1;
        internal bool isAsync;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
            try
            {
                completed?.Invoke(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }

        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
            this.loadType = loadType;
        }
    }

    public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Portuguese = 28, Spanish = 34, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        /// <summary>
        /// The stack trace passed to listeners is always empty here, unlike Unity, which passes the
        /// stack of the logging call.
        /// </summary>
        internal static void RaiseLog(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);
        internal static void RaiseQuitting() => quitting?.Invoke();

        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string version { get; set; } = "1.0.0";
        public static SystemLanguage systemLanguage { get; set; } = SystemDefault();
        public static NetworkReachability internetReachability { get; set; } = Reachability();
        // The setting UNITY_OFFLINE=1 plays a machine without a connection.
        static NetworkReachability Reachability() => Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        static SystemLanguage SystemDefault() => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "es" => SystemLanguage.Spanish, "fr" => SystemLanguage.French, "de" => SystemLanguage.German,
            "it" => SystemLanguage.Italian, "pt" => SystemLanguage.Portuguese, "en" => SystemLanguage.English, _ => SystemLanguage.Unknown
        };
        internal static void ResetSettings()
        {
            systemLanguage = SystemDefault();
            internetReachability = Reachability();
            quitRequested = false;
        }

        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// This only sets a flag that the host can read; Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
        static Dictionary<string, object> Values
        {
            get
            {
                var file = FilePath;
                if (values != null && loadedFrom == file) return values;
                values = new Dictionary<string, object>();
                loadedFrom = file;
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        var key = Uri.UnescapeDataString(p[1]);
                        var v = Uri.UnescapeDataString(p[2]);
                        values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : p[0] == "f" ? float.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return values;
            }
        }

        internal static void Forget()
        {
            values = null;
            loadedFrom = null;
        }

        static void Set(string key, object v)
        {
            Values[key] = v;
            // Each set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save or application quit.
            Save();
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void Save()
        {
            var lines = Values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" +
                Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        internal static void Clear() => cache.Clear();
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!cache.TryGetValue((path, systemTypeInstance), out var o) || !Object.Alive(o))
                cache[(path, systemTypeInstance)] = o = EngineLoop.Placeholder(systemTypeInstance, path.Split('/').Last(), null);
            return o;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Data", "Resources", path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(Path.Combine(path, Path.GetRelativePath(dir, Path.ChangeExtension(f, null))).Replace('\\', '/'))).ToArray();
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }

    public static class Input
    {
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>();
        static HashSet<int> mouseNext = new HashSet<int>(), mouseDown = new HashSet<int>(), mouseHeld = new HashSet<int>(), mouseUp = new HashSet<int>();
        static readonly HashSet<int> hostMouse = new HashSet<int>();
        static Dictionary<string, float> axesNext = new Dictionary<string, float>(), axes = new Dictionary<string, float>();

        // Host side: what the next frame sees.
        public static Vector3 mousePosition { get; set; }
        public static GameObject objectUnderMouse { get; set; }
        public static void PressKey(KeyCode key) => keysNext.Add(key);
        public static void PressMouseButton(int button) => mouseNext.Add(button);

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
        public static bool GetMouseButton(int button) => mouseHeld.Contains(button);
        public static bool GetMouseButtonUp(int button) => mouseUp.Contains(button);
        /// <summary>
        /// An unknown axis name reads as 0 here, whereas Unity throws an ArgumentException for an
        /// axis not set up in the input manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        static void Step<T>(ref HashSet<T> next, ref HashSet<T> down, ref HashSet<T> held, ref HashSet<T> up, HashSet<T> host)
        {
            var before = held;
            down = next;
            next = new HashSet<T>();
            var now = new HashSet<T>(host);
            now.UnionWith(down);
            held = now;
            up = new HashSet<T>(before.Where(k => !now.Contains(k)));
        }

        internal static void BeginFrame()
        {
            Step(ref keysNext, ref keysDown, ref keysHeld, ref keysUp, hostKeys);
            Step(ref mouseNext, ref mouseDown, ref mouseHeld, ref mouseUp, hostMouse);
            axes = axesNext;
            axesNext = new Dictionary<string, float>();
        }

        internal static void Clear()
        {
            keysNext.Clear();
            keysDown.Clear();
            keysHeld.Clear();
            keysUp.Clear();
            hostKeys.Clear();
            mouseNext.Clear();
            mouseDown.Clear();
            mouseHeld.Clear();
            mouseUp.Clear();
            hostMouse.Clear();
            axes.Clear();
            axesNext.Clear();
            mousePosition = default;
            objectUnderMouse = null;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            // The ray's direction and maxDistance are ignored. Any live, enabled collider on the
            // host's object under the mouse counts as a hit, while Unity casts along the ray
            // against scene colliders.
            var go = Input.objectUnderMouse;
            if (go == null || !go.activeInHierarchy) return false;
            var col = go.GetComponent<Collider>();
            if (col == null || !col.enabled) return false;
            hitInfo.collider = col;
            hitInfo.point = go.transform.position;
            hitInfo.distance = (go.transform.position - ray.origin).magnitude;
            return true;
        }
    }
}
