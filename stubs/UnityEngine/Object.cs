// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Cloner.CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            Cloner.CopyFields(map);
            Engine.Added(copy);
            return (T)map[original];
        }

        /// <summary>
        /// Destruction happens at once here: the tree is detached and compares equal to null
        /// straight after the call, unlike Unity, which defers it to the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Passing a component destroys its whole GameObject and all its children, unlike
            // Unity, which removes only that component.
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            if (go.activeInHierarchy) go.Deactivating();
            go.transform.SetParent(null);
            foreach (GameObject g in go.Tree()) { g.destroyed = true; foreach (Component k in g.components) { k.destroyed = true; if (k is MonoBehaviour mb && mb.awoken) Engine.Call(mb, "OnDestroy"); } }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        internal bool isPrefab;
        internal readonly int id = Engine.NextId();
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        internal GameObject(string name, bool bare) { this.name = name; }
        public GameObject(string name = "New Game Object") : this(name, true)
        {
            transform = new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T) == typeof(RectTransform) && !(transform is RectTransform))
            {
                var rt = new RectTransform { gameObject = this };
                rt.CopyPlace(transform);
                components[components.IndexOf(transform)] = rt;
                transform = rt;
                return rt as T;
            }
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            c.OnAdded();
            Engine.ComponentAdded(c);
            return c;
        }

        public bool activeSelf { get { return selfActive; } }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !selfActive) return false;
                Transform p = transform.parentTransform;
                return p == null ? !isPrefab : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == selfActive) return;
            bool was = activeInHierarchy;
            if (!value && was) Deactivating();
            selfActive = value;
            if (value && activeInHierarchy) Engine.Activated(this);
        }

        internal void Deactivating()
        {
            foreach (GameObject g in Tree().Reverse()) if (g.activeInHierarchy) Engine.Deactivated(g);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.Tree()) yield return g;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        /// <summary>Without includeInactive, children switched off below this object are skipped.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return ActiveTree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        IEnumerable<GameObject> ActiveTree(bool includeInactive)
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                if (includeInactive || child.gameObject.selfActive)
                    foreach (GameObject g in child.gameObject.ActiveTree(includeInactive)) yield return g;
        }
        /// <summary>
        /// A tag that is not defined just gives false here, unlike Unity, which reports an error.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SendMessage(string method, object value = null)
        {
            if (!Engine.Send(this, method, value, value != null))
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        protected internal virtual void OnAdded() { }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy) return null;
            return Engine.StartCoroutine(this, routine);
        }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
        public void Invoke(string method, float delay) { Engine.Invoke(this, method, delay); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        internal void CopyPlace(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            localEulerAngles = other.localEulerAngles;
            parentTransform = other.parentTransform;
            children.AddRange(other.children);
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
            foreach (Transform c in children) c.parentTransform = this;
        }

        /// <summary>
        /// Only positions are added, so parent rotation and scale do not move children, unlike
        /// Unity; a child at local (1, 0) under a parent at (2, 3) turned 90 degrees is at (3, 3)
        /// here, not (2, 4).
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        /// <summary>
        /// Only z angles are summed up the parent chain; x and y rotations play no part in right,
        /// unlike Unity.
        /// </summary>
        float angle { get { return localEulerAngles.z + (parentTransform == null ? 0 : parentTransform.angle); } }
        public Vector3 right
        {
            get { float r = angle * Mathf.Deg2Rad; return new Vector3((float)Math.Cos(r), (float)Math.Sin(r), 0); }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }

        /// <summary>Keeps the local position, as Instantiate(original, parent) does.</summary>
        public void SetParent(Transform p)
        {
            // Unity's one-argument SetParent and its parent setter keep the world position
            // instead; here localPosition stays, so the world position jumps with the new parent.
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    static class Cloner
    {
        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, selfActive = src.selfActive };
            map[src] = go;
            foreach (Component c in src.components)
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            go.transform = (Transform)map[src.transform];
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform);
            return go;
        }

        static bool EngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        internal static void CopyFields(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.ToArray())
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                // The walk stops below MonoBehaviour, so Behaviour.enabled is never copied for
                // scripts and a disabled script comes out enabled in the clone, unlike Unity,
                // which keeps the flag.
                for (Type t = pair.Key.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool serialized = EngineType(t) || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized;
                        if (!serialized) continue;
                        object v = f.GetValue(pair.Key);
                        // A field of a plain class type keeps whatever the new instance's
                        // constructor gave it, unlike Unity, which deep-copies Serializable
                        // classes.
                        if (!EngineType(t) && v != null && !Copyable(f.FieldType)) continue;
                        f.SetValue(pair.Value, Remap(v, map));
                    }
            }
        }

        static bool Copyable(Type t)
        {
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray
                || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(Remap(e, map));
                return copy;
            }
            return v;
        }
    }
}
