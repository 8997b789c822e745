// Stand-in for the Unity engine's player loop (not the engine): the host registers scenes, runs frames and
// queues clicks; messages are found by reflection; Invoke, coroutines, Destroy and scene loads run as Unity orders them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Unity frames last as long as they take; here Run cuts the given time into equal frames
        /// of about this length, so 0.12 s gives round(2.4) = 2 frames of 0.06 s.
        /// </summary>
        public const float FrameSeconds = 0.05f;

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static bool building;
        static int frameCount;
        internal static string pendingScene;

        public static string ActiveScene { get; private set; }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>A GameObject made as an asset: outside the scene, no messages, found by no Find.</summary>
        public static GameObject Asset(string name)
        {
            GameObject go = new GameObject(name);
            MakeAsset(go);
            return go;
        }

        internal static void MakeAsset(GameObject go)
        {
            go.asset = true;
            objects.Remove(go);
            components.RemoveAll(c => c.gameObject == go);
            foreach (Transform child in go.transform) MakeAsset(child.gameObject);
        }

        internal static void Attach(Component c, GameObject go)
        {
            c.gameObject = go;
            go.components.Add(c);
            if (go.asset) return;
            components.Add(c);
            if (!building && go.activeInHierarchy) WakeOne(c);
        }

        static void WakeOne(Component c)
        {
            if (!(c is MonoBehaviour) || c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (((Behaviour)c).enabled && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        /// <summary>A script that gets messages now: awake, enabled, on an active object, not destroyed.</summary>
        static bool Live(Component c)
        {
            return c is MonoBehaviour && !c.destroyed && c.awoken && ((Behaviour)c).enabled && c.gameObject.activeInHierarchy;
        }

        internal static List<Component> LiveComponents(GameObject go)
        {
            return Tree(go).SelectMany(g => g.components).Where(Live).ToList();
        }

        internal static void Wake(GameObject go)
        {
            if (building || go.asset) return;
            foreach (Component c in Tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList()) WakeOne(c);
        }

        internal static void Disable(List<Component> live)
        {
            routines.RemoveAll(r => live.Contains(r.owner));
            foreach (Component c in live) Call(c, "OnDisable");
        }

        /// <summary>Calls a message by name at any visibility; a message that returns IEnumerator runs as a coroutine.</summary>
        internal static void Call(object target, string method, params object[] args)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                // Unity's messages pass an argument unchanged; here a string is converted with the
                // invariant culture to a parameter of another type, so "3" reaches an int
                // parameter as 3.
                object[] values = m.GetParameters().Select((p, i) => args[i] is string s && p.ParameterType != typeof(string)
                    ? Convert.ChangeType(s, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture) : args[i]).ToArray();
                object result;
                try { result = m.Invoke(target, values); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
                if (result is IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
                return;
            }
        }

        internal static void Step(Coroutine c)
        {
            routines.Remove(c);
            if (!c.routine.MoveNext()) return;
            c.frame = frameCount;
            // Only WaitForSeconds delays by time. Any other yield, a nested IEnumerator included,
            // resumes on the next frame, whereas Unity waits for the nested routine to finish.
            c.wakeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
            routines.Add(c);
        }

        internal static T Copy<T>(T original, Transform parent, Action<Transform> place) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform))) Remap(c, map);
            if (place != null) place(copy.transform);
            copy.transform.SetParent(parent, false);
            Wake(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelfValue };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.position = source.transform.position;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = c.Clone();
                copy.awoken = copy.started = false;
                map[c] = copy;
                copy.gameObject = go;
                go.components.Add(copy);
                components.Add(copy);
            }
            foreach (Transform child in source.transform) Clone(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>
        /// Rewires fields that hold a UnityEngine.Object, or an array of them, to the copies;
        /// references inside a List field keep pointing at the originals, which Unity's Instantiate
        /// would remap.
        /// </summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object) f.SetValue(c, Mapped(value, map));
                    else if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(Mapped(copy.GetValue(i), map), i);
                        f.SetValue(c, copy);
                    }
                }
        }

        /// <summary>The copy of an object inside the copied tree, or the object itself.</summary>
        static object Mapped(object value, Dictionary<Object, Object> map)
        {
            return value is Object o && map.TryGetValue(o, out Object copy) ? copy : value;
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            List<Component> gone = go != null ? Tree(go).SelectMany(g => g.components).ToList() : new List<Component> { (Component)o };
            Disable(gone.Where(Live).ToList());
            foreach (Component c in gone.Where(c => c.awoken)) Call(c, "OnDestroy");
            foreach (Component c in gone)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
            invokes.RemoveAll(i => gone.Contains(i.target));
            routines.RemoveAll(r => gone.Contains(r.owner));
            if (go == null) return;
            go.transform.SetParent(null);
            foreach (GameObject g in Tree(go).ToList())
            {
                g.destroyed = true;
                objects.Remove(g);
            }
        }

        /// <summary>End of a frame or of a host call: destroys take effect, then a scene load asked for runs.</summary>
        public static void EndFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            LoadScene(name);
        }

        /// <summary>Destroys the scene's objects but those kept by DontDestroyOnLoad, runs the scene's builder, then
        /// wakes every component in creation order.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (Component c in components.ToList())
                if (c.gameObject.activeInHierarchy && !c.awoken) WakeOne(c);
            EndFrame();
        }

        /// <summary>Runs frames for the given seconds of real time (one frame for 0).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameSeconds));
            for (int i = 0; i < frames; i++) Frame(seconds / frames);
        }

        static IEnumerable<Component> Running()
        {
            return components.ToList().Where(Live);
        }

        /// <summary>
        /// Calls only Start, Update, due Invokes, coroutines and OnGUI; FixedUpdate and LateUpdate,
        /// which Unity also calls, never run here.
        /// </summary>
        static void Frame(float seconds)
        {
            frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (Component c in Running().Where(c => !c.started).ToList())
            {
                c.started = true;
                Call(c, "Start");
            }
            foreach (Component c in Running().Where(c => c.started)) Call(c, "Update");
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (!i.target.destroyed) Call(i.target, i.method);
            }
            foreach (Coroutine r in routines.Where(r => r.frame < frameCount && r.wakeAt <= Time.time).ToList())
                if (routines.Contains(r)) Step(r);
            GUI.Begin();
            // Each live script's OnGUI runs once per frame, whereas Unity calls it once per GUI
            // event, layout and repaint included.
            foreach (Component c in Running()) Call(c, "OnGUI");
            GUI.End();
            EndFrame();
        }

        /// <summary>A click at screen point (x, y), seen by GUI.Button during the next frame's OnGUI.</summary>
        public static void Click(float x, float y) { GUI.clicks.Add(new Vector2(x, y)); }

        /// <summary>What GUI.Label and GUI.DrawTexture drew in the last frame.</summary>
        public static IReadOnlyList<string> Labels { get { return GUI.drawn; } }

        public static void Quit() { Broadcast("OnApplicationQuit"); }

        public static void Pause(bool pause) { Broadcast("OnApplicationPause", pause); }

        static void Broadcast(string method, params object[] args)
        {
            foreach (Component c in components.ToList()) if (c is MonoBehaviour) Call(c, method, args);
        }

        /// <summary>Ends every object and empties the prefs and the clock: a fresh start, as a test needs.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            pendingDestroy.Clear();
            invokes.Clear();
            routines.Clear();
            pendingScene = null;
            PlayerPrefs.values.Clear();
            Time.timeScale = 1;
            Time.time = Time.timeSinceLevelLoad = 0;
        }

        public static void LoadPrefs(string path)
        {
            if (File.Exists(path)) PlayerPrefs.values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
        }

        public static void SavePrefs(string path) { File.WriteAllText(path, JsonSerializer.Serialize(PlayerPrefs.values)); }
    }
}
