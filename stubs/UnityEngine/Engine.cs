// Stand-in for the Unity player's loop: scene loading, Awake/OnEnable/Start/Update/FixedUpdate, coroutines, Invoke and game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float wakeTime;
        internal Coroutine waitFor;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly 1/60 s here, so deltaTime is constant; in Unity it is the
        /// measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return Engine.time; } }
    }

    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static float time;
        public static event Action FixedStepped;
        public static event Action Stepped;

        static int lastId;
        static bool loading;
        static List<GameObject> objects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(float due, MonoBehaviour owner, string method)> invokes = new List<(float, MonoBehaviour, string)>();
        static List<(float due, Action action)> timers = new List<(float, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        internal static int NextId() { return ++lastId; }

        /// <summary>Throws the old scene away and starts a new one; Awake waits until EndLoad.</summary>
        public static void BeginLoad()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            byType = new Dictionary<Type, List<Component>>();
            coroutines = new List<Coroutine>();
            invokes = new List<(float, MonoBehaviour, string)>();
            timers = new List<(float, Action)>();
            FixedStepped = null;
            Stepped = null;
            time = 0;
            Input.Clear();
            Application.quitRequested = false;
            PlayerPrefs.Load();
            loading = true;
        }

        public static void EndLoad()
        {
            loading = false;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.awoken && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>Makes an object and its children a prefab: kept out of the scene until instantiated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isPrefab = true;
            return go;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                if (!byType.TryGetValue(t, out var list)) byType[t] = list = new List<Component>();
                list.Add(c);
            }
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (!loading && mb.gameObject.activeInHierarchy) Wake(mb);
            }
        }

        internal static void Added(GameObject root)
        {
            foreach (GameObject g in root.Tree())
            {
                objects.Add(g);
                foreach (Component c in g.components.ToArray()) ComponentAdded(c);
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
        }

        internal static void Activated(GameObject root)
        {
            foreach (GameObject g in root.Tree())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!g.activeInHierarchy) break;
                    if (!mb.awoken) { if (!loading) Wake(mb); }
                    else if (mb.enabled && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
                }
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
                StopCoroutines(mb);
                CancelInvoke(mb);
            }
        }

        /// <summary>The scene's objects, each parent before its children, roots in creation order.</summary>
        public static IEnumerable<GameObject> Hierarchy()
        {
            return objects.Where(g => !g.destroyed && g.transform.parentTransform == null && !g.isPrefab)
                .OrderBy(g => g.id).SelectMany(g => g.Tree());
        }

        public static IEnumerable<T> Live<T>() where T : Component
        {
            if (!byType.TryGetValue(typeof(T), out var list)) yield break;
            list.RemoveAll(c => c.destroyed);
            foreach (Component c in list.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy) yield return (T)c;
        }

        public static void After(float seconds, Action action) { timers.Add((time + seconds - 0.0001f, action)); }

        static MethodInfo[] Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
            return methods[(type, name)] = list.ToArray();
        }

        static bool Invoke(MonoBehaviour mb, string name, object value, bool hasValue)
        {
            foreach (MethodInfo m in Find(mb.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args;
                if (hasValue && ps.Length >= 1)
                    args = new[] { value is IConvertible && !ps[0].ParameterType.IsInstanceOfType(value)
                        ? Convert.ChangeType(value, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) : value }
                        .Concat(ps.Skip(1).Select(p => p.DefaultValue)).ToArray();
                else if (!hasValue && ps.All(p => p.IsOptional))
                    args = ps.Select(p => p.DefaultValue).ToArray();
                else continue;
                try
                {
                    object r = m.Invoke(mb, args);
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                }
                catch (TargetInvocationException ex) { Report(ex.InnerException); }
                return true;
            }
            return false;
        }

        static void Report(Exception ex)
        {
            // Logs only the first line of the stack trace, whereas Unity's log of an uncaught
            // exception keeps the whole trace.
            Debug.LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
        }

        internal static void Call(MonoBehaviour mb, string name) { Invoke(mb, name, null, false); }

        /// <summary>Calls the method on every script of the object, as SendMessage does.</summary>
        internal static bool Send(GameObject go, string name, object value, bool hasValue)
        {
            bool any = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed) any |= Invoke(mb, name, value, hasValue);
            return any;
        }

        /// <summary>Sends the message to every active script in the scene (OnApplicationFocus).</summary>
        public static void Broadcast(string name, object value)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().ToArray()) Invoke(mb, name, value, true);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines) if (co.owner == (object)mb) co.done = true;
        }

        internal static void Invoke(MonoBehaviour mb, string method, float delay) { invokes.Add((time + delay - 0.0001f, mb, method)); }
        internal static void CancelInvoke(MonoBehaviour mb) { invokes.RemoveAll(i => i.owner == (object)mb); }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Report(ex); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.wakeTime = time + w.seconds - 0.0001f;
                if (y is Coroutine other) co.waitFor = other;
                // Any other yielded object, null included, resumes on the next frame; Unity
                // instead waits on objects such as WWW or AsyncOperation until they finish.
                return;
            }
        }

        /// <summary>One frame of 1/60 s.</summary>
        public static void Frame()
        {
            time += FrameTime;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) { mb.started = true; Call(mb, "Start"); }
            // FixedUpdate runs once per frame here, in step with Update; Unity runs it on its own
            // fixed timestep, zero or several times per frame.
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().ToArray()) if (mb.enabled && mb.started) Call(mb, "FixedUpdate");
            FixedStepped?.Invoke();
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().ToArray()) if (mb.enabled && mb.started) Call(mb, "Update");
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.wakeTime > time || co.waitFor != null && !co.waitFor.done) continue;
                co.waitFor = null;
                co.wakeTime = 0;
                Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var i in invokes.Where(i => i.due <= time).ToArray())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed && i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method);
            }
            foreach (var t in timers.Where(t => t.due <= time).ToArray()) { timers.Remove(t); t.action(); }
            Stepped?.Invoke();
            Input.Clear();
        }
    }
}
