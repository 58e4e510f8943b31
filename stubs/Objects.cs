// Stand-in for Unity (not Unity's code): objects, components, transforms, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }

    public class Object
    {
        static int ids;
        internal readonly int id = ++ids;
        internal bool dead;
        public string name { get; set; } = "";

        public static implicit operator bool(Object o) => !(o is null) && !o.dead;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && !this;
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.destroys.Add((obj, Engine.time + t));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform t = Root(original).transform;
            return Instantiate(original, t.position, t.rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = Root(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject Root(Object o) => o as GameObject ?? ((Component)o).gameObject;

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the source's name, where Unity names a clone with (Clone) appended.
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelf = src.activeSelf;
            map[src] = go;
            foreach (Component c in src.components)
                map[c] = c is Transform ? go.Swap(c.GetType()) : go.Add(c.GetType());
            Transform st = src.transform, t = go.transform;
            t.parent = parent;
            parent?.children.Add(t);
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            foreach (Transform child in st.children) CloneTree(child.gameObject, t, map);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type ty = from.GetType(); ty != typeof(Component); ty = ty.BaseType)
            {
                // Transforms are cloned with the tree; a behaviour's lifecycle flags start afresh.
                if (ty == typeof(Transform) || ty == typeof(MonoBehaviour)) continue;
                // Unity copies what it serialises: public and [SerializeField] fields of scripts, all state of its own parts.
                bool engine = ty.Assembly == typeof(Object).Assembly;
                // Field values are copied as they stand. A List or a non-Object array is shared by
                // original and clone here, while Unity's serialiser gives the clone its own copy.
                // Only Object references and Object arrays are remapped onto the clone's tree.
                foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                        f.SetValue(to, Remap(f.GetValue(from), map));
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o && map.TryGetValue(o, out Object n)) return n;
            if (v is Object[] arr)
            {
                var copy = (Object[])arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy[i] = (Object)Remap(copy[i], map);
                return copy;
            }
            return v;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool prefab;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeSelf; set => SetActive(value); }

        /// <summary>
        /// No OnEnable or OnDisable is sent here when the state changes, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (!value) Engine.StopCoroutinesIn(this);
            else if (!Engine.building) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(Transform).IsAssignableFrom(typeof(T))) return (T)(Component)Swap(typeof(T));
            T c = (T)Add(typeof(T));
            // While the engine is building a scene, Awake is held back until the scene's fill
            // returns; Unity calls Awake inside AddComponent.
            if (!Engine.building) Engine.AwakeTree(this);
            return c;
        }

        internal Component Add(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        // A RectTransform takes the place of the plain Transform, as in Unity.
        internal Transform Swap(Type type)
        {
            if (transform.GetType() == type) return transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            Transform old = transform;
            t.gameObject = this;
            t.parent = old.parent;
            t.children = old.children;
            t.localPosition = old.localPosition; t.localRotation = old.localRotation; t.localScale = old.localScale;
            if (t.parent != null) t.parent.children[t.parent.children.IndexOf(old)] = t;
            foreach (Transform c in t.children) c.parent = t;
            components[0] = transform = t;
            return t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
                if (child.gameObject.activeInHierarchy)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null) return found;
                }
            return default;
        }

        /// <summary>
        /// A tag that no live object carries gives null here, even one never defined, where Unity
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain property here: switching it calls no OnEnable or OnDisable, which Unity would
        /// call.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get; internal set; }

        internal Vector3 lossyScale => parent == null ? localScale : Mul(parent.lossyScale, localScale);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z));

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * Mul(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }
        public Vector3 InverseTransformPoint(Vector3 p) => Div(Quaternion.Inverse(rotation) * (p - position), lossyScale);
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void SetParent(Transform p)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
            localScale = p == null ? scale : Div(scale, p.lossyScale);
        }

        /// <summary>
        /// Matches only a direct child's exact name, where Unity's Find also accepts a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
        public Coroutine StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this && (c.stopped = true));
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool stopped;
        internal long frame;
        internal double until;
        internal bool realtime;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }
}
