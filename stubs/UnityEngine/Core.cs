// Stand-in for the Unity engine (UnityEngine): objects, game objects, components, the MonoBehaviour lifecycle, Instantiate/Destroy and the host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name = "";
        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone.Make(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Make(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone.Make(original, parent, worldPositionStays);

        /// <summary>
        /// Destruction happens at once here: the tree is torn down and == null turns true inside
        /// the call, while Unity defers Destroy to the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (obj is Component c) c.DestroyComponent();
            else obj.destroyed = true;
        }
        /// <summary>
        /// Does nothing here; Unity moves the object into a scene that outlives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, scene = true;
        [NonSerialized] Transform _transform;

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, while a new GameObject in Unity has a plain
            // Transform.
            _transform = new RectTransform { go = this };
            components.Add(_transform);
            Host.objects.Add(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (_transform.parentT is null || _transform.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && Get(r.m_Type0) == null) AddComponent(r.m_Type0);
            c.Added();
            if (c is MonoBehaviour mb) mb.Sync(scene && activeInHierarchy);
            return c;
        }

        internal Component Get(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            var c = Get(type);
            // A missing concrete component is added and returned here, while Unity's GetComponent
            // returns null instead.
            if (c == null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) c = AddComponent(type);
            return c;
        }
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool all, List<T> list)
        {
            if (!all && !g.activeInHierarchy) return;
            list.AddRange(g.components.Where(c => !c.destroyed).OfType<T>());
            foreach (var t in g._transform.children.ToArray()) Collect(t.go, all, list);
        }

        /// <summary>
        /// A method name that no behaviour answers is ignored here, while Unity's SendMessage logs
        /// an error by default when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed) mb.Call(methodName, value);
        }

        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var g in Host.objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                Transform t = g._transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.go.name == parts[i]) { t = t.parentT; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
            }
            return null;
        }

        internal void DestroyTree()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb) mb.Sync(false);
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken) mb.Call("OnDestroy");
            foreach (var t in _transform.children.ToArray()) t.go.DestroyTree();
            var p = _transform.parentT;
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            Host.objects.Remove(this);
            if (p != null) { p.children.Remove(_transform); _transform.parentT = null; p.ChildrenChanged(); }
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        internal virtual void Added() { }

        internal void DestroyComponent()
        {
            if (this is MonoBehaviour mb)
            {
                mb.Sync(false);
                if (mb.awoken) mb.Call("OnDestroy");
            }
            destroyed = true;
            go.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool _enabled = true;
        /// <summary>
        /// There is no setter here, unlike Unity, where setting enabled turns a behaviour on or off
        /// and calls OnEnable or OnDisable.
        /// </summary>
        public bool enabled
        {
            get => _enabled;
        }
        public bool isActiveAndEnabled => _enabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, on, started;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod);
            return methods[(type, name)] = m;
        }
        internal bool Call(string name, object arg = null)
        {
            var m = Method(GetType(), name);
            if (m == null) return false;
            try { m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Host.LogException(e.InnerException ?? e); }
            catch (Exception e) { Host.LogException(e); }
            return true;
        }
        internal void Sync(bool act)
        {
            if (destroyed) return;
            if (act && !awoken) { awoken = true; Call("Awake"); if (destroyed) return; }
            bool want = act && enabled && awoken && !go.destroyed;
            if (want && !on) { on = true; Call("OnEnable"); }
            else if (!want && on) { on = false; Call("OnDisable"); }
        }

        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Pending { mb = this, name = methodName, time = Time.time + Math.Max(0, time) });
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(p => p.mb == (object)this && p.name == methodName);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            if (c.Advance()) Host.coroutines.Add(c);
            return c;
        }
    }

    public sealed class WaitForEndOfFrame { }
    public class AsyncOperation
    {
        public virtual bool isDone => true;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal bool done;

        /// <summary>
        /// Any other yielded value, WaitForEndOfFrame included, waits only until the next Frame;
        /// Unity resumes after WaitForEndOfFrame later in the same frame.
        /// </summary>
        internal bool Waiting => frame == Time.frameCount || (wait is AsyncOperation op ? !op.isDone : wait is Coroutine c && !c.done);

        internal bool Advance()
        {
            while (stack.Count > 0)
            {
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Host.LogException(ex); stack.Clear(); break; }
                if (!more) { stack.Pop(); continue; }
                wait = e.Current;
                frame = Time.frameCount;
                if (wait is IEnumerator inner) { stack.Push(inner); continue; }
                return true;
            }
            done = true;
            return false;
        }
    }

    public static class Host
    {
        public static event Action onFrame;
        public static bool quit;

        internal struct Pending { public MonoBehaviour mb; public string name; public float time; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        static MonoBehaviour[] Behaviours() => objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).ToArray();

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.elapsed += seconds;
            Time.frameCount++;
            var all = Behaviours();
            foreach (var b in all)
                if (b.on && !b.destroyed && !b.started) { b.started = true; b.Call("Start"); }
            // FixedUpdate runs exactly once per Frame here, whatever the step; Unity runs it on a
            // fixed timestep, zero or several times per rendered frame.
            foreach (var b in all) if (b.on && b.started && !b.destroyed) b.Call("FixedUpdate");
            foreach (var b in all) if (b.on && b.started && !b.destroyed) b.Call("Update");
            var due = invokes.Where(p => p.time <= Time.time).OrderBy(p => p.time).ToArray();
            invokes.RemoveAll(p => p.time <= Time.time);
            foreach (var p in due) if (!p.mb.destroyed && !p.mb.go.destroyed) p.mb.Call(p.name);
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                if (!c.Waiting && !c.Advance()) coroutines.Remove(c);
            }
            try { onFrame?.Invoke(); } catch (Exception e) { LogException(e); }
            Input.keys.Clear();
        }

        static void SendAll(string name, object arg = null)
        {
            foreach (var b in Behaviours()) if (!b.destroyed && b.awoken && b.go.activeInHierarchy) b.Call(name, arg);
        }
        public static void Quit() => SendAll("OnApplicationQuit");
        public static void Focus(bool focus) => SendAll("OnApplicationFocus", focus);
        public static void Pause(bool paused)
        {
            if (paused) { Focus(false); SendAll("OnApplicationPause", true); }
            else { SendAll("OnApplicationPause", false); Focus(true); }
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parentT is null) Object.Destroy(g);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            Time.elapsed = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Input.keys.Clear();
            Input.mousePosition = Vector3.zero;
            Camera.all.Clear();
            Resources.cache.Clear();
            quit = false;
        }

        internal static void Refresh(GameObject g)
        {
            bool act = g.scene && g.activeInHierarchy;
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb) mb.Sync(act);
            foreach (var t in g.transform.children.ToArray()) Refresh(t.go);
        }

        internal static void LogException(Exception e) => Console.Error.WriteLine(e);
    }

    static class Clone
    {
        static readonly HashSet<Type> core = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject) };
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Make(Object original, Transform parent, bool worldStays)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject || original is Component)
            {
                var src = original is GameObject g0 ? g0 : ((Component)original).go;
                var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                var copy = CopyTree(src, map);
                copy.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map, 0);
                if (parent != null) copy.transform.SetParent(parent, worldStays);
                Host.Refresh(copy);
                return map[original];
            }
            var o = (Object)CloneMemberwise(original);
            o.name = original.name + "(Clone)";
            return o;
        }

        static object CloneMemberwise(object o) => typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { active = src.active };
            map[src] = g;
            g.transform.CopyFrom(src.transform);
            map[src.transform] = g.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.components.Add(n);
                if (c is Behaviour b) ((Behaviour)n)._enabled = b._enabled;
                n.Added();
                map[c] = n;
            }
            foreach (var t in src.transform.children)
            {
                var child = CopyTree(t.go, map);
                child.transform.parentT = g.transform;
                g.transform.children.Add(child.transform);
            }
            return g;
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || core.Contains(f.DeclaringType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == engine;
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && !core.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) yield return f;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(type))
                if (TryCopy(f.GetValue(from), f.FieldType, map, depth, out var v)) f.SetValue(to, v);
        }

        static bool TryCopy(object v, Type t, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            if (typeof(Object).IsAssignableFrom(t)) { if (v != null && map.TryGetValue((Object)v, out var m)) result = m; return true; }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (depth > 10 || typeof(Delegate).IsAssignableFrom(t)) return false;
            // A null array, list or serializable object stays null in the copy here, whereas
            // Unity's serializer gives such fields an empty or new instance.
            if (v == null) return t.IsArray || IsList(t) || Custom(t);
            if (t.IsArray)
            {
                var et = t.GetElementType();
                var src = (Array)v;
                var arr = Array.CreateInstance(et, src.Length);
                for (int i = 0; i < src.Length; i++) { if (!TryCopy(src.GetValue(i), et, map, depth + 1, out var e)) return false; arr.SetValue(e, i); }
                result = arr;
                return true;
            }
            if (IsList(t))
            {
                var et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) { if (!TryCopy(x, et, map, depth + 1, out var e)) return false; list.Add(e); }
                result = list;
                return true;
            }
            if (!Custom(t) || t.IsInterface || t.IsAbstract) return false;
            var o = RuntimeHelpers.GetUninitializedObject(v.GetType());
            var ctor = v.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) o = ctor.Invoke(null);
            CopyFields(v, o, v.GetType(), map, depth + 1);
            result = o;
            return true;
        }

        static bool Custom(Type t) => (t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType) && t != typeof(object) && !t.FullName.StartsWith("System.");
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only one required type is possible here; Unity's RequireComponent also takes two or
        /// three.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        internal static double elapsed;
        public static float time => (float)elapsed;
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        /// <summary>
        /// Frame clears the keys, so anyKey and GetKeyDown see a Press only until the end of the
        /// next Frame, while Unity's anyKey stays true as long as a key is held.
        /// </summary>
        public static bool anyKey => keys.Count > 0;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static void Press(KeyCode key) => keys.Add(key);
    }

    public enum KeyCode
    {
        F1 = 282, F2, F3, F4,
        Mouse0 = 323,
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}
