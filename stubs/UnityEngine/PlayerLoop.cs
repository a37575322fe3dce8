// Stand-in for the Unity engine's player loop: what Unity does between frames. It sends the scripts' messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnPreRender to scripts on a camera, OnGUI, OnDisable,
// OnDestroy, OnLevelWasLoaded),
// runs coroutines and Invoke timers, loads the scenes that the start (example/) registers, and keeps virtual time:
// every frame moves Time.time on by a fixed step without sleeping.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Nothing advances unless Frame, Run or RunUntil is called, unlike Unity's own loop. Each
    /// Frame waits for tracked tasks, runs posted actions and any pending load, then runs Start,
    /// one FixedUpdate step, Update, timers, coroutines, LateUpdate, OnPreRender, OnGUI,
    /// end-of-frame coroutines and queued destroys.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>Virtual seconds per frame; FixedUpdate runs once a frame.</summary>
        public const float Step = 0.02f;

        internal static int currentScene = -1;
        internal static bool creatingAsset;
        static int batchDepth;
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly List<Task> tracked = new List<Task>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static (int index, AsyncOperation op)? pendingLoad;
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static double scaledClock, unscaledClock;
        internal static float time { get { return (float)scaledClock; } }
        internal static float unscaledTime { get { return (float)unscaledClock; } }
        internal static int frameCount;

        class Timer { public MonoBehaviour owner; public string method; public Action action; public float due, repeat; }

        // ---- scenes -------------------------------------------------------------------------------

        /// <summary>Registers a scene under the next build index; its builder creates the scene's objects.</summary>
        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }
        public static int loadedLevel { get; private set; } = -1;
        public static string loadedLevelName { get { return loadedLevel < 0 ? "" : scenes[loadedLevel].name; } }
        public static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }

        internal static AsyncOperation RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene " + index + " couldn't be loaded: it is not registered"); return new AsyncOperation { done = true }; }
            var op = new AsyncOperation();
            pendingLoad = (index, op);
            return op;
        }

        /// <summary>Loads a registered scene at once: the previous scene's objects go, except those kept with DontDestroyOnLoad.</summary>
        public static void LoadScene(int index)
        {
            // The old scene's objects get OnDisable and OnDestroy at once here, unlike Unity,
            // where a plain LoadScene completes in the next frame.
            foreach (GameObject g in GameObject.Live().Where(g => g.transform.parent == null && !g.keepOnLoad).ToArray()) DestroyNow(g);
            currentScene = loadedLevel = index;
            Batch(scenes[index].build);
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy) Messages.Run(b, "OnLevelWasLoaded", index, true);
        }

        // ---- object life ------------------------------------------------------------------------------

        /// <summary>Runs an action that creates objects; their Awake and OnEnable come once it has set them all up.</summary>
        public static void Batch(Action create)
        {
            batchDepth++;
            try { create(); }
            finally
            {
                if (--batchDepth == 0)
                {
                    Component[] ready = pendingAwake.ToArray();
                    pendingAwake.Clear();
                    foreach (Component c in ready) Wake(c);
                }
            }
        }

        internal static void Added(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (batchDepth > 0) pendingAwake.Add(c);
            else Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Serialization.FillPlaceholders(c);
                Messages.Run(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.enableSent && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enableSent = true;
                Messages.Run(c, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.isAsset) return;
            var objects = go.transform.Walk().Select(t => t.gameObject).ToArray();
            if (nowActive)
            {
                if (batchDepth > 0) { pendingAwake.AddRange(objects.SelectMany(g => g.components)); return; }
                foreach (GameObject g in objects)
                    foreach (Component c in g.components.ToArray()) Wake(c);
            }
            else
                foreach (GameObject g in objects)
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c.gameObject.activeInHierarchy) continue;
                        if (c.enableSent) { c.enableSent = false; Messages.Run(c, "OnDisable"); }
                        if (c is MonoBehaviour mb) Coroutine.Stop(mb, r => true);
                    }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Wake(b);
            else if (b.enableSent) { b.enableSent = false; Messages.Run(b, "OnDisable"); }
        }

        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToArray()) Remove(c);
                g.destroyed = true;
                g.transform.parent?.children.Remove(g.transform);
                GameObject.Forget(g);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c) { Remove(c); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c.enableSent) { c.enableSent = false; Messages.Run(c, "OnDisable"); }
            if (c.awoken) Messages.Run(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                Coroutine.Stop(mb, r => true);
                timers.RemoveAll(x => ReferenceEquals(x.owner, mb));
            }
        }

        // ---- Invoke and timers --------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            timers.Add(new Timer { owner = owner, method = method, due = time + Math.Max(0f, delay), repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { timers.RemoveAll(t => ReferenceEquals(t.owner, owner) && (method == null || t.method == method)); }
        /// <summary>Runs an action on the main thread once the given virtual seconds have passed (add-on stand-ins use it).</summary>
        public static void After(float delay, Action action) { timers.Add(new Timer { action = action, due = time + delay, repeat = -1f }); }

        // ---- work from other threads -------------------------------------------------------------------------

        /// <summary>Queues an action to run on the main thread at the start of the next frame.</summary>
        public static void Post(Action action) { posted.Enqueue(action); }

        /// <summary>
        /// Tracks outside work (a network request): the loop waits for it in real time before the next frame, so
        /// virtual time does not run ahead of the network and a run gives the same result every time.
        /// </summary>
        public static void Track(Task task) { lock (tracked) tracked.Add(task); }

        // ---- the frame ------------------------------------------------------------------------------------

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Task[] waiting;
            lock (tracked) { waiting = tracked.ToArray(); tracked.Clear(); }
            if (waiting.Length > 0) Task.WaitAll(waiting.Select(t => t.ContinueWith(_ => { })).ToArray(), TimeSpan.FromSeconds(30));
            while (posted.TryDequeue(out Action action)) Guard(action);

            if (pendingLoad is (int index, AsyncOperation op))
            {
                pendingLoad = null;
                LoadScene(index);
                op.done = true;
            }

            foreach (MonoBehaviour b in Active())
                if (!b.started && b.enabled) { b.started = true; Messages.Run(b, "Start"); }
            if (Time.timeScale > 0f)
            {
                // FixedUpdate and physics run exactly once per frame with the same 0.02 step as
                // Update, unlike Unity, which runs them zero or more times a frame to keep pace
                // with the fixed timestep.
                Send("FixedUpdate");
                foreach (Rigidbody2D body in GameObject.Live().SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray()) body.Simulate(Time.fixedDeltaTime);
                Physics2D.CheckTriggers();
            }
            Send("Update");
            foreach (Timer t in timers.Where(t => t.due <= time).OrderBy(t => t.due).ToArray())
            {
                if (!timers.Contains(t)) continue;
                if (t.repeat > 0f) t.due += t.repeat; else timers.Remove(t);
                if (t.action != null) Guard(t.action);
                else if (!t.owner.destroyed) Messages.Run(t.owner, t.method);
            }
            Coroutine.Resume(false);
            Send("LateUpdate");
            Send("OnPreRender", b => b.GetComponent<Camera>() != null);
            // OnGUI is sent once per frame here, unlike Unity, which calls it several times a
            // frame, once per GUI event such as layout and repaint.
            Send("OnGUI");
            Coroutine.Resume(true);

            Object[] doomed = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (Object o in doomed) DestroyNow(o);
            PlayerPrefs.Flush();
            Input.EndFrame();

            frameCount++;
            unscaledClock = frameCount * (double)Step;
            scaledClock += Step * (double)Time.timeScale;
        }

        /// <summary>Runs frames for the given seconds of (unscaled) virtual time.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Step));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds or the given virtual seconds pass; says whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            float end = unscaledTime + maxSeconds;
            while (!condition())
            {
                if (unscaledTime >= end) return false;
                Frame();
            }
            return true;
        }

        static IEnumerable<MonoBehaviour> Active()
        {
            return behaviours.ToArray().Where(b => !b.destroyed && b.awoken && b.gameObject.activeInHierarchy);
        }

        static void Send(string message, Func<MonoBehaviour, bool> where = null)
        {
            foreach (MonoBehaviour b in Active())
                if (b.enabled && b.started && !b.destroyed && Messages.Has(b, message) && (where == null || where(b))) Messages.Run(b, message);
        }

        static void Guard(Action action)
        {
            try { action(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Forgets every object, scene and timer: a fresh engine, as at the start of a run (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.Live().Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            behaviours.Clear(); destroyQueue.Clear(); timers.Clear(); coroutines.Clear(); scenes.Clear(); pendingAwake.Clear();
            while (posted.TryDequeue(out _)) { }
            lock (tracked) tracked.Clear();
            pendingLoad = null; batchDepth = 0;
            currentScene = loadedLevel = -1;
            scaledClock = unscaledClock = 0; frameCount = 0;
            Time.timeScale = 1f;
            Resources.Clear();
            PlayerPrefs.Reload();
            Input.Reset();
            GUI.Reset();
        }
    }

    public static class Time
    {
        public static float time { get { return PlayerLoop.time; } }
        public static float unscaledTime { get { return PlayerLoop.unscaledTime; } }
        /// <summary>
        /// The frame time is always the fixed step scaled, for example 0.02 × 0.5 = 0.01 at half
        /// speed, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime { get { return PlayerLoop.Step * timeScale; } }
        public static float unscaledDeltaTime { get { return PlayerLoop.Step; } }
        /// <summary>
        /// Setting this property is ignored here, unlike Unity, where it changes the physics step.
        /// </summary>
        public static float fixedDeltaTime { get { return PlayerLoop.Step; } set { } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get { return PlayerLoop.frameCount; } }
    }

    public class YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public virtual bool isDone { get { return done; } }
        /// <summary>
        /// Progress jumps from 0 to 1 here, where Unity reports values in between while it loads.
        /// </summary>
        public virtual float progress { get { return isDone ? 1f : 0f; } }
        public int priority { get; set; }
    }

    public abstract class CustomYieldInstruction : System.Collections.IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
