// Stand-in for the Unity engine: objects, game objects, components, transforms, behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum Space { World, Self }

    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }
        public HideFlags hideFlags { get; set; }

        internal static bool Dead(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";
        internal Object CloneAsset() => (Object)MemberwiseClone();

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.Kill(obj);
        public static void DontDestroyOnLoad(Object obj) => Engine.Keep(obj);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, lenient, asset, kept;
        public Transform transform { get; private set; }
        public int layer { get; set; }
        /// <summary>
        /// Any tag string is accepted here, while Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        internal GameObject(string name, GameObject parent)
        {
            this.name = name;
            asset = parent != null ? parent.asset : Engine.prefabBuilding > 0;
            lenient = parent != null ? parent.lenient : Engine.sceneBuilding > 0 || Engine.prefabBuilding > 0;
            // Every game object gets a RectTransform in this stub, while Unity gives a plain
            // Transform to objects outside UI.
            transform = new RectTransform();
            transform.gameObject = this;
            comps.Add(transform);
            if (parent != null) { transform._parent = parent.transform; parent.transform.kids.Add(transform); }
            else if (!asset) Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);
        internal bool Live => !destroyed && !transform.root.gameObject.asset;
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = Engine.IsOn(this);
            active = value;
            Engine.Changed(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)Engine.AddComp(this, typeof(T), null);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t)
        {
            foreach (var c in comps) if (t.IsInstanceOfType(c)) return c;
            // On a lenient object, a missing component can be created on the spot through
            // Engine.AddComp, where Unity returns null.
            return lenient && Engine.Placeholder(t) ? Engine.AddComp(this, t, null) : null;
        }
        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            Collect(list, false, true);
            if (list.Count > 0) return list[0];
            // As in GetComponent, a lenient object can create the missing component here instead
            // of returning null as Unity does.
            return lenient && Engine.Placeholder(typeof(T)) ? (T)(object)Engine.AddComp(this, typeof(T), null) : default;
        }
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive, false);
            return list.ToArray();
        }
        internal void Collect<T>(List<T> list, bool inactive, bool first)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in comps) if (c is T t) { list.Add(t); if (first) return; }
            foreach (var k in transform.kids.ToArray()) { k.gameObject.Collect(list, inactive, first); if (first && list.Count > 0) return; }
        }

        public static GameObject Find(string path) => Engine.Find(path);
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag just gives null here, unlike Unity, which throws for a tag not
            // defined in the project.
            foreach (var g in Engine.Live) if (g.tag == tag && g.activeInHierarchy) return g;
            return null;
        }
    }

    public abstract class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject?.name; set { if (gameObject != null) gameObject.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public abstract class Behaviour : Component
    {
        internal bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; Engine.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
    }

    public abstract class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.Method(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null }));
        }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Engine.coroutines) if (c.owner == this && c.root == routine) c.done = true; }
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> kids = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => kids.Count;
        public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent == null ? ls : Vector3.Scale(_parent.lossyScale, ls);
        public Vector3 position
        {
            get => _parent == null ? lp : _parent.TransformPoint(lp);
            set => lp = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent == null ? lr : _parent.rotation * lr;
            set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void Translate(Vector3 v) => Translate(v, Space.Self);
        public void Translate(Vector3 v, Space space) => position += space == Space.Self ? rotation * v : v;
        public void Rotate(Vector3 euler) => Rotate(euler, Space.Self);
        public void Rotate(Vector3 euler, Space space)
        {
            if (space == Space.Self) lr = lr * Quaternion.Euler(euler);
            else rotation = Quaternion.Euler(euler) * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 point) { if (point != position) rotation = Quaternion.LookRotation(point - position); }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            for (var t = p; t != null; t = t._parent) if (t == this) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool was = Engine.IsOn(gameObject);
            if (_parent != null) _parent.kids.Remove(this); else Engine.roots.Remove(gameObject);
            _parent = p;
            if (p != null) p.kids.Add(this); else if (!gameObject.asset && !destroyed) Engine.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                Vector3 s = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(s.x == 0 ? 0 : ws.x / s.x, s.y == 0 ? 0 : ws.y / s.y, s.z == 0 ? 0 : ws.z / s.z);
            }
            Engine.Changed(gameObject, was);
        }
        public void SetAsFirstSibling()
        {
            var list = _parent != null ? _parent.kids : null;
            if (list != null) { list.Remove(this); list.Insert(0, this); }
            else if (Engine.roots.Remove(gameObject)) Engine.roots.Insert(0, gameObject);
        }

        public Transform GetChild(int index)
        {
            while (gameObject.lenient && index >= kids.Count && index >= 0) Engine.NewChild(gameObject, "child" + kids.Count);
            return kids[index];
        }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                if (part == "") continue;
                Transform next = null;
                foreach (var k in t.kids) if (k.name == part) { next = k; break; }
                // A lenient object creates a missing child named after the path part, where
                // Unity's Find returns null.
                if (next == null && t.gameObject.lenient) next = Engine.NewChild(t.gameObject, part).transform;
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal float until;
        internal bool done;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
