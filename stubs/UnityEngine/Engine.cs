// Stands in for the engine's player loop: the world of objects, Build (scene/prefab creation with deferred
// Awake), Awake/Start/Update by reflection, coroutines, Invoke, deferred Destroy, scene loading
// (UnityEngine.SceneManagement.SceneManager) and the host-facing static class Engine (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal double until;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    public sealed class AsyncOperation
    {
        internal string scene;
        internal int steps;
        internal bool isDone;

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Engine
    {
        internal sealed class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal int frame;
        }

        public static Action<string> Print = Console.WriteLine;
        public static event Action FrameTick;
        public static Action<GameObject> OnBuilt;
        public static string ResourcesPath;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> building;
        static string sceneToLoad;
        static AsyncOperation activating;
        static bool inFrame;
        internal static int frame;
        internal static double now;

        public static string CurrentScene { get; private set; }

        public static IReadOnlyList<GameObject> Roots => objects.FindAll(go => !go.destroyed && go.transform.parent == null);

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabs[path] = Prefab(path.Substring(path.LastIndexOf('/') + 1), build);
        }

        public static GameObject Prefab(string name, Func<GameObject> build)
        {
            return new GameObject(name, build);
        }

        // Runs build with Awake deferred, then OnBuilt for each new root, then activates the new objects.
        public static void Build(Action build)
        {
            var outer = building;
            var made = building = new List<GameObject>();
            try
            {
                build();
            }
            finally
            {
                building = outer;
            }
            foreach (var go in made)
            {
                if (go.transform.parent == null)
                {
                    OnBuilt?.Invoke(go);
                }
            }
            foreach (var go in made)
            {
                go.pending = false;
            }
            foreach (var go in made)
            {
                Refresh(go);
            }
        }

        public static void Frame()
        {
            inFrame = true;
            frame++;
            // Each frame advances time by one fixed step at targetFrameRate, or 45 frames a second
            // when it is unset, rather than by the real time elapsed as in Unity; Time.deltaTime
            // is that same step.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 45);
            now += dt;
            Time.time = (float)now;
            Time.deltaTime = dt;
            foreach (var op in loading.ToArray())
            {
                op.progress = ++op.steps >= 3 ? 0.9f : op.steps * 0.3f;
                if (op.steps >= 3 && op.allowSceneActivation)
                {
                    loading.Remove(op);
                    sceneToLoad = op.scene;
                    activating = op;
                }
            }
            RunStarts();
            foreach (var c in components.ToArray())
            {
                // Update is the only per-frame message; FixedUpdate and LateUpdate, which Unity
                // also calls, are never sent.
                if (c is MonoBehaviour mb && mb.started && mb.enabled && !mb.destroyed && mb.gameObject.live)
                {
                    Call(mb, "Update");
                }
            }
            foreach (var co in coroutines.ToArray())
            {
                if (co.wait is WaitForEndOfFrame || co.frame >= frame)
                {
                    continue;
                }
                // Any other yielded value, including a nested Coroutine or IEnumerator, resumes
                // the coroutine on the next frame, whereas Unity waits for a nested coroutine to
                // finish.
                if (co.wait is AsyncOperation op ? op.isDone : !(co.wait is WaitForSeconds) || now >= co.until - 1e-6)
                {
                    Step(co);
                }
            }
            foreach (var t in invokes.ToArray())
            {
                if (t.frame < frame && now >= t.due - 1e-6)
                {
                    invokes.Remove(t);
                    var m = Method(t.owner.GetType(), t.method);
                    if (m == null)
                    {
                        Print("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                    }
                    else if (!t.owner.destroyed)
                    {
                        Call(t.owner, m);
                    }
                }
            }
            if (FrameTick != null)
            {
                foreach (Action tick in FrameTick.GetInvocationList())
                {
                    Guard(tick);
                }
            }
            Animator.FireDue();
            foreach (var co in coroutines.ToArray())
            {
                if (co.wait is WaitForEndOfFrame)
                {
                    Step(co);
                }
            }
            FlushDestroys();
            inFrame = false;
            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
                if (activating != null)
                {
                    activating.isDone = true;
                    activating.progress = 1f;
                    activating = null;
                }
            }
        }

        // Start of the components that became active since the last frame, as the next frame begins with;
        // the host calls it before input, which reaches a new scene only after its Start.
        public static void RunStarts()
        {
            for (int i = 0; i < startQueue.Count; i++)
            {
                var mb = startQueue[i];
                if (!mb.destroyed && mb.gameObject.live && !mb.started)
                {
                    mb.started = true;
                    // A Start that returns IEnumerator is only called and its enumerator dropped,
                    // so its body never runs, while Unity runs such a Start as a coroutine.
                    Call(mb, "Start");
                }
            }
            startQueue.Clear();
        }

        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end)
            {
                Frame();
            }
        }

        // Drops the world and the engine's state (time, queues, FrameTick handlers i.e. all tweens, cached
        // assets, PlayerPrefs, frame rate). Kept: what the host wires or registers (Print, OnBuilt,
        // ResourcesPath, registered scenes and prefabs, Application paths and language, the Random state),
        // so the host may register scenes again after Reset or not.
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            components.Clear();
            startQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            loading.Clear();
            Animator.pending.Clear();
            Resources.assets.Clear();
            PlayerPrefs.values = null;
            building = null;
            sceneToLoad = null;
            activating = null;
            inFrame = false;
            frame = 0;
            now = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Application.targetFrameRate = -1;
            CurrentScene = null;
            FrameTick = null;
        }

        internal static void LoadScene(string name)
        {
            if (inFrame)
            {
                sceneToLoad = name;
                return;
            }
            if (!scenes.TryGetValue(name, out var build))
            {
                Print("Scene '" + name + "' couldn't be loaded because it has not been registered");
                return;
            }
            foreach (var go in Roots)
            {
                if (!go.keep)
                {
                    Destroy(go);
                }
            }
            FlushDestroys();
            CurrentScene = name;
            Print("[scene] " + name);
            Build(build);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            loading.Add(op);
            return op;
        }

        internal static void Created(GameObject go)
        {
            objects.Add(go);
            if (building != null)
            {
                go.pending = true;
                building.Add(go);
            }
            else
            {
                Refresh(go);
            }
        }

        // Brings the engine's view of go and its subtree in line with activeInHierarchy.
        internal static void Refresh(GameObject go)
        {
            bool want = !go.pending && !go.destroyed && go.activeInHierarchy;
            if (want != go.live)
            {
                go.live = want;
                foreach (var c in go.components.ToArray())
                {
                    // Activation sends only Awake; OnEnable and OnDisable, which Unity sends when
                    // an object becomes active or inactive, are never called.
                    if (want && c is MonoBehaviour mb && !mb.awoken)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                    }
                }
                foreach (var c in go.components.ToArray())
                {
                    c.Activated(want);
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.destroyRequested)
                {
                    return;
                }
                go.destroyRequested = true;
            }
            destroyQueue.Add(obj);
        }

        static void FlushDestroys()
        {
            var queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var obj in queue)
            {
                if (obj is GameObject go)
                {
                    if (!go.destroyed)
                    {
                        go.transform.parent?.children.Remove(go.transform);
                        Kill(go);
                    }
                }
                else
                {
                    obj.destroyed = true;
                }
            }
            if (queue.Length > 0)
            {
                objects.RemoveAll(go => go.destroyed);
                components.RemoveAll(c => c.destroyed);
            }
        }

        static void Kill(GameObject go)
        {
            if (go.live)
            {
                go.live = false;
                go.components.ForEach(c => c.Activated(false));
            }
            // OnDestroy is never sent to the components, unlike Unity.
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
            }
            invokes.RemoveAll(t => t.owner.gameObject == go);
            foreach (var child in go.transform.children)
            {
                Kill(child.gameObject);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.live)
            {
                Print("Coroutine couldn't be started because the the game object '" + owner.gameObject.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs the coroutine to its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            if (co.owner.destroyed || !co.owner.gameObject.live || !coroutines.Contains(co))
            {
                coroutines.Remove(co);
                return;
            }
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(co);
                return;
            }
            co.wait = co.routine.Current;
            co.frame = frame;
            if (co.wait is WaitForSeconds w)
            {
                co.until = now + w.seconds;
            }
        }

        // The most-derived parameterless instance method of that name, any visibility.
        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static void Call(object target, string name)
        {
            var m = Method(target.GetType(), name);
            if (m != null)
            {
                Call(target, m);
            }
        }

        internal static void Call(object target, MethodInfo m)
        {
            Guard(() => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null));
        }

        // Runs game code; an exception is printed and the loop goes on.
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var m = new StackTrace(e).GetFrame(0)?.GetMethod();
                Print("Exception: " + e.GetType().Name + ": " + e.Message + " at " + m?.DeclaringType?.Name + "." + m?.Name);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the current frame, or at once between frames.
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        // progress rises to 0.9 over three frames and holds there while allowSceneActivation is false.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadSceneAsync(sceneName);
        }
    }
}
