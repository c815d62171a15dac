// Stand-in for the Unity player loop and editor (not a Unity type): the public API the example and tests drive.
//   Frame(dt = 1/60): one frame: time; input latch; Start for new behaviours; fixed steps (FixedUpdate, then
//     Physics2D.Simulate); Physics2D.DispatchMessages; Update; coroutines; NavMeshAgent/Animator.StepAll; end of frame
//     (scene activation, destroys, LoadScene). Returns false once Application.Quit was called (later frames do nothing).
//   RunFrames(n, dt), RunUntil(condition, maxFrames, dt): several frames.
//   Reset(): a clean world: every object destroyed (DontDestroyOnLoad and prefabs too, no messages), time, input,
//     scenes, logs, OpenURL and Quit records cleared.
//   RegisterScene(name, build) + SceneManager.LoadScene(name): loading destroys all but DontDestroyOnLoad objects and
//     runs `build`; Build(build) runs a builder in the current scene. Inside a builder Awake/OnEnable wait until it
//     returns (as a scene's objects are all deserialized before Awake), so fields can be set first.
//   CreatePrefab(name, components...): an object out of the scene (no messages) for Instantiate; Child(parent, name,
//     components...) adds a child object. Set(target, field, value) / Get(target, field): a field by name, any
//     visibility, base classes too (what the inspector does); value converted (numbers, enums, lists/arrays, implicit).
//   Press/Release(KeyCode), PressMouse/ReleaseMouse(button), MoveMouse(screen position): input for the next frame.
//   AddResource(path, asset): an asset Resources.LoadAll finds.
//   Logs (Debug.Log* and exceptions thrown by messages/coroutines), EchoLog, OpenedUrls, QuitRequested, Quit().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<MonoBehaviour> behaviours = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<(Object obj, double at)> destroyQueue = new();
        internal static readonly List<AsyncOperation> ops = new();
        static readonly Dictionary<string, Action> scenes = new();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new();
        internal static string sceneName = "", pendingScene;
        internal static bool inFrame;
        static int building;
        static double fixedAccumulator;
        static bool quitDone;

        public static readonly List<(LogType type, string message)> Logs = new();
        public static bool EchoLog = true;
        public static readonly List<string> OpenedUrls = new();
        public static bool QuitRequested { get; private set; }

        public static bool Frame(float dt = 1f / 60f)
        {
            if (QuitRequested) return false;
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = dt;
                Time.unscaledNow += dt;
                var scaled = Time.deltaTime = dt * Time.timeScale;
                Time.now += scaled;
                Input.Latch();
                RunStarts();
                for (fixedAccumulator += scaled; fixedAccumulator >= Time.fixedDeltaTime - 1e-6; fixedAccumulator -= Time.fixedDeltaTime)
                {
                    Time.deltaTime = Time.fixedDeltaTime;
                    Broadcast("FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                }
                Time.deltaTime = scaled;
                Physics2D.DispatchMessages();
                Broadcast("Update");
                foreach (var c in coroutines.ToArray())
                    if (!c.done && Ready(c)) Step(c);
                coroutines.RemoveAll(c => c.done);
                NavMeshAgent.StepAll(scaled);
                Animator.StepAll(scaled);
                EndOfFrame();
            }
            finally { inFrame = false; }
            if (QuitRequested) Quit();
            return !QuitRequested;
        }

        public static bool RunFrames(int n, float dt = 1f / 60f)
        {
            for (var i = 0; i < n; i++)
                if (!Frame(dt)) return false;
            return true;
        }

        /// <summary>Runs frames until the condition holds (checked before each frame); false if it never did.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000, float dt = 1f / 60f)
        {
            for (var i = 0; i < maxFrames && !condition(); i++)
                if (!Frame(dt)) break;
            return condition();
        }

        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); ops.Clear(); scenes.Clear();
            sceneName = ""; pendingScene = null; inFrame = false; building = 0; fixedAccumulator = 0;
            Time.now = Time.unscaledNow = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.fixedDeltaTime = 0.02f; Time.timeScale = 1f; Time.frameCount = 0;
            Input.Clear();
            Application.targetFrameRate = -1;
            Logs.Clear(); OpenedUrls.Clear();
            QuitRequested = quitDone = false;
            NavMesh.ClearWalkable();
            SceneManager.ClearHandlers();
            Resources.assets.Clear();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Puts an asset where Resources.LoadAll finds it (path "Quests/Bard" is in folders "" and "Quests").</summary>
        public static void AddResource(string path, Object asset) => Resources.assets.Add((path, asset));

        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            foreach (var g in objects.ToArray())
                if (g.transform._parent is null) Refresh(g);
        }

        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            var go = new GameObject(name) { isPrefab = true };
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            var go = new GameObject(name);
            go.transform.SetParentQuiet(parent.transform, false);
            foreach (var t in components) go.AddComponent(t);
            return go;
        }

        public static T Set<T>(T target, string field, object value)
        {
            var f = Field(target.GetType(), field);
            f.SetValue(target, Convert(value, f.FieldType));
            return target;
        }

        public static object Get(object target, string field) => Field(target.GetType(), field).GetValue(target);
        public static T Get<T>(object target, string field) => (T)Get(target, field);

        public static void Press(KeyCode key) => Input.Press(key);
        public static void Release(KeyCode key) => Input.Release(key);
        public static void PressMouse(int button) => Input.Press(KeyCode.Mouse0 + button);
        public static void ReleaseMouse(int button) => Input.Release(KeyCode.Mouse0 + button);
        public static void MoveMouse(Vector3 screenPosition) => Input.mousePosition = screenPosition;

        /// <summary>Application.Quit: recorded; OnApplicationQuit on live behaviours once (at the frame's end inside a frame).</summary>
        public static void Quit()
        {
            QuitRequested = true;
            if (inFrame || quitDone) return;
            quitDone = true;
            foreach (var b in behaviours.ToArray())
                if (b.awoken && !b.destroyed && b._go.IsLive && b._go.activeInHierarchy) Send(b, "OnApplicationQuit");
        }

        static FieldInfo Field(Type type, string name)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null; t = t.BaseType)
                if ((t.GetField(name, all) ?? t.GetField($"<{name}>k__BackingField", all)) is { } f) return f;
            throw new MissingFieldException(type.Name, name);
        }

        static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t.IsEnum) return System.Enum.ToObject(t, v);
            if (v is IConvertible && typeof(IConvertible).IsAssignableFrom(t)) return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            if (v is IEnumerable items && (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var el = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(el));
                foreach (var x in items) list.Add(Convert(x, el));
                if (!t.IsArray) return list;
                var arr = Array.CreateInstance(el, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            var op = t.GetMethods().Concat(v.GetType().GetMethods()).FirstOrDefault(m => m.Name == "op_Implicit" &&
                m.ReturnType == t && m.GetParameters()[0].ParameterType.IsInstanceOfType(v));
            return op != null ? op.Invoke(null, new[] { v }) : v;
        }

        internal static void AddLog(LogType type, object message)
        {
            var text = message?.ToString() ?? "Null";
            Logs.Add((type, text));
            if (EchoLog) Console.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
        }

        /// <summary>Brings a behaviour's messages in line with its state: Awake once its object is active and live, then
        /// OnEnable/OnDisable as it turns on or off; deactivating the object stops its coroutines.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Refresh(c);
            foreach (var ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
        }

        internal static void Refresh(Component c)
        {
            if (building > 0 || c is not MonoBehaviour mb || mb.destroyed) return;
            bool Active() => mb._go.IsLive && mb._go.activeInHierarchy;
            if (!mb.awoken && Active())
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            var active = Active();
            if (!active) mb.StopAllCoroutines();
            var on = active && mb._enabled && !mb.destroyed;
            if (on == mb.onEnabled) return;
            mb.onEnabled = on;
            Send(mb, on ? "OnEnable" : "OnDisable");
        }

        /// <summary>Calls a message by name (any visibility, inherited too); an IEnumerator result runs as a coroutine.</summary>
        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = key.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(all).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                if (m.Invoke(mb, args) is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static void RunStarts()
        {
            for (var round = 0; round < 100; round++)
            {
                var due = behaviours.FindAll(b => !b.started && b.onEnabled && !b.destroyPending);
                if (due.Count == 0) return;
                foreach (var b in due)
                {
                    if (b.started || !b.onEnabled || b.destroyed) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        static void Broadcast(string method)
        {
            foreach (var b in behaviours.ToArray())
                if (b.started && b.onEnabled && !b.destroyPending && !b.destroyed) Send(b, method);
        }

        static bool Ready(Coroutine c) => c.waitFrame < Time.frameCount && c.wait switch
        {
            WaitForSeconds => Time.now >= c.until - 1e-5,
            Coroutine k => k.done,
            AsyncOperation op => op.isDone,
            _ => true,
        };

        /// <summary>Runs a coroutine to its next yield: nested IEnumerators run inside it; a finished one resumes its waiters.</summary>
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done) return;
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    c.done = true;
                    foreach (var waiter in coroutines.ToArray())
                        if (!waiter.done && waiter.wait == c) Step(waiter);
                    return;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is Coroutine { done: true }) continue;
                c.wait = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
                return;
            }
        }

        /// <summary>Destroys now: OnDisable and OnDestroy, coroutines stopped, children too; the object then equals null.</summary>
        internal static void Kill(Object o)
        {
            if (o.destroyed || o is Transform) return;
            if (o is GameObject g)
            {
                foreach (var c in g.components.ToArray()) Kill(c);
                foreach (var ch in g.transform.children.ToArray()) Kill(ch.gameObject);
                g.transform._parent?.children.Remove(g.transform);
                g.transform.destroyed = g.destroyed = true;
                objects.Remove(g);
                return;
            }
            if (o is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.onEnabled)
                {
                    mb.onEnabled = false;
                    Send(mb, "OnDisable");
                }
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            if (o is Component comp) comp._go.components.Remove(comp);
            o.destroyed = true;
        }

        static void EndOfFrame()
        {
            foreach (var op in ops.ToArray())
            {
                if (op.frame >= Time.frameCount) continue;
                op.progress = 0.9f;
                if (!op.allowSceneActivation) continue;
                ops.Remove(op);
                LoadNow(op.scene);
                op.progress = 1f;
                op.isDone = true;
            }
            var due = destroyQueue.FindAll(d => d.at <= Time.now + 1e-5);
            destroyQueue.RemoveAll(d => d.at <= Time.now + 1e-5);
            foreach (var d in due) Kill(d.obj);
            if (pendingScene is { } s)
            {
                pendingScene = null;
                LoadNow(s);
            }
        }

        internal static bool HasScene(string name)
        {
            if (scenes.ContainsKey(name)) return true;
            Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }

        internal static void LoadNow(string name)
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform._parent is null && !g.isPrefab && !g.dontDestroy) Kill(g);
            var from = sceneName;
            sceneName = name;
            Build(scenes[name]);
            SceneManager.RaiseChanged(from, name);
        }
    }
}
