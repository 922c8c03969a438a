// Stand-in for the Unity engine: the frame loop, object life cycle, scenes, invokes and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static int sceneBuilding, prefabBuilding, frameCount;
        internal static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        internal class Inv { public MonoBehaviour owner; public string method; public float due, rate; }
        internal static readonly List<Inv> invokes = new List<Inv>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string pendingScene;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static string ActiveScene { get; private set; } = "";
        public static bool QuitRequested { get; set; }
        public static event Action<string> Logged;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string path, Action<GameObject> build) => prefabs[path] = build;
        public static T Add<T>(GameObject go, Action<T> setup) where T : Component => (T)AddComp(go, typeof(T), c => setup?.Invoke((T)c));
        public static void PressKey(KeyCode key) => Input.pending.Add(key);
        public static void Pointer(GameObject target, string kind, Vector2 position) => Input.Pointer(target, kind, position);
        public static string PrefsPath { get => PlayerPrefs.path; set { PlayerPrefs.path = value; PlayerPrefs.Load(); } }

        public static IEnumerable<GameObject> Live
        {
            get
            {
                var list = new List<GameObject>();
                foreach (var r in roots.ToArray()) Walk(r, list);
                return list;
            }
        }
        static void Walk(GameObject g, List<GameObject> list)
        {
            if (g.destroyed) return;
            list.Add(g);
            foreach (var k in g.transform.kids.ToArray()) Walk(k.gameObject, list);
        }

        // ---- printing

        internal static void Print(string line)
        {
            Console.WriteLine(line);
            Logged?.Invoke(line);
        }
        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Print(string.Join("\n", e.ToString().Split('\n').Where(l => !l.Contains(" System.Reflection.") && !l.Contains(" InvokeStub_"))));
        }

        // ---- components and activation

        internal static bool IsOn(GameObject g) => g.Live && g.activeInHierarchy;
        internal static bool Concrete(Type t) => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface;
        // A scene or prefab file holds the engine's parts that its scripts ask for; the game's own scripts are put on by the builders.
        internal static bool Placeholder(Type t) => Concrete(t) && t.Assembly == typeof(Engine).Assembly;

        internal static Component AddComp(GameObject go, Type type, Action<Component> setup)
        {
            // Only the first type named by each RequireComponent attribute is added here, while
            // Unity adds every type such an attribute names.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && !go.comps.Any(c => r.m_Type0.IsInstanceOfType(c)) && Concrete(r.m_Type0)) AddComp(go, r.m_Type0, null);
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.gameObject = go;
            go.comps.Add(comp);
            if (go.lenient) Fill(comp);
            setup?.Invoke(comp);
            if (comp is MonoBehaviour mb && IsOn(go)) Activate(mb);
            return comp;
        }

        static readonly HashSet<Type> filling = new HashSet<Type>();
        static void Fill(Component comp)
        {
            Type type = comp.GetType();
            bool added = filling.Add(type);
            try
            {
                foreach (var f in Fields(type, true))
                {
                    Type ft = f.FieldType;
                    // When the object is lenient, each empty inspector reference of a script gets
                    // a new child object, transform or component made for it and named after the
                    // field, while Unity leaves such fields null. The filling set skips a field
                    // whose type is already being filled higher up, so a script that refers to its
                    // own type leaves that field null instead of recursing.
                    if (!typeof(Object).IsAssignableFrom(ft) || filling.Contains(ft) || f.IsDefined(typeof(HideInInspector)) || (Object)f.GetValue(comp)) continue;
                    if (ft == typeof(GameObject)) f.SetValue(comp, NewChild(comp.gameObject, f.Name));
                    else if (typeof(Transform).IsAssignableFrom(ft)) f.SetValue(comp, NewChild(comp.gameObject, f.Name).transform);
                    else if (Concrete(ft)) f.SetValue(comp, AddComp(NewChild(comp.gameObject, f.Name), ft, null));
                }
            }
            finally { if (added) filling.Remove(type); }
        }

        // Inspector fields of a script type: public or [SerializeField], not static, readonly or [NonSerialized].
        internal static IEnumerable<FieldInfo> Fields(Type type, bool scriptOnly)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                if (engine && scriptOnly) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType))) yield return f;
            }
        }

        // Unity keeps no delegates and no collections other than arrays and lists.
        static bool Serialized(Type t) => !typeof(Delegate).IsAssignableFrom(t) &&
            (t.IsValueType || !t.IsGenericType || t.GetGenericTypeDefinition() == typeof(List<>));

        internal static GameObject NewChild(GameObject parent, string name) => new GameObject(name, parent);

        internal static void Activate(MonoBehaviour mb)
        {
            if (sceneBuilding > 0) { deferred.Add(mb); return; }
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb._enabled && !mb.on && !mb.destroyed && IsOn(mb.gameObject)) { mb.on = true; Send(mb, "OnEnable"); }
        }
        static void Deactivate(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == mb) c.done = true;
            if (mb.on) { mb.on = false; Send(mb, "OnDisable"); }
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || !IsOn(b.gameObject)) return;
            if (b._enabled && !mb.on) { mb.on = true; Send(mb, "OnEnable"); }
            else if (!b._enabled && mb.on) { mb.on = false; Send(mb, "OnDisable"); }
        }
        internal static void Changed(GameObject go, bool was)
        {
            bool now = IsOn(go);
            if (was != now) Switch(go, now, true);
        }
        static void Switch(GameObject g, bool now, bool top)
        {
            if (!g.active && !top) return;
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) { if (now) Activate(mb); else Deactivate(mb); }
            foreach (var k in g.transform.kids.ToArray()) Switch(k.gameObject, now, false);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }
        internal static void Send(MonoBehaviour mb, string name, object arg = null)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return;
            try
            {
                var r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e) StartCo(mb, e);
            }
            catch (Exception e) { LogException(e); }
        }
        internal static void SendAll(GameObject g, string name, object arg)
        {
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, name, arg);
        }

        // ---- finding

        internal static GameObject Find(string path)
        {
            var parts = path.Split('/').Where(p => p != "").ToArray();
            if (parts.Length == 0) return null;
            foreach (var g in Live)
            {
                if (g.name != parts[0] || !g.activeInHierarchy || (path.StartsWith("/") && g.transform._parent != null)) continue;
                Transform t = g.transform;
                for (int i = 1; t != null && i < parts.Length; i++) t = t.kids.FirstOrDefault(k => k.name == parts[i] && k.gameObject.activeInHierarchy);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // ---- destroying

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.Dead(obj)) doomed.Add((obj, Time.time + t));
        }
        internal static void Kill(Object obj)
        {
            if (Object.Dead(obj)) return;
            if (obj is GameObject g)
            {
                if (IsOn(g)) Switch(g, false, true);
                var p = g.transform._parent;
                if (p != null) p.kids.Remove(g.transform); else roots.Remove(g);
                Mark(g);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Deactivate(mb);
                c.gameObject.comps.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }
        static void Mark(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.comps) c.destroyed = true;
            foreach (var k in g.transform.kids) Mark(k.gameObject);
        }
        internal static void Keep(Object obj)
        {
            var g = obj as GameObject ?? (obj as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.kept = true;
        }

        // ---- instantiating

        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component from && !(from is Transform))
                {
                    var to = (Component)kv.Value;
                    if (from is Behaviour fb) ((Behaviour)to)._enabled = fb._enabled;
                    foreach (var f in Fields(from.GetType(), false)) f.SetValue(to, Remap(f.GetValue(from), map));
                }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (pos != null) { copy.transform.position = pos.Value; copy.transform.rotation = rot.Value; }
            if (IsOn(copy)) Switch(copy, true, true);
            return map[original];
        }
        static GameObject CopyTree(GameObject src, GameObject parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, parent);
            g.lenient |= src.lenient;
            g.active = src.active; g.layer = src.layer; g.tag = src.tag;
            Transform a = src.transform, b = g.transform;
            b.localPosition = a.localPosition; b.localRotation = a.localRotation; b.localScale = a.localScale;
            ((RectTransform)b).sizeDelta = ((RectTransform)a).sizeDelta;
            map[src] = g; map[a] = b;
            foreach (var c in src.comps)
                if (!(c is Transform))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.gameObject = g; g.comps.Add(n); map[c] = n;
                }
            foreach (var k in a.kids) CopyTree(k.gameObject, g, map);
            return g;
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) n.Add(Remap(x, map));
                return n;
            }
            if (v is IDictionary d)
            {
                var n = (IDictionary)Activator.CreateInstance(v.GetType());
                foreach (DictionaryEntry x in d) n[x.Key] = Remap(x.Value, map);
                return n;
            }
            if (v is Events.UnityEventBase e) return e.Copy();
            return v;
        }

        // ---- scenes

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
            pendingScene = name;
        }
        internal static AsyncOperation LoadSceneAsync(string name)
        {
            if (!scenes.ContainsKey(name)) { LoadScene(name); return null; }
            var op = new AsyncOperation { scene = name };
            loads.Add(op);
            return op;
        }
        static void DoLoad(string name)
        {
            foreach (var r in roots.ToArray()) if (!r.kept) Kill(r);
            ActiveScene = name;
            sceneBuilding++;
            try { scenes[name](); }
            catch (Exception e) { LogException(e); }
            finally { sceneBuilding--; }
            if (sceneBuilding > 0) return;
            var list = deferred.ToArray();
            deferred.Clear();
            foreach (var mb in list) if (IsOn(mb.gameObject)) Activate(mb);
        }

        // ---- invokes and coroutines

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            if (Method(mb.GetType(), method) == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + method + " couldn't be called."); return; }
            invokes.Add(new Inv { owner = mb, method = method, due = Time.time + time, rate = rate });
        }
        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                for (int n = 0; n < 100 && i.due <= Time.time && invokes.Contains(i); n++)
                {
                    if (i.owner.destroyed) { invokes.Remove(i); break; }
                    if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                    Send(i.owner, i.method);
                }
            }
        }

        internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!IsOn(mb.gameObject)) { Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!"); return null; }
            var co = new Coroutine { owner = mb, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; break; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); co.done = true; break; }
                if (co.done) break;
                if (!more) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.wait = top.Current;
                co.frame = frameCount;
                if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
            coroutines.Remove(co);
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
                bool ready = co.wait is WaitForEndOfFrame ? endOfFrame : !endOfFrame && frameCount > co.frame && (
                    co.wait is WaitForSeconds ? Time.time >= co.until :
                    co.wait is Coroutine c ? c.done :
                    co.wait is AsyncOperation op ? op.isDone : true);
                if (ready) Step(co);
            }
        }

        // ---- the frame

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var g in Live) if (g.activeInHierarchy) foreach (var c in g.comps) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }
        static void Each(List<MonoBehaviour> list, string message)
        {
            foreach (var mb in list) if (mb.on && mb.started && !mb.destroyed) Send(mb, message);
        }

        /// <summary>
        /// FixedUpdate runs exactly once per frame here and physics steps by the whole deltaTime,
        /// unlike Unity, which runs FixedUpdate zero or more times per frame on a fixed timestep.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            // A command between frames stands for input handled in the frame before: what it destroyed goes at that frame's end.
            foreach (var d in doomed.ToArray()) if (d.at <= Time.time) { doomed.Remove(d); Kill(d.obj); }
            frameCount++;
            Time.Advance(deltaTime);
            Input.NextFrame();
            foreach (var op in loads.ToArray()) op.Step();
            var list = Behaviours();
            foreach (var mb in list) if (mb.on && !mb.started && !mb.destroyed) { mb.started = true; Send(mb, "Start"); }
            Each(list, "FixedUpdate");
            Physics.Step(Time.deltaTime);
            Each(list, "Update");
            RunInvokes();
            RunCoroutines(false);
            Each(list, "LateUpdate");
            // OnGUI is sent once per frame with no GUI event, while Unity can call it several
            // times in one frame, once for each event it processes.
            Each(list, "OnGUI");
            RunCoroutines(true);
            foreach (var d in doomed.ToArray()) if (d.at <= Time.time) { doomed.Remove(d); Kill(d.obj); }
            if (pendingScene != null) { var name = pendingScene; pendingScene = null; DoLoad(name); }
        }
        internal static void SceneReady(string name) => pendingScene = name;

        public static void Reset()
        {
            foreach (var r in roots.ToArray()) Mark(r);
            roots.Clear(); deferred.Clear(); invokes.Clear(); coroutines.Clear(); doomed.Clear(); loads.Clear();
            pendingScene = null; ActiveScene = ""; QuitRequested = false;
            sceneBuilding = prefabBuilding = frameCount = 0;
            Resources.cache.Clear();
            Input.Clear();
            Time.Reset();
            Physics.contacts.Clear();
            Debug.unityLogger.logEnabled = true;
            Random.rng = new System.Random(1);
        }
    }
}
