// Stand-in for Unity's API, written for this project; not Unity's code. Host is not Unity API:
// it is the part the engine plays, the frame loop, scenes and the input device, for the host
// program and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static AsyncOperation loading;
        /// <summary>Time owed to fixed steps; the first frame starts with one due, as the engine's does.</summary>
        static float fixedTime = Time.fixedDeltaTime;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Exceptions thrown by scripts; the frame goes on after each, as in the engine.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        /// <summary>Registers the builder of a scene that SceneManager.LoadSceneAsync can load.</summary>
        public static void AddScene(string name, Action build) => scenes[name] = build;

        /// <summary>Marks an object as an asset: it takes no part in frames or physics; Instantiate gives live copies.</summary>
        public static GameObject Prefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            return gameObject;
        }

        public static void SetButton(string name, bool held) => Input.buttons[name] = held;
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetMouse(Vector3 screenPosition) => Input.mouse = screenPosition;
        public static void SetJoysticks(params string[] names) => Input.joysticks = names;

        /// <summary>Empties the scene, the input and the clock for the next test.</summary>
        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear();
            pending.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            scenes.Clear();
            errors.Clear();
            Physics2D.contacts.Clear();
            loading = null;
            fixedTime = Time.fixedDeltaTime;
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Time.inFixedStep = false;
            Input.Reset();
        }

        /// <summary>Runs one frame: due fixed steps, Start, Update, coroutines, then pending destroys.</summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            Awaken();
            fixedTime += seconds * Time.timeScale;
            while (Time.timeScale > 0f && fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                RunStarts();
                Time.inFixedStep = true;
                foreach (var b in Running()) Send(b, "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            Time.deltaTime = seconds * Time.timeScale;
            Time.unscaledTime += seconds;
            RunStarts();
            foreach (var b in Running()) if (b.started) Send(b, "Update");
            foreach (var c in coroutines.ToList())
                if (!c.owner || !c.owner.gameObject.activeInHierarchy || !Step(c)) coroutines.Remove(c);
            Time.time += Time.deltaTime;
            Input.EndFrame();
            ApplyDestroys(false);
            if (loading != null) LoadStep();
        }

        static void LoadStep()
        {
            if (loading.progress < 0.9f)
            {
                // Progress rises by a fixed 0.3 a frame up to 0.9, and the next frame swaps the
                // scene, so a load always takes the same few frames. In Unity, progress follows
                // the real loading work.
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
                return;
            }
            var op = loading;
            loading = null;
            foreach (var g in objects.Where(g => g.live && g.transform.parent == null && !g.dontDestroy).ToList()) DestroyNow(g);
            coroutines.RemoveAll(c => !c.owner);
            scenes[op.sceneName]();
            Awaken();
            op.progress = 1f;
            op.isDone = true;
        }

        internal static bool Step(Coroutine c)
        {
            try
            {
                // Only MoveNext is called and the yielded value is ignored, so every step of a
                // routine runs one frame after the last, whatever it yields. Unity waits on yields
                // such as WaitForSeconds and runs a yielded IEnumerator as a nested routine, but
                // neither happens in this stub.
                return c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(c.owner, e);
                return false;
            }
        }

        static IEnumerable<MonoBehaviour> Running() => objects.ToList()
            .Where(g => g.live && g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
            .Where(b => b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy);

        static void RunStarts()
        {
            foreach (var b in Running().Where(b => !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        /// <summary>Awake (and OnEnable) for the scripts added since the last frame on active objects.</summary>
        internal static void Awaken()
        {
            foreach (var b in pending.ToList()) Awaken(b);
        }

        internal static void Awaken(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed || !b.gameObject.live || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            pending.Remove(b);
            Send(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        /// <summary>Calls the message method of that name, at any access level, as the engine does.</summary>
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            int count = arg == null ? 0 : 1;
            // Only a method with exactly this parameter count is found. A script that declares a
            // collision message without its parameter gets no call here, although Unity still
            // calls that form.
            var key = (b.GetType(), message + count);
            if (!messages.TryGetValue(key, out var method))
            {
                for (Type t = b.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == count);
                messages[key] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(b, count == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Report(b, e.InnerException);
            }
        }

        static void Report(MonoBehaviour b, Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine($"{b?.GetType().Name}: {e}");
        }

        /// <summary>Sends a message to every script on an object, enabled or not.</summary>
        internal static void SendAll(GameObject g, string message, object arg)
        {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                if (b.awoken && !b.destroyed) Send(b, message, arg);
        }

        internal static void ApplyDestroys(bool all)
        {
            var due = destroyQueue.Where(d => all || d.time <= Time.time).ToList();
            destroyQueue.RemoveAll(due.Contains);
            foreach (var (obj, _) in due)
            {
                if (!obj) continue;
                if (obj is GameObject g) DestroyNow(g);
                else if (obj is Component c) DestroyComponent(c);
                else obj.destroyed = true;
            }
        }

        static void DestroyNow(GameObject g)
        {
            var tree = g.Tree().ToList();
            foreach (var o in tree)
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                    if (b.awoken && b.enabled && o.activeInHierarchy) Send(b, "OnDisable");
            foreach (var o in tree)
                foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                    if (b.awoken) Send(b, "OnDestroy");
            g.transform.parent?.children.Remove(g.transform);
            foreach (var o in tree)
            {
                o.destroyed = true;
                foreach (var c in o.components) c.destroyed = true;
                objects.Remove(o);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b && b.awoken)
            {
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                Send(b, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }
    }
}
