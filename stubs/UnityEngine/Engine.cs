// Stand-in for the engine's player loop: scene loading, the life cycle (Awake, Start, Update,
// OnDisable), coroutines, Invoke, deferred Destroy and Instantiate's copy of a GameObject tree.
// The host program drives it one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Action> posted = new List<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static string pendingScene;
        static bool building;

        internal static double time;
        internal static float deltaTime;

        public static int FrameCount { get; private set; }

        public static bool QuitRequested { get; internal set; }

        /// <summary>Where Debug.Log and the stand-ins write; the console by default.</summary>
        public static TextWriter Output = Console.Out;

        /// <summary>Exceptions thrown by game code during frames, as the engine would log them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Clears all state, for a new run in the same process.</summary>
        public static void Reset()
        {
            behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); posted.Clear();
            scenes.Clear(); roots.Clear(); Errors.Clear();
            pendingScene = null; building = false; time = 0; deltaTime = 0; FrameCount = 0; QuitRequested = false;
            Input.Clear();
            DirectTapPluginAndroid.Reset();
            Facebook.FB.Reset();
        }

        internal static void Log(string line) { Output.WriteLine(line); }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// Builds a scene with its builder: every Awake runs after the whole scene exists, and every
        /// Start before the first Update.
        /// </summary>
        public static void LoadScene(string name)
        {
            // Every root object is destroyed, with OnDisable, before the new scene is built;
            // DontDestroyOnLoad has no counterpart here, so nothing outlives a load.
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            roots.Clear();
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (Behaviour b in behaviours.ToList()) Wake(b);
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = name;
        }

        /// <summary>Marks a tree as a template: nothing on it ever runs; Instantiate copies it into the scene.</summary>
        public static void MakePrefab(GameObject root)
        {
            root.isPrefab = true;
            foreach (Transform child in root.transform) MakePrefab(child.gameObject);
            behaviours.RemoveAll(b => ReferenceEquals(b.owner, root));
        }

        internal static void Added(Component c)
        {
            if (!(c is Behaviour b) || c.owner.isPrefab) return;
            behaviours.Add(b);
            if (!building) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            if (b.awoken || b.destroyed || b.owner.isPrefab || !b.owner.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static bool IsRunning(Behaviour b)
        {
            return b.awoken && b.enabled && !b.destroyed && b.owner.activeInHierarchy;
        }

        internal static void RunningChanged(Behaviour b, bool wasRunning)
        {
            if (wasRunning && !IsRunning(b)) Call(b, "OnDisable");
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfValue == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfValue = value;
            ActiveChanged(go, was);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (wasActive == now || go.isPrefab) return;
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
            {
                if (now && b.owner.activeInHierarchy) { if (!building) Wake(b); }
                else if (!now && b.awoken && b.enabled) Call(b, "OnDisable");
            }
        }

        // ---- frames ----

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            // The life cycle sends only Awake, Start, Update and OnDisable. Unlike Unity, the
            // engine never sends OnEnable, LateUpdate, FixedUpdate or OnDestroy itself, though
            // Invoke or SendMessage can still reach such methods by name.
            FrameCount++;
            deltaTime = dt;
            time += dt;

            foreach (Action a in posted.ToList()) { posted.Remove(a); Guard(a); }

            foreach (Behaviour b in behaviours.ToList())
            {
                if (!b.started && IsRunning(b)) { b.started = true; Call(b, "Start"); }
            }
            foreach (Behaviour b in behaviours.ToList())
            {
                if (b.started && IsRunning(b)) Call(b, "Update");
            }

            foreach (var inv in invokes.Where(i => i.at <= time + 1e-6).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner.destroyed) Call(inv.owner, inv.method);
            }

            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && Ready(c)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);

            foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();

            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
            Input.Clear();
        }

        /// <summary>Runs an action at the start of the next frame (the services answer this way).</summary>
        public static void Post(Action action) { posted.Add(action); }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                Errors.Add(inner);
                Log("Exception: " + inner);
            }
        }

        // ---- reflection calls ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
            }
            methods[(type, name)] = m;
            return m;
        }

        internal static void Call(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null) return;
            Guard(() =>
            {
                object result = m.Invoke(c, null);
                if (result is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            });
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>
        /// A coroutine ends on its own only when its owner is destroyed, apart from
        /// StopAllCoroutines. Deactivating the owner's GameObject leaves it running, whereas Unity
        /// stops coroutines on deactivation.
        /// </summary>
        static bool Ready(Coroutine c)
        {
            if (c.owner.destroyed) { c.done = true; return false; }
            if (c.yieldFrame == FrameCount && !(c.waitingOn is Coroutine)) return false;
            switch (c.waitingOn)
            {
                case WaitForSeconds w: return time + 1e-6 >= c.resumeAt;
                case WWW www: return www.isDone;
                case Coroutine inner: return inner.done;
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more = false, failed = true;
                Guard(() => { more = top.MoveNext(); failed = false; });
                if (failed) break;
                if (!more) { c.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = current;
                c.yieldFrame = FrameCount;
                if (current is WaitForSeconds w) c.resumeAt = time + w.seconds;
                return;
            }
            c.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner))) c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, time + delay));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform is never removed on its own: destroying one destroys its whole
            // GameObject. Unity refuses to destroy a Transform and logs an error.
            if (obj is Component comp && !(obj is Transform))
            {
                if (comp is Behaviour b && IsRunning(b)) Call(b, "OnDisable");
                Kill(comp);
                comp.owner.components.Remove(comp);
                return;
            }
            GameObject go = obj is GameObject g ? g : ((Component)obj).owner;
            if (go.activeInHierarchy) { go.activeSelfValue = false; ActiveChanged(go, true); }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
            KillTree(go);
        }

        static void KillTree(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) Kill(c);
            foreach (Transform child in go.transform) KillTree(child.gameObject);
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b) behaviours.Remove(b);
            if (c is MonoBehaviour m) { StopCoroutines(m); CancelInvoke(m, null); }
        }

        /// <summary>Every root object of the loaded scene, templates left out.</summary>
        public static IEnumerable<GameObject> Roots { get { return roots.Where(r => !r.destroyed && !r.isPrefab).ToList(); } }

        internal static void RootChanged(GameObject go, bool isRoot)
        {
            if (isRoot) { if (!roots.Contains(go)) roots.Add(go); }
            else roots.Remove(go);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original)
        {
            // Only a GameObject or a component can be cloned here, because any other Object fails
            // this cast. Unity also copies other objects, such as textures.
            GameObject src = original is GameObject g ? g : ((Component)original).owner;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, from.GetType(), typeof(Component), map);
            }
            foreach (var pair in map)
            {
                if (pair.Value is Behaviour b) { behaviours.Add(b); Wake(b); }
            }
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, activeSelfValue = src.activeSelfValue };
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) { go.transform.parent = parent; }
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.Live.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(object from, object to, Type type, Type stop, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0) || f.IsDefined(typeof(SerializeField));
                    if (serialized && !f.IsInitOnly && Serializable(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly;
        }

        /// <summary>
        /// A null field of a plain serializable class stays null in the copy; Unity's serializer
        /// gives such a field a fresh instance instead.
        /// </summary>
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string s: return s;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CopyValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            Type type = value.GetType();
            if (type.IsValueType) return value;
            object plain = Activator.CreateInstance(type, true);
            CopyFields(value, plain, type, typeof(object), map);
            return plain;
        }
    }
}
