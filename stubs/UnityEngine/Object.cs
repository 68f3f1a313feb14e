// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and their lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original) => Clone(original, null, Quaternion.identity);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

        /// <summary>
        /// The object waits for the end of Engine.Frame, where only GameObjects are removed; a
        /// component passed here stays attached, while Unity removes it.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Doomed.Add(obj);

        public static T[] FindObjectsOfType<T>() where T : Component =>
            GameObject.All.Where(g => g.live).SelectMany(g => g.components.OfType<T>()).ToArray();

        // Copies the whole hierarchy: public and [SerializeField] fields, with references into it pointing at the copies.
        static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = Copy(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
                                f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            if (position != null)
            {
                root.transform.localPosition = position.Value;
                root.transform.localRotation = rotation;
            }
            root.Refresh();
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, self = source.self, live = false };
            map[source] = copy;
            var t = copy.transform;
            t.parentTransform = parent;
            parent?.children.Add(t);
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (var c in source.components)
                map[c] = c is Transform ? t : copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in source.transform.children)
                Copy(child.gameObject, t, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy))
                return copy;
            // Arrays of references get a new, remapped array, but an array of value types and any
            // List stay the same instance as in the original, and a List's items are not remapped;
            // Unity's Instantiate gives the copy its own arrays and lists, remapped.
            if (value is Array array && !array.GetType().GetElementType().IsValueType)
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++) result.SetValue(Remap(array.GetValue(i), map), i);
                return result;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool self = true, live = true;

        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            All.Add(this);
        }

        /// <summary>
        /// Matches the whole name only; Unity's Find also takes a path through the hierarchy, with
        /// slashes.
        /// </summary>
        public static GameObject Find(string name) => All.FirstOrDefault(g => g.live && g.name == name);

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Attach(new T());
            if (live && c is Behaviour b) b.Activate();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too; Unity's call without includeInactive leaves out
        /// components on inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SetActive(bool value)
        {
            self = value;
            Refresh();
        }

        // Awake, OnEnable and OnDisable for each object whose active-in-hierarchy state changed.
        internal void Refresh()
        {
            bool now = !destroyed && activeInHierarchy;
            if (now != live)
            {
                live = now;
                foreach (var b in components.OfType<Behaviour>().ToArray())
                    if (now) b.Activate();
                    else if (b.enabled) b.Call("OnDisable");
            }
            foreach (var child in transform.children.ToArray())
                child.gameObject.Refresh();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);

        /// <summary>
        /// A method name with no receiver is ignored silently; with Unity's default options an
        /// error is logged when nothing receives the message.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray())
                b.Call(methodName, value);
        }

        /// <summary>
        /// OnDisable may run through SetActive, but OnDestroy is never called, while Unity calls it
        /// for scripts that were awake.
        /// </summary>
        internal void Kill()
        {
            SetActive(false);
            transform.parent = null;
            Mark(this);
        }

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            All.Remove(g);
            foreach (var c in g.components) c.destroyed = true;
            foreach (var child in g.transform.children) Mark(child.gameObject);
        }
    }

    public class Component : Object
    {
        static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        public GameObject gameObject { get; internal set; }
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        // Calls a message method of any access level; as in Unity, an exception in it is logged and play goes on.
        internal void Call(string method, object value = null)
        {
            var key = (GetType(), method);
            if (!Methods.TryGetValue(key, out var m))
            {
                for (var t = GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                Methods[key] = m;
            }
            if (m == null)
                return;
            try
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        bool m_Enabled = true;
        bool awoken;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject.live && awoken) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject.live;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (m_Enabled && gameObject.live) Call("OnEnable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal static readonly List<(MonoBehaviour target, string method, float time)> Invokes = new List<(MonoBehaviour, string, float)>();
        internal bool started;

        public void Invoke(string methodName, float time) => Invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke() => Invokes.RemoveAll(i => i.target == this);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                var r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                // World position and rotation are kept but localScale is not, so the world scale
                // changes under a scaled parent; Unity's parent setter adjusts the local scale as
                // well.
                position = p;
                rotation = r;
                gameObject.Refresh();
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);
        public Matrix4x4 worldToLocalMatrix => Matrix4x4.InverseTRS(position, rotation, lossyScale);

        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? v : parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(localRotation) * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }
    }
}
