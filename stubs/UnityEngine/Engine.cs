// Stand-in for Unity (UnityEngine), not Unity itself: the frame loop, messages, scenes, time, input
// and log. The console host registers scenes and plays frames through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frame loop for the console host, which calls Load and then Frame once per step.
    /// Each Frame does FixedUpdate with 2D physics, then Update, coroutines, Invoke, visibility,
    /// OnGUI, deferred Destroy and pending loads, in that order. No LateUpdate is sent, and all
    /// state stays static until Reset.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator it;
            public double until;
            public int frame;
            public bool dead;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static double now;
        internal static int frame, loadedLevel;
        internal static int? loading;
        internal static AsyncOperation async;
        static double fixedTime;

        /// <summary>Set by Application.Quit; the host stops.</summary>
        public static bool quit;

        public static void AddScene(int index, string name, Action build) => scenes[index] = (name, build);

        /// <summary>A fresh start: every object, kept ones too, is destroyed, and time and input start over.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToArray())
                if (o.transform.parent == null)
                    Remove(o);
            objects.Clear();
            destroying.Clear();
            routines.Clear();
            invokes.Clear();
            scenes.Clear();
            now = fixedTime = 0;
            frame = 0;
            Time.timeScale = 1;
            loading = null;
            async = null;
            quit = false;
            Physics2D.Clear();
        }

        /// <summary>Keeps the object and its children out of the scene, for Instantiate only.</summary>
        public static void MakePrefab(GameObject prefab) => Each(prefab, o => objects.Remove(o));

        public static void Press(KeyCode key, bool pressed) => (pressed ? down : up).Add(key);

        public static void ApplicationPause(bool paused)
        {
            foreach (var o in objects.ToArray())
                if (o.activeInHierarchy)
                    foreach (var c in o.components.ToArray())
                        Call(c, "OnApplicationPause", paused);
        }

        /// <summary>Replaces the scene now: what DontDestroyOnLoad kept stays, the builder runs, then Awake, OnEnable and Start.</summary>
        public static void Load(int index)
        {
            var scene = scenes[index];
            foreach (var o in objects.ToArray())
                if (!o.kept && o.transform.parent == null)
                    Remove(o);
            loading = null;
            async = null;
            loadedLevel = index;
            Physics2D.Clear();
            int first = objects.Count;
            building = true;
            try { scene.build(); }
            finally { building = false; }
            foreach (var o in objects.Skip(first).ToArray())
                if (o.transform.parent == null && o.active)
                    Toggle(o, true);
            // Start runs before the new scene's first frame is shown, so before any input reaches it.
            Starts();
        }

        internal static int Index(string name)
        {
            foreach (var s in scenes)
                if (s.Value.name == name)
                    return s.Key;
            throw new ArgumentException("Scene '" + name + "' couldn't be loaded");
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            Starts();
            // Fixed steps of 0.02 s catch up with no cap, so a 1 s frame runs 50 FixedUpdates.
            // Unity stops that catch-up at Time.maximumDeltaTime.
            while (fixedTime + 0.02 <= now + 1e-6)
            {
                fixedTime += 0.02;
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            Starts();
            Broadcast("Update");
            foreach (var r in routines.ToArray())
                if (!r.dead && r.frame < frame && now >= r.until - 1e-6)
                {
                    try { Step(r); }
                    catch (Exception e) { r.dead = true; Report(e, r.owner, "coroutine"); }
                }
            routines.RemoveAll(r => r.dead);
            foreach (var i in invokes.Where(i => now >= i.at - 1e-6).ToArray())
            {
                invokes.Remove(i);
                Call(i.owner, i.method);
            }
            Visibility();
            Broadcast("OnGUI");
            foreach (var o in destroying.ToArray())
            {
                if (o is GameObject g)
                    Remove(g);
                else if (o is Component c && !c.destroyed)
                {
                    Kill(c, true);
                    c.owner.components.Remove(c);
                }
            }
            destroying.Clear();
            // Progress rises by a fixed 0.1 each frame, so the scene loads about ten frames after
            // LoadLevelAsync, whatever the scene. Unity reports real loading progress instead.
            if (async != null && (async.progress = Math.Min(1, async.progress + 0.1f)) >= 1)
            {
                async.isDone = true;
                loading = async.index;
            }
            if (loading != null)
                Load(loading.Value);
            down.Clear();
            up.Clear();
        }

        static void Starts()
        {
            foreach (var o in objects.ToArray())
                foreach (var c in o.components.ToArray())
                    if (!c.started && c.awoken && !c.destroyed && Enabled(c) && o.activeInHierarchy)
                    {
                        c.started = true;
                        if (Call(c, "Start") is IEnumerator e)
                            ((MonoBehaviour)c).StartCoroutine(e);
                    }
        }

        static void Broadcast(string message)
        {
            foreach (var o in objects.ToArray())
                foreach (var c in o.components.ToArray())
                    if (c.started && !c.destroyed && Enabled(c) && o.activeInHierarchy)
                        Call(c, message);
        }

        static void Visibility()
        {
            var cam = Camera.main;
            foreach (var o in objects.ToArray())
                foreach (var r in o.components.OfType<Renderer>().ToArray())
                {
                    if (!r.enabled || !o.activeInHierarchy)
                        continue;
                    bool seen = cam && cam.Sees(o.transform.position);
                    if (seen == r.isVisible)
                        continue;
                    r.isVisible = seen;
                    foreach (var c in o.components.ToArray())
                        Call(c, seen ? "OnBecameVisible" : "OnBecameInvisible");
                }
        }

        static bool Enabled(Component c) => !(c is Behaviour b) || b.enabled;

        static void Each(GameObject o, Action<GameObject> action)
        {
            action(o);
            foreach (var t in o.transform.children.ToArray())
                Each(t.gameObject, action);
        }

        /// <summary>Activation runs Awake once and OnEnable; deactivation runs OnDisable and ends coroutines.</summary>
        internal static void Toggle(GameObject o, bool on)
        {
            foreach (var r in o.components.OfType<Renderer>().Where(r => !on && r.isVisible).ToArray())
            {
                // What is no longer drawn is no longer seen.
                r.isVisible = false;
                foreach (var c in o.components.ToArray())
                    Call(c, "OnBecameInvisible");
            }
            foreach (var c in o.components.ToArray())
            {
                if (c.destroyed)
                    continue;
                if (on)
                    Wake(c);
                else
                {
                    if (c.live)
                    {
                        c.live = false;
                        Call(c, "OnDisable");
                    }
                    Stop(c);
                }
            }
            foreach (var t in o.transform.children.ToArray())
                if (t.gameObject.active)
                    Toggle(t.gameObject, on);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (!c.live && Enabled(c) && c.owner.activeInHierarchy)
            {
                c.live = true;
                Call(c, "OnEnable");
            }
        }

        static void Remove(GameObject o)
        {
            if (o.destroyed)
                return;
            if (o.activeInHierarchy)
                Toggle(o, false);
            Each(o, g =>
            {
                foreach (var c in g.components.ToArray())
                    Kill(c, false);
                g.destroyed = true;
                objects.Remove(g);
            });
            o.transform.parent?.children.Remove(o.transform);
        }

        static void Kill(Component c, bool disable)
        {
            if (c.destroyed)
                return;
            if (disable && c.live)
                Call(c, "OnDisable");
            if (c.awoken)
                Call(c, "OnDestroy");
            c.destroyed = true;
            Stop(c);
        }

        internal static void Stop(Component owner)
        {
            foreach (var r in routines)
                if (r.owner == owner)
                    r.dead = true;
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator it)
        {
            var r = new Routine { owner = owner, it = it };
            if (Step(r))
                routines.Add(r);
            return new Coroutine();
        }

        static bool Step(Routine r)
        {
            if (!r.it.MoveNext())
            {
                r.dead = true;
                return false;
            }
            r.frame = frame;
            // Any other yielded value, a nested coroutine included, resumes on the next frame.
            // Unity waits for a nested coroutine to finish.
            r.until = r.it.Current is WaitForSeconds w ? now + w.seconds : 0;
            return true;
        }

        /// <summary>
        /// Copies the object, its children and their components' fields; references into the original
        /// point into the copy. Awake runs at once.
        /// </summary>
        internal static GameObject Copy(GameObject original, Vector3? position)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Clone(original, null, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out var n))
                            f.SetValue(c, n);
                        else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                        {
                            var b = (Array)a.Clone();
                            for (int i = 0; i < b.Length; i++)
                                if (b.GetValue(i) is Object e && map.TryGetValue(e, out var m))
                                    b.SetValue(m, i);
                            f.SetValue(c, b);
                        }
                    }
            if (position != null)
                copy.transform.position = position.Value;
            if (copy.active && !building)
                Toggle(copy, true);
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name)
            {
                tag = original.tag, layer = original.layer, active = original.active
            };
            map[original] = copy;
            map[original.transform] = copy.transform;
            // Only localPosition is carried over, so eulerAngles start at zero and a RectTransform
            // becomes a plain Transform. Unity copies the whole transform.
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.parent = parent;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, and a
                // list or other reference field stays shared with the original. Unity copies only
                // serialized fields, and it copies them deeply.
                var n = c.Clone();
                n.owner = copy;
                n.awoken = n.started = n.live = false;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (var t in original.transform.children)
                Clone(t.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Sends a message by name, private methods too, with or without its argument.</summary>
        internal static object Call(Component c, string name, object arg = null)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); m == null && t != typeof(Object); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null || c.destroyed)
                return null;
            var ps = m.GetParameters();
            // As in Unity, an argument is not converted: a method whose parameter doesn't take it gets no call.
            if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg))
                return null;
            try
            {
                return m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException, c, name);
                return null;
            }
        }

        /// <summary>As in Unity, an exception in a message is logged and the frame goes on.</summary>
        static void Report(Exception e, Component c, string where) =>
            Debug.Log(e.GetType().Name + ": " + e.Message + " (" + c.GetType().Name + "." + where + ")");
    }

    public static class Application
    {
        /// <summary>
        /// Handlers get only the message text, while Unity's event passes the message, its stack
        /// trace and its LogType.
        /// </summary>
        public static event Action<string> logMessageReceived;

        public static int loadedLevel => Engine.loadedLevel;

        public static string loadedLevelName => Engine.scenes[Engine.loadedLevel].name;

        public static void LoadLevel(int index)
        {
            if (!Engine.scenes.ContainsKey(index))
                throw new ArgumentException("Scene " + index + " couldn't be loaded");
            Engine.loading = index;
        }

        public static void LoadLevel(string name) => LoadLevel(Engine.Index(name));

        public static AsyncOperation LoadLevelAsync(int index)
        {
            if (!Engine.scenes.ContainsKey(index))
                throw new ArgumentException("Scene " + index + " couldn't be loaded");
            return Engine.async = new AsyncOperation { index = index };
        }

        public static void Quit() => Engine.quit = true;

        internal static void Log(string line) => logMessageReceived?.Invoke(line);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Inside FixedUpdate, deltaTime keeps the frame's value and time keeps its frame value,
        /// whereas in Unity both switch to the fixed step there.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time => (float)Engine.now;
        public static int frameCount => Engine.frame;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => Engine.up.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
            Application.Log(message?.ToString());
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// Logs "vibrate" instead of vibrating the device.
        /// </summary>
        public static void Vibrate() => Debug.Log("vibrate");
    }

    public enum KeyCode { Escape, Space, S, D }

    public enum TextAnchor { LowerCenter }
}
