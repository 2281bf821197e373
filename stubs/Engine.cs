// Stand-in for the Unity engine's player loop (UnityEngine): scenes from a build list, the frame
// loop with Awake/Start/Update/LateUpdate, coroutines, Invoke, delayed Destroy, Instantiate and the
// physics messages. The example host fills the build list and runs the frames. Written from the
// game's callers; not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Fixed frame length in seconds.</summary>
        public const float FrameTime = 1f / 60f;
        public static readonly List<KeyValuePair<string, Action>> buildList = new List<KeyValuePair<string, Action>>();
        /// <summary>Exceptions that a script threw; the frame goes on, as in the engine.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static bool quit;
        public static int activeScene = -1;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> pendingDestroys = new List<KeyValuePair<float, Object>>();
        static readonly HashSet<long> contacts = new HashSet<long>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool loading;
        static int pendingScene = -1;
        static AsyncOperation pendingAsync;

        internal class Invocation { public MonoBehaviour target; public string method; public float time; }

        /// <summary>Adds a scene builder; its index in the list is the scene's build index.</summary>
        public static void AddScene(string name, Action build) { buildList.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Drops every object and timer and resets time, for a fresh run in one process.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) Destroy(g, 0f);
            objects.Clear(); invokes.Clear(); coroutines.Clear(); pendingDestroys.Clear(); contacts.Clear();
            exceptions.Clear();
            quit = false; activeScene = -1; pendingScene = -1; pendingAsync = null;
            Time.Reset();
            Input.keys.Clear(); Input.pressed.Clear();
        }

        /// <summary>Marks an object built by a scene as a prefab: kept out of the scene, copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.inScene).ToList(); }

        internal static int SceneIndex(string name)
        {
            int i = buildList.FindIndex(s => s.Key == name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' is not in the build list");
            return i;
        }

        internal static void RequestLoad(int index) { pendingScene = index; }

        internal static AsyncOperation RequestLoadAsync(int index)
        {
            pendingAsync = new AsyncOperation { allowSceneActivation = true, scene = index };
            return pendingAsync;
        }

        /// <summary>Replaces every object that DontDestroyOnLoad did not keep with the scene's objects.</summary>
        public static void LoadNow(int index)
        {
            foreach (GameObject g in objects.ToList())
                if (!g.transform.root.gameObject.kept) Destroy(g, 0f);
            coroutines.RemoveAll(c => c.owner.destroyed || c.owner.gameObject.destroyed);
            invokes.RemoveAll(i => i.target.gameObject.destroyed);
            activeScene = index;
            loading = true;
            try { buildList[index].Value(); }
            finally { loading = false; }
            foreach (GameObject g in objects.ToList())
                if (g.transform.parent == null) AwakeTree(g);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (loading || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                Behaviour b = c as Behaviour;
                if (b != null && !b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name);
                methods[key] = m;
            }
            return m;
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message);
            // A handler whose parameter count differs from the arguments is skipped, so an
            // OnCollisionEnter declared without its Collision parameter is never called here,
            // though Unity calls such a handler.
            if (m == null || m.GetParameters().Length != args.Length) return;
            try { m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(e.InnerException, target.GetType().Name + "." + message); }
        }

        static void Report(Exception e, string where)
        {
            exceptions.Add(e);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
        }

        internal static void Destroy(Object o, float delay)
        {
            if (!o) return;
            // With no delay the object goes at once, and no OnDestroy is sent to its scripts,
            // whereas Unity defers destruction to the end of the current frame and calls
            // OnDestroy.
            if (delay > 0f) { pendingDestroys.Add(new KeyValuePair<float, Object>(Time.time + delay, o)); return; }
            GameObject go = o as GameObject;
            if (go == null) { o.destroyed = true; return; }
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToList()) Destroy(child.gameObject, 0f);
            objects.Remove(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        /// <summary>
        /// Copies an object with its components and children; references into the copied hierarchy
        /// point at the copies.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasLoading = loading;
            loading = true;
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            loading = wasLoading;
            AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.gameObject = copy;
                    copy.components.Add(n);
                    map[c] = n;
                }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Every instance field is copied, private and non-serialized ones too, whereas Unity's
        /// Instantiate carries over only serialized fields, so a clone here can keep private state
        /// that a Unity clone would not.
        /// </summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null) return map.ContainsKey(o) ? map[o] : o;
            Array a = value as Array;
            if (a != null && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            return value;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine c in coroutines.Where(c => !c.owner.gameObject.activeInHierarchy).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static bool Waiting(object w)
        {
            WaitForSeconds s = w as WaitForSeconds;
            if (s != null) return Time.time < s.until;
            AsyncOperation a = w as AsyncOperation;
            if (a != null) return !a.isDone;
            Coroutine c = w as Coroutine;
            return c != null && !c.done;
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                bool more;
                try { more = c.stack.Peek().MoveNext(); }
                catch (Exception e) { Report(e, c.owner.GetType().Name + " coroutine"); c.done = true; return; }
                if (!more) { c.stack.Pop(); continue; }
                object y = c.stack.Peek().Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { c.stack.Push(nested); continue; }
                WaitForSeconds s = y as WaitForSeconds;
                if (s != null) s.until = Time.time + s.seconds;
                c.waiting = y;
                return;
            }
            c.done = true;
        }

        static bool Runs(Behaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            // Each frame advances time by the fixed FrameTime, whereas in the engine the frame
            // length varies from frame to frame.
            Time.Advance(FrameTime);
            Input.NextFrame();
            // A new object's Start comes before the physics of its first frame.
            List<Behaviour> live = Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().ToList();
            foreach (Behaviour b in live)
                if (!b.started && Runs(b)) { b.started = true; Send(b, "Start"); }
            StepPhysics();
            foreach (Behaviour b in live)
                if (b.started && Runs(b)) Send(b, "Update");
            foreach (Invocation i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.target.destroyed) Send(i.target, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (Waiting(c.waiting)) continue;
                Advance(c);
                if (c.done) coroutines.Remove(c);
            }
            foreach (Behaviour b in live)
                if (b.started && Runs(b)) Send(b, "LateUpdate");
            foreach (KeyValuePair<float, Object> d in pendingDestroys.Where(d => d.Key <= Time.time).ToList())
            {
                pendingDestroys.Remove(d);
                Destroy(d.Value, 0f);
            }
            if (pendingAsync != null && pendingAsync.allowSceneActivation)
            {
                AsyncOperation op = pendingAsync;
                pendingAsync = null;
                pendingScene = -1;
                LoadNow(op.scene);
                op.isDone = true;
            }
            if (pendingScene >= 0)
            {
                int s = pendingScene;
                pendingScene = -1;
                LoadNow(s);
            }
        }

        /// <summary>Runs frames for the given game-independent seconds, or until the game quits.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < (int)Math.Round(seconds / FrameTime) && !quit; i++) Step();
        }

        /// <summary>
        /// Pairs here count as touching on overlap alone, with no Rigidbody needed and no layer
        /// filtering, and only enter and trigger-stay messages go out; Unity needs a Rigidbody on
        /// one of the pair and also sends OnTriggerExit, OnCollisionStay and OnCollisionExit.
        /// </summary>
        static void StepPhysics()
        {
            List<Collider> colliders = Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToList();
            HashSet<long> now = new HashSet<long>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
                    long key = Math.Min(a.id, b.id) * 1000000L + Math.Max(a.id, b.id);
                    now.Add(key);
                    bool entered = !contacts.Contains(key);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (entered) { Message(a, "OnTriggerEnter", b); Message(b, "OnTriggerEnter", a); }
                        Message(a, "OnTriggerStay", b); Message(b, "OnTriggerStay", a);
                    }
                    else if (entered)
                    {
                        Message(a, "OnCollisionEnter", new Collision { collider = b });
                        Message(b, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Message(Collider to, string message, object arg)
        {
            foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!m.destroyed && to.gameObject.activeInHierarchy) Send(m, message, arg);
        }
    }
}
