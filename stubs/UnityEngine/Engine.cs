// Stand-in for Unity's player loop. Engine is the stand-in's own (not a Unity API): it keeps the
// scene's objects and runs frames for host/ (Awake, Start, FixedUpdate with physics, Update,
// coroutines, Invoke, rendering messages, end-of-frame destroys), loads scenes and prefabs that
// host/ hands over, takes taps, moves the device clock and sends OnApplicationPause.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame moves Time.time on by exactly 1/60 s here, unlike Unity, where the frame
        /// time is measured and varies; against the 0.02 s FixedStep this gives FixedUpdate in five
        /// of every six frames, since 6 × 1/60 = 5 × 0.02.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        public const float FixedStep = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool buildingAsset;
        private static List<Component> deferredAwake;
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Action> nextFrame = new List<Action>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<SpriteRenderer> seen = new HashSet<SpriteRenderer>();
        private static string pendingScene;
        private static float fixedTime;
        private static TimeSpan clockOffset;
        private static bool tapped;

        /// <summary>Builds a scene's objects by name; set by host/.</summary>
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Builds the prefab at a Resources path; set by host/.</summary>
        public static Func<string, GameObject> Prefabs = path => new GameObject(path);
        /// <summary>Where Debug.Log and the plug-in stand-ins write.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>Every exception a script threw, in order.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static string SceneName { get; private set; }

        /// <summary>The device clock, moved on by MoveClock while the app sleeps.</summary>
        public static DateTime DeviceNow { get { return DateTime.Now + clockOffset; } }
        public static void MoveClock(double seconds) { clockOffset += TimeSpan.FromSeconds(seconds); }

        /// <summary>Throws the old scene away and starts a fresh engine on a data folder.</summary>
        public static void Reset(string dataPath, int seed = 1)
        {
            foreach (GameObject go in objects) Kill(go);
            objects = new List<GameObject>();
            foreach (Object a in assets.Values) Kill(a);
            assets.Clear(); toDestroy.Clear(); nextFrame.Clear(); routines.Clear(); seen.Clear(); Exceptions.Clear();
            pendingScene = null; SceneName = null; fixedTime = 0; tapped = false; clockOffset = TimeSpan.Zero;
            Time.time = 0; Input.anyKeyDown = false; Physics2D.Reset();
            Application.persistentDataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            PlayerPrefs.Load();
            Random.InitState(seed);
        }

        public static void NextFrame(Action action) { nextFrame.Add(action); }
        public static void Tap() { tapped = true; }
        internal static void LoadScene(string name) { pendingScene = name; }

        /// <summary>
        /// No OnApplicationQuit is sent here, unlike Unity, which sends it to the scripts before
        /// the application quits.
        /// </summary>
        public static void Quit() { PlayerPrefs.Save(); }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationPause", paused);
        }

        /// <summary>Runs one frame; during runs inside it where a button press would.</summary>
        public static void Step(Action during = null)
        {
            Input.anyKeyDown = tapped;
            tapped = false;
            if (pendingScene != null) BuildScene();
            foreach (Action a in nextFrame.ToArray()) { nextFrame.Remove(a); Guard(a); }

            fixedTime += FrameTime;
            while (fixedTime >= FixedStep)
            {
                fixedTime -= FixedStep;
                Time.deltaTime = FixedStep;
                StartPending();
                foreach (MonoBehaviour b in Behaviours()) Call(b, "FixedUpdate");
                Physics2D.Step(FixedStep);
            }

            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            StartPending();
            // LateUpdate is never sent in this stub, unlike Unity, which calls it after Update and
            // the coroutines that waited a frame.
            foreach (MonoBehaviour b in Behaviours()) Call(b, "Update");
            if (during != null) Guard(during);
            RunRoutines(false);
            Render();
            RunRoutines(true);
            FlushDestroy();
        }

        // ---- objects ----

        internal static IEnumerable<Component> ActiveComponents()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (!c.destroyed) yield return c;
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (Component c in ActiveComponents())
                if (c is MonoBehaviour b && b.enabled && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) yield return b;
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (deferredAwake != null) deferredAwake.Add(c);
            else if (c.gameObject.activeInHierarchy) Awake(c);
        }

        private static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            // Only Awake is sent; OnEnable, which Unity calls right after Awake on an active
            // script, is never sent here, nor is OnDisable on SetActive(false).
            if (c is MonoBehaviour) Call(c, "Awake");
        }

        internal static void AwakeTree(GameObject root)
        {
            if (root.isAsset || deferredAwake != null) return;
            foreach (GameObject go in root.transform.Tree())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) Awake(c);
        }

        private static void AwakeAll(List<Component> list)
        {
            foreach (Component c in list)
                if (c.gameObject.activeInHierarchy) Awake(c);
        }

        private static void StartPending()
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started) continue;
                b.started = true;
                MethodInfo m = FindMessage(b.GetType(), "Start");
                if (m == null) continue;
                if (m.ReturnType == typeof(IEnumerator)) Guard(() => b.StartCoroutine((IEnumerator)m.Invoke(b, null)));
                else Call(b, "Start");
            }
        }

        private static void BuildScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) Kill(go);
            objects.RemoveAll(go => go.destroyed);
            SceneName = name;
            deferredAwake = new List<Component>();
            try { Scenes[name](); }
            finally
            {
                List<Component> list = deferredAwake;
                deferredAwake = null;
                AwakeAll(list);
            }
        }

        /// <summary>Loads a Resources asset once; prefabs are built by host/ outside the scene.</summary>
        internal static Object LoadAsset(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (assets.TryGetValue(key, out Object asset)) return asset;
            bool was = buildingAsset;
            buildingAsset = true;
            try
            {
                // A missing resource is not detected here: the asset is whatever Prefabs builds, a
                // new empty Sprite, an 8 by 8 Texture2D or a new instance of the type, unlike
                // Unity, where a path with no resource gives null.
                if (type == typeof(GameObject) || type == typeof(Object)) asset = Prefabs(path);
                else if (type == typeof(Sprite)) asset = new Sprite();
                else if (type == typeof(Texture2D)) asset = new Texture2D(8, 8);
                else asset = (Object)Activator.CreateInstance(type);
            }
            finally { buildingAsset = was; }
            if (asset != null && asset.name == null) asset.name = path.Substring(path.LastIndexOf('/') + 1);
            assets[key] = asset;
            return asset;
        }

        /// <summary>Builds an asset object (a prefab or template) that is never in a scene.</summary>
        public static GameObject BuildAsset(Func<GameObject> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try { return build(); } finally { buildingAsset = was; }
        }

        internal static Object Instantiate(Object original)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            List<Component> outer = deferredAwake;
            bool was = buildingAsset;
            deferredAwake = new List<Component>();
            buildingAsset = false;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy.transform.localPosition = source.transform.position;
            }
            finally
            {
                List<Component> list = deferredAwake;
                deferredAwake = outer;
                buildingAsset = was;
                if (outer != null) outer.AddRange(list); else AwakeAll(list);
            }
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                Added(n);
            }
            foreach (Transform child in source.transform.children)
                if (!child.destroyed) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>Copies what Unity would serialise: public and [SerializeField] fields of the
        /// game's scripts, every plain field of the stand-ins; references into the copied tree
        /// point at the copies.</summary>
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            bool own = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    bool isOwn = own || t.Assembly == typeof(Engine).Assembly;
                    if (!isOwn && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = f.GetValue(from);
                    if (!Copyable(f.FieldType, v)) continue;
                    f.SetValue(to, Remap(v, map));
                }
            }
        }

        /// <summary>
        /// Only value types, strings, Object references and arrays of these are copied; a List or
        /// plain class field keeps what the new instance's constructor set, unlike Unity, which
        /// also serialises List fields and [Serializable] classes.
        /// </summary>
        private static bool Copyable(Type type, object value)
        {
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            return type.IsArray && Copyable(type.GetElementType(), null);
        }

        private static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return v;
        }

        internal static void MarkDestroy(Object obj)
        {
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        private static void FlushDestroy()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                // Destroying a Transform kills its whole GameObject here, unlike Unity, which will
                // not destroy a Transform and logs an error instead.
                if (o is Component c && !(o is Transform)) { c.destroyed = true; c.gameObject.components.Remove(c); }
                else Kill(o as GameObject ?? ((Component)o).gameObject);
            }
            objects.RemoveAll(go => go.destroyed);
        }

        /// <summary>
        /// Neither this nor the component branch of FlushDestroy sends OnDestroy, unlike Unity,
        /// which calls it on the destroyed scripts.
        /// </summary>
        private static void Kill(Object o)
        {
            if (o is GameObject go)
            {
                foreach (GameObject g in go.transform.Tree())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (o != null) o.destroyed = true;
        }

        // ---- messages ----

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (candidate.Name == name) { m = candidate; break; }
            messages[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message method by name, whatever its access; an exception is logged
        /// with its stack and the frame goes on, as in Unity.</summary>
        internal static void Call(Component c, string name, object arg = null)
        {
            MethodInfo m = FindMessage(c.GetType(), name);
            if (m == null || c.destroyed) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            Guard(() =>
            {
                try { m.Invoke(c, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            });
        }

        internal static void Send(GameObject go, string name, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour) Call(c, name, arg);
        }

        private static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                Exceptions.Add(e);
                Out.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        // ---- coroutines and Invoke ----

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public object wait;
            public float until;
            public Action invoke;
            public string name;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name = null)
        {
            var r = new Routine { owner = owner, it = routine, name = name };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        /// <summary>Stops the owner's coroutines started by that method name.</summary>
        internal static void StopCoroutine(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(r => r.owner == owner && r.name == name);
        }

        internal static void Invoke(MonoBehaviour owner, string name, float time)
        {
            routines.Add(new Routine { owner = owner, until = Time.time + time, invoke = () => Call(owner, name) });
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (r.owner.destroyed || (r.invoke == null && !r.owner.gameObject.activeInHierarchy)) { routines.Remove(r); continue; }
                if (r.invoke != null)
                {
                    if (!endOfFrame && Time.time >= r.until - 1e-5f) { routines.Remove(r); r.invoke(); }
                    continue;
                }
                // Any other yielded value, a Coroutine included, resumes the routine on the next
                // frame, unlike Unity, where yielding a Coroutine waits for it to finish;
                // WaitForSeconds is timed against Time.time with a 1e-5 s slack.
                bool ready = endOfFrame ? r.wait is WaitForEndOfFrame
                    : r.wait is WaitForSeconds ? Time.time >= r.until - 1e-5f
                    : !(r.wait is WaitForEndOfFrame);
                if (ready) Advance(r);
            }
        }

        /// <summary>Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its
        /// time, WaitForEndOfFrame the frame's end.</summary>
        private static void Advance(Routine r)
        {
            bool more = false;
            Guard(() => more = r.it.MoveNext());
            if (!more) { routines.Remove(r); return; }
            r.wait = r.it.Current;
            if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
        }

        // ---- rendering ----

        /// <summary>Sends OnWillRenderObject to objects whose sprite lies in the main camera's view,
        /// and OnBecameInvisible once to a seen one that has left it.</summary>
        private static void Render()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Bounds view = cam.ViewBounds();
            Camera.current = cam;
            var now = new HashSet<SpriteRenderer>();
            foreach (Component c in ActiveComponents())
                if (c is SpriteRenderer sr && sr.enabled && sr.bounds.Intersects(view)) now.Add(sr);
            // Only OnWillRenderObject and OnBecameInvisible are sent, and only for the main
            // camera: OnBecameVisible never arrives here, unlike Unity, which sends it when a
            // renderer comes into any camera's view.
            foreach (SpriteRenderer sr in now)
            {
                seen.Add(sr);
                Send(sr.gameObject, "OnWillRenderObject", null);
            }
            foreach (SpriteRenderer sr in new List<SpriteRenderer>(seen))
            {
                if (now.Contains(sr)) continue;
                seen.Remove(sr);
                if (!sr.destroyed && sr.gameObject.activeInHierarchy) Send(sr.gameObject, "OnBecameInvisible", null);
            }
            Camera.current = null;
        }
    }
}
