// Stand-in for the engine's player loop (not the engine's code): the scene's objects, the messages
// in the engine's order, coroutines, a frame loop with a fixed time step, and the scene loader's
// part (objects built while loading wake together; prefabs are assets outside the scene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        static int _quiet;
        static float _fixedAccumulator;

        /// <summary>The frame step; FixedUpdate runs every Time.fixedDeltaTime of it.</summary>
        public static float frameTime = 0.02f;

        /// <summary>Runs once per fixed step after FixedUpdate: the physics stand-in hooks in here.</summary>
        public static event Action physicsStep;

        internal static IDisposable Quiet() { _quiet++; return new Scope(); }
        sealed class Scope : IDisposable { public void Dispose() { _quiet--; } }

        /// <summary>Objects made while loading get no messages until EndLoad, as a scene file loads.</summary>
        public static void BeginLoad() { _quiet++; }

        public static void EndLoad()
        {
            _quiet--;
            if (_quiet > 0) return;
            foreach (var go in _objects.ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
        }

        /// <summary>Makes a built hierarchy a prefab: an asset that only Instantiate brings into the scene.</summary>
        public static T Asset<T>(T obj) where T : Object
        {
            var go = obj is Component c ? c.gameObject : obj as GameObject;
            MarkAsset(go);
            return obj;
        }

        static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            _objects.Remove(go);
            foreach (var child in go.transform.children) MarkAsset(child.gameObject);
        }

        /// <summary>Sets a serialized field, private or not, the way a scene file does.</summary>
        public static void Set(object target, string field, object value)
        {
            var f = FindField(target.GetType(), field);
            if (f == null) throw new MissingFieldException(target.GetType().Name, field);
            f.SetValue(target, value);
        }

        public static T Get<T>(object target, string field)
        {
            var f = FindField(target.GetType(), field);
            if (f == null) throw new MissingFieldException(target.GetType().Name, field);
            return (T)f.GetValue(target);
        }

        static FieldInfo FindField(Type type, string field)
        {
            for (; type != null; type = type.BaseType)
            {
                var f = type.GetField(field, Flags);
                if (f != null) return f;
            }
            return null;
        }

        internal static IEnumerable<GameObject> Objects() { return _objects.ToArray(); }

        internal static void Register(GameObject go) { _objects.Add(go); }

        static bool Live(GameObject go) { return _quiet == 0 && !go.isAsset && !go.destroyed; }

        internal static void Activate(GameObject go)
        {
            if (!Live(go) || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            var b = c as Behaviour;
            if (b == null || !Live(c.gameObject)) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour) Call(b, "Awake", null);
            }
            if (b.enabled && !b.enabledCalled && c.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            b.enabledCalled = true;
            b.EngineEnable();
            if (b is MonoBehaviour) Call(b, "OnEnable", null);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            if (b is MonoBehaviour) Call(b, "OnDisable", null);
        }

        internal static void Deactivate(GameObject go)
        {
            if (!Live(go)) return;
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb, x => true);
                }
            }
            foreach (var child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
        }

        /// <summary>Destroys a game object (the project destroys nothing else).</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            var go = (GameObject)obj;
            if (go.activeInHierarchy) Deactivate(go);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            Kill(go);
        }

        static void Kill(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, x => true);
                    if (mb.awoken && !go.isAsset) Call(mb, "OnDestroy", null);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            _objects.Remove(go);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = type.FullName + "." + name + "/" + argCount;
            MethodInfo m;
            if (_methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var candidate in t.GetMethods(Flags))
                    if (candidate.Name == name && candidate.GetParameters().Length == argCount) { m = candidate; break; }
                if (m != null) break;
            }
            _methods[key] = m;
            return m;
        }

        /// <summary>Calls a message method by name if the behaviour has one (taking arg, if not null).</summary>
        public static void Call(Behaviour target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            try
            {
                m.Invoke(target, arg == null ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, a message that throws is logged and the frame goes on.
                Debug.LogException(e.InnerException);
            }
        }

        static List<Behaviour> Running()
        {
            var list = new List<Behaviour>();
            foreach (var go in _objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is Behaviour b && b.enabledCalled && !b.destroyed) list.Add(b);
            return list;
        }

        static void Broadcast(string message)
        {
            foreach (var b in Running())
                if (b is MonoBehaviour && b.started && b.enabledCalled && b.gameObject.activeInHierarchy && !b.destroyed)
                    Call(b, message, null);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            // An object that is not active runs no coroutine.
            if (!owner.gameObject.activeInHierarchy)
            {
                // Unity also logs an error when a coroutine is started on an object that is not
                // active; this stub returns null without logging anything.
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, method = method };
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in _coroutines.ToArray())
                if (c.owner == (object)owner && match(c)) { c.done = true; _coroutines.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                c.done = true;
                _coroutines.Remove(c);
                Debug.LogException(e);
                return;
            }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                _coroutines.Remove(c);
                return;
            }
            var wait = c.routine.Current;
            c.wait = wait;
            if (wait is WaitForSeconds s) c.resumeAt = Time.time + s.seconds;
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var c in _coroutines.ToArray())
                if (!c.done && ready(c)) Step(c);
        }

        // ---- the frame ----

        public static KeyCode[] keysDown = new KeyCode[0];

        /// <summary>Runs one frame: Start, FixedUpdate and physics, Update, coroutines, animators, LateUpdate, end of frame, destruction.</summary>
        public static void Frame()
        {
            float dt = frameTime;
            Time.deltaTime = dt * Time.timeScale;
            Time.unscaledDeltaTime = dt;
            Time.time += Time.deltaTime;
            foreach (var b in Running())
                if (!b.started && b.enabledCalled && !b.destroyed)
                {
                    b.started = true;
                    if (b is MonoBehaviour) Call(b, "Start", null);
                }
            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                if (physicsStep != null) physicsStep();
            }
            Input.BeginFrame(keysDown);
            keysDown = new KeyCode[0];
            Broadcast("Update");
            var set = new HashSet<Coroutine>(_coroutines);
            // Only a null yield or a WaitForSeconds resumes here, and only WaitForEndOfFrame
            // resumes below. Any other yielded value, such as another coroutine, an IEnumerator or
            // WaitForFixedUpdate, leaves the coroutine waiting forever, whereas Unity resumes it
            // when that wait ends.
            Resume(c => set.Contains(c) && (c.wait == null
                || (c.wait is WaitForSeconds && Time.time >= c.resumeAt - 1e-4f)));
            foreach (var b in Running())
                if (b.started || !(b is MonoBehaviour)) b.EngineUpdate(Time.deltaTime);
            Broadcast("LateUpdate");
            Resume(c => c.wait is WaitForEndOfFrame);
            Input.BeginFrame(new KeyCode[0]);
            while (_destroyQueue.Count > 0)
            {
                var obj = _destroyQueue[0];
                _destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        /// <summary>Runs frames until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds - 1e-4f;
            do Frame(); while (Time.time < end);
        }

        /// <summary>Destroys every object of the scene and forgets coroutines and time, for a fresh scene.</summary>
        public static void Clear()
        {
            foreach (var go in _objects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            _objects.Clear();
            _coroutines.Clear();
            _destroyQueue.Clear();
            _quiet = 0;
            _fixedAccumulator = 0;
            Time.time = 0;
            Time.timeScale = 1;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static event Action<string, string> logged;

        static void Write(string kind, object message)
        {
            var text = message == null ? "Null" : message.ToString();
            Console.WriteLine(kind == "Log" ? text : kind + ": " + text);
            if (logged != null) logged(kind, text);
        }

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception e) { Write("Exception", e); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();

        internal static void BeginFrame(KeyCode[] keys)
        {
            _down.Clear();
            foreach (var k in keys) _down.Add(k);
        }

        /// <summary>
        /// Reports only the keys put in Engine.keysDown before the current frame, not a real
        /// keyboard as in Unity. They are cleared again before the frame ends.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
    }

    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Alpha0 = 48, A = 97, Menu = 319 }
}
