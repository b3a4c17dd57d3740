// Stand-in for the Unity engine (not Unity's code): the frame loop, messages, timers and scenes, with the host side
// (Engine.Register, Load, Step, Reset) that the example and the tests drive it through.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static bool loading;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(MonoBehaviour owner, string method, double due, float rate)> invokes = new();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double due)> destroys = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        static string sceneToLoad;
        internal static int frame;

        /// <summary>Host side: a scene is a builder that creates its objects; Awake runs once it returns.</summary>
        public static void Register(string name, Action build) => scenes[name] = build;

        /// <summary>Host side: a prefab is an object outside the scene: it gets no messages and Find skips it.</summary>
        public static GameObject Prefab(string name, params Type[] types)
        {
            GameObject go = new GameObject(name, types);
            go.asset = true;
            return go;
        }

        public static void Load(string name)
        {
            foreach (GameObject go in objects.Where(o => !Root(o).keep).ToList()) DestroyNow(go);
            int first = components.Count;
            loading = true;
            try { scenes[name](); }
            finally { loading = false; }
            foreach (Component c in components.Skip(first).ToList())
                if (c.gameObject.live) Wake(c);
        }

        /// <summary>Host side: one frame. ui runs where the event system would, before the scripts' Update.</summary>
        public static void Step(float deltaTime, Action ui = null)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.timeAsDouble += deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started).ToList())
                if (Runs(b)) { b.started = true; Call(b, "Start"); }
            ui?.Invoke();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList())
                if (Runs(b)) Call(b, "Update");
            RunTimers();
            foreach (Animator a in components.OfType<Animator>().ToList())
                if (a.enabled && a.gameObject.live) a.Advance(deltaTime);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started).ToList())
                if (Runs(b)) Call(b, "LateUpdate");
            // Contacts are handled after LateUpdate here. Unity steps physics, and sends its
            // collision and trigger callbacks, in the fixed step before Update.
            Physics2D.Contacts();
            foreach (var d in destroys.Where(d => d.due <= Time.timeAsDouble + 1e-6).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.target);
            }
            Input.Clear();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
        }

        /// <summary>Host side: the components of type T on active scene objects, in the order they were made.</summary>
        public static List<T> Live<T>() where T : Component => components.OfType<T>().Where(c => c.gameObject.live).ToList();

        /// <summary>Host side: forget every object, timer and setting, as before a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            Physics2D.ignored.Clear();
            Physics2D.touching.Clear();
            Input.Clear();
            sceneToLoad = null;
            Time.timeAsDouble = 0;
            Time.deltaTime = 0;
            Application.quitRequested = false;
        }

        internal static void RequestLoad(string name) => sceneToLoad = name;

        static IEnumerable<MonoBehaviour> Behaviours() => components.OfType<MonoBehaviour>();
        static bool Runs(MonoBehaviour b) => b.awoken && b.enabled && b.gameObject.live;

        internal static GameObject Root(Object o) => o.Go().transform.root.gameObject;

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            components.Add(c);
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.enabled) Call(b, "OnEnable");
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static void ActiveChanged(GameObject go)
        {
            foreach (GameObject g in Tree(go).ToList())
            {
                if (!g.activeInHierarchy)
                {
                    coroutines.RemoveAll(c => c.owner.gameObject == g);
                    g.GetComponent<Animator>()?.ResetState();
                }
                else if (!loading && g.live)
                    foreach (Component c in g.components.ToList())
                        if (c is MonoBehaviour b && b.awoken && b.enabled) Call(b, "OnEnable");
                        else Wake(c);
            }
        }

        /// <summary>Calls a message by name on the runtime type or its bases, private ones included.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            int count = arg == null ? 0 : 1;
            if (!methods.TryGetValue((b.GetType(), name + count), out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == count);
                methods[(b.GetType(), name + count)] = m;
            }
            if (m == null) return false;
            try { m.Invoke(b, arg == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }

        internal static void Schedule(MonoBehaviour b, string method, float time, float rate) =>
            invokes.Add((b, method, Time.timeAsDouble + time, rate));

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = b, routine = routine };
            Resume(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (!c.routine.MoveNext()) { c.done = true; return; }
            c.frame = frame;
            // Only WaitForSeconds delays by time. Any other yielded value resumes on the next
            // frame, including a nested IEnumerator or Coroutine, which Unity would instead run to
            // its end first.
            c.resumeAt = Time.timeAsDouble + ((c.routine.Current as WaitForSeconds)?.seconds ?? 0);
        }

        static void RunTimers()
        {
            double now = Time.timeAsDouble + 1e-6;
            foreach (var i in invokes.Where(i => i.due <= now).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(i);
                if (i.owner.destroyed) continue;
                if (i.rate >= 0) invokes.Add((i.owner, i.method, i.due + i.rate, i.rate));
                Call(i.owner, i.method);
            }
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.frame >= frame || c.resumeAt > now || !c.owner.gameObject.live) continue;
                Resume(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Destroy(Object o, float t)
        {
            if (o is not null) destroys.Add((o, Time.timeAsDouble + t));
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
                return;
            }
            GameObject go = (GameObject)o;
            foreach (GameObject g in Tree(go).ToList())
            {
                g.destroyed = true;
                objects.Remove(g);
                foreach (Component part in g.components)
                {
                    part.destroyed = true;
                    components.Remove(part);
                }
                coroutines.RemoveAll(x => x.owner.gameObject == g);
                invokes.RemoveAll(x => x.owner.gameObject == g);
            }
            go.transform.parent?.children.Remove(go.transform);
        }

        /// <summary>Instantiate: the hierarchy with its components; public fields copied, references into the copy remapped.</summary>
        internal static GameObject Clone(GameObject original, Transform parent, Vector3 position, Quaternion rotation, bool world)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map, original.name + "(Clone)");
            // Only public fields are copied, and plain class values stay shared by reference.
            // Unity's Instantiate also copies [SerializeField] private fields and duplicates
            // serializable class values.
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && p.Key is not Transform).ToList())
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.transform.SetParent(parent, false);
            if (world) { copy.transform.position = position; copy.transform.rotation = rotation; }
            else { copy.transform.localPosition = position; copy.transform.localRotation = rotation; }
            if (!loading && copy.live)
                foreach (GameObject g in Tree(copy).Where(g => g.live).ToList())
                    foreach (Component c in g.components.ToList()) Wake(c);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map, string name)
        {
            GameObject copy = new GameObject(name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.activeSelf = original.activeSelf;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => c is not Transform))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                Attach(copy, n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, map, child.name).transform.SetParent(copy.transform, false);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in list) n.Add(Remap(x, map));
                return n;
            }
            return value;
        }
    }

    public static class Time
    {
        internal static double timeAsDouble;
        public static float deltaTime { get; internal set; }
    }

    /// <summary>Set by the host for one frame, cleared at its end.</summary>
    public static class Input
    {
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<int> mouse = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>
        /// A button name never pressed gives false here, where Unity throws for a button not set up
        /// in its input settings.
        /// </summary>
        public static bool GetButtonDown(string name) => buttons.Contains(name);
        /// <summary>
        /// An axis never set reads 0 here, where Unity throws ArgumentException for an axis not set
        /// up in its input settings.
        /// </summary>
        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        public static bool GetMouseButtonDown(int button) => mouse.Contains(button);

        public static void PressButton(string name) => buttons.Add(name);
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void PressMouseButton(int button) => mouse.Add(button);

        internal static void Clear()
        {
            buttons.Clear();
            mouse.Clear();
            axes.Clear();
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; }
        public static string streamingAssetsPath { get; set; }
        /// <summary>Host side: set by Quit.</summary>
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// Only sets the flag for the host, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing in this stub.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host rebuilds the scene registered under this name at the end of the frame.</summary>
        public static void LoadScene(string name) => Engine.RequestLoad(name);
    }
}
