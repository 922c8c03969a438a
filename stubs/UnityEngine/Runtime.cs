// Stand-in for the Unity engine: time, input, prefs, logging, application, assets and scene loading.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1;
        internal static void Advance(float dt)
        {
            // Real time advances only by the simulated step here, not by the wall clock as in
            // Unity.
            realtimeSinceStartup += dt;
            deltaTime = dt * timeScale; time += deltaTime;
        }
        internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0; timeScale = 1; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool touching, released, upPending, mouseUp;
        static Vector2 pos, delta, moved;
        static TouchPhase phase, nextPhase = TouchPhase.Stationary;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        /// <summary>
        /// Down reports true on every frame a key is held, unlike Unity, which reports it only on
        /// the first frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => button == 0 && touching && phase != TouchPhase.Ended;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static int touchCount => touching ? 1 : 0;
        /// <summary>
        /// The index is ignored and the one simulated touch is returned, where Unity throws for an
        /// index out of range.
        /// </summary>
        public static Touch GetTouch(int index) => new Touch { position = pos, deltaPosition = delta, phase = phase };

        internal static void NextFrame()
        {
            up = new HashSet<KeyCode>(held.Where(k => !pending.Contains(k)));
            held = pending;
            pending = new HashSet<KeyCode>();
            if (released) touching = released = false;
            mouseUp = upPending;
            released = upPending;
            upPending = false;
            delta = moved; moved = Vector2.zero;
            phase = nextPhase; nextPhase = TouchPhase.Stationary;
        }
        internal static void Clear()
        {
            pending.Clear(); held.Clear(); up.Clear();
            touching = released = upPending = mouseUp = false;
            pos = delta = moved = Vector2.zero;
            phase = nextPhase = TouchPhase.Stationary;
        }

        internal static void Pointer(GameObject target, string kind, Vector2 position)
        {
            var data = new EventSystems.PointerEventData
            {
                position = position, delta = position - pos,
                pointerCurrentRaycast = new EventSystems.RaycastResult { gameObject = target }
            };
            switch (kind)
            {
                case "down":
                    touching = true; released = upPending = false; moved = Vector2.zero; nextPhase = TouchPhase.Began; pos = position;
                    Deliver<EventSystems.IPointerDownHandler>(target, h => h.OnPointerDown(data));
                    break;
                case "drag":
                    moved += position - pos; pos = position;
                    if (nextPhase != TouchPhase.Began) nextPhase = TouchPhase.Moved;
                    Deliver<EventSystems.IDragHandler>(target, h => h.OnDrag(data));
                    break;
                case "up":
                    pos = position; upPending = true; nextPhase = TouchPhase.Ended;
                    Deliver<EventSystems.IPointerUpHandler>(target, h => h.OnPointerUp(data));
                    Deliver<EventSystems.IPointerExitHandler>(target, h => h.OnPointerExit(data));
                    Deliver<EventSystems.IPointerClickHandler>(target, h => h.OnPointerClick(data));
                    break;
                default: Debug.LogError("Unknown pointer event: " + kind); break;
            }
        }
        // As the event system does: the first object from the target up that has handlers gets the event.
        static void Deliver<T>(GameObject target, Action<T> call)
        {
            for (var g = target; !Object.Dead(g); g = g.transform.parent?.gameObject)
            {
                var handlers = g.comps.Where(c => c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled)).ToArray();
                if (handlers.Length == 0) continue;
                foreach (var h in handlers)
                {
                    try { call((T)(object)h); }
                    catch (Exception e) { Engine.LogException(e); }
                }
                return;
            }
        }
    }

    public static class PlayerPrefs
    {
        internal static string path = "playerprefs.txt";
        static Dictionary<string, object> data;
        static Dictionary<string, object> D { get { if (data == null) Load(); return data; } }

        internal static void Load()
        {
            data = new Dictionary<string, object>();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[1]), v = Unescape(p[2]);
                data[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
            }
        }
        public static void Save()
        {
            var lines = D.Select(kv => (kv.Value is int ? "i" : "s") + "\t" + Escape(kv.Key) + "\t" +
                Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(path, lines);
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        /// <summary>
        /// Each set writes the whole file at once, whereas Unity writes prefs on Save or at quit.
        /// </summary>
        public static void SetInt(string key, int value) { D[key] = value; Save(); }
        public static void SetString(string key, string value) { D[key] = value ?? ""; Save(); }
    }

    public interface ILogger { bool logEnabled { get; set; } }
    class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    public static class Debug
    {
        public static ILogger unityLogger { get; } = new Logger();
        public static ILogger logger => unityLogger;
        static void Out(string prefix, object message) { if (unityLogger.logEnabled) Engine.Print(prefix + (message?.ToString() ?? "Null")); }
        public static void Log(object message) => Out("", message);
        public static void LogWarning(object message) => Out("Warning: ", message);
        public static void LogError(object message) => Out("Error: ", message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Always reports a local network connection, whatever the real state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1280 by 720.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The identifier is a SHA-1 hash of the machine and user names, not a device id from the
        /// platform as in Unity.
        /// </summary>
        public static string deviceUniqueIdentifier { get; } = Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(
            Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
        public static bool supportsImageEffects => true;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
        public override string ToString() => text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string file = FindFile(path);
            if (file != null && (type == typeof(Object) || type == typeof(TextAsset)))
            {
                if (!cache.TryGetValue(path + "|text", out var t) || Object.Dead(t))
                    cache[path + "|text"] = t = new TextAsset { name = name, text = File.ReadAllText(file) };
                return t;
            }
            // Untyped loads: animator controllers by their folder, prefabs otherwise.
            if (type == typeof(Object)) type = path.StartsWith("Controller/") ? typeof(RuntimeAnimatorController) : typeof(GameObject);
            bool prefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = path + "|" + (prefab ? "GameObject" : type.FullName);
            if (!cache.TryGetValue(key, out var obj) || Object.Dead(obj))
            {
                // A path with no registered builder still gives an empty game object, where
                // Unity's Resources.Load returns null.
                if (prefab) obj = BuildPrefab(path, name);
                else if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
                else { obj = (Object)Activator.CreateInstance(type); obj.name = name; }
                cache[key] = obj;
            }
            return typeof(Component).IsAssignableFrom(type) ? ((GameObject)obj).GetComponent(type) : obj;
        }

        static GameObject BuildPrefab(string path, string name)
        {
            Engine.prefabBuilding++;
            var go = new GameObject(name);
            try { if (Engine.prefabs.TryGetValue(path, out var build)) build(go); }
            catch (Exception e) { Engine.LogException(e); }
            finally { Engine.prefabBuilding--; }
            return go;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (stem == "" || !Directory.Exists(dir)) return null;
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem || Path.GetFileName(f) == stem);
        }

        /// <summary>
        /// Nothing is unloaded; a finished operation is returned at once.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        int steps;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }

        internal void Step()
        {
            steps++;
            progress = steps >= 9 ? 0.9f : steps * 0.1f;
            if (progress < 0.9f || !allowSceneActivation) return;
            progress = 1;
            isDone = true;
            Engine.loads.Remove(this);
            Engine.SceneReady(scene);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadSceneAsync(sceneName);
    }
}
