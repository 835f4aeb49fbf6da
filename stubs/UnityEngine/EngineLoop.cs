// The stand-in engine's frame loop (not a Unity API): tests and the host program drive the game with Step/Run/RunUntil.
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool quitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();

        // One frame: pending loads, destruction asked for between frames, Start, Update, coroutines, Invoke calls, LateUpdate, end-of-frame coroutines, destruction.
        public static void Step(float deltaTime = 1f / 60f)
        {
            // There is no fixed-timestep pass here: FixedUpdate never runs and no physics is
            // simulated, unlike Unity's frame.
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            // Unlike Unity, deltaTime is not capped by a maximum delta time, so a large step
            // passes in full.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledTimeD += deltaTime;
            Time.timeD += Time.deltaTime;
            foreach (AsyncOperation op in operations.ToArray())
                if (op.Tick()) operations.Remove(op);
            DestroyPending();
            RunStarts();
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.started && m.live) Call(m, m.Messages.Update);
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.finished && !c.stopped && c.ready != null && c.ready()) Advance(c);
            RunInvokes();
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.started && m.live) Call(m, m.Messages.LateUpdate);
            foreach (Coroutine c in coroutines.FindAll(c => c.endOfFrame))
                if (c.endOfFrame && !c.finished && !c.stopped) Advance(c);
            DestroyPending();
            Purge();
        }

        // Destroy requests take effect at the end of the frame; those made between frames (a tap from the host or a test) before the next one runs.
        private static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        // Steps for the given seconds of loop (unscaled) time.
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (double t = 0; t < seconds - 1e-6; t += dt) StepAndWait(dt);
        }

        // Steps until done() or maxSeconds of loop (unscaled) time have passed; returns done().
        public static bool RunUntil(Func<bool> done, float maxSeconds = 10f, float dt = 1f / 60f)
        {
            for (double t = 0; !done() && t < maxSeconds - 1e-6; t += dt) StepAndWait(dt);
            return done();
        }

        // While a WWW request is out, each frame also lets a little real time pass so the answer can arrive.
        private static void StepAndWait(float dt)
        {
            Step(dt);
            if (WWW.pending > 0) Thread.Sleep(5);
        }

        // Destroys everything (DontDestroyOnLoad objects and Resources placeholders too) and restarts the clocks.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
                if ((object)g.transform.parentT == null) DestroyNow(g);
            Resources.ClearCache();
            objects.Clear();
            behaviours.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            operations.Clear();
            SceneManager.ResetState();
            Time.timeD = Time.unscaledTimeD = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            quitRequested = false;
            PlayerPrefs.Reload();
            Exceptions.Clear();
        }

        // Sends OnApplicationPause(paused) to every live script, as Unity does when the app goes to or returns from background.
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour m in behaviours.ToArray())
                if (m.live) Call(m, m.Messages.OnApplicationPause, new object[] { paused });
        }

        // The live scripts, those on the given object's hierarchy first (the host finds a tapped handler with it).
        public static List<MonoBehaviour> ActiveBehaviours(GameObject first = null)
        {
            List<MonoBehaviour> live = behaviours.FindAll(m => m.live && !m.destroyed);
            if ((object)first != null)
                live = live.OrderByDescending(m => IsUnder(m.transform, first.transform)).ToList();
            return live;
        }

        private static bool IsUnder(Transform t, Transform root)
        {
            for (; (object)t != null; t = t.parentT) if (t == root) return true;
            return false;
        }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
            Exceptions.Add(e);
        }

        internal static void Call(MonoBehaviour m, MethodInfo method, object[] args = null)
        {
            if (method == null || m.destroyed) return;
            try
            {
                method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal sealed class Messages
        {
            /// <summary>
            /// Only these eight messages are looked up and sent; collision, trigger, OnGUI and
            /// other Unity messages never arrive.
            /// </summary>
            internal readonly MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause;

            internal Messages(Type t)
            {
                Awake = FindMethod(t, "Awake");
                OnEnable = FindMethod(t, "OnEnable");
                Start = FindMethod(t, "Start");
                Update = FindMethod(t, "Update");
                LateUpdate = FindMethod(t, "LateUpdate");
                OnDisable = FindMethod(t, "OnDisable");
                OnDestroy = FindMethod(t, "OnDestroy");
                OnApplicationPause = FindMethod(t, "OnApplicationPause", typeof(bool));
            }
        }

        private static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();
        private static readonly Dictionary<(Type, string), MethodInfo> invokeCache = new Dictionary<(Type, string), MethodInfo>();

        internal static Messages MessagesOf(Type t)
        {
            if (!messageCache.TryGetValue(t, out Messages m)) messageCache[t] = m = new Messages(t);
            return m;
        }

        // The most derived method of that name, public or not, as Unity finds its messages.
        private static MethodInfo FindMethod(Type t, string name, params Type[] parameters)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameters, null);
                if (m != null) return m;
            }
            return null;
        }

        // Awake on first activation; OnEnable/OnDisable whenever "enabled and active in hierarchy" changes; deactivation stops coroutines.
        internal static void Refresh(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour m) RefreshBehaviour(m);
            foreach (Transform child in g.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour m)
        {
            if (m.destroyed || (object)m.gameObject == null) return;
            if (!m.awoken && m.gameObject.activeInHierarchy)
            {
                m.awoken = true;
                behaviours.Add(m);
                pendingStart.Add(m);
                Call(m, m.Messages.Awake);
            }
            bool active = m.gameObject.activeInHierarchy;
            bool live = active && m.enabled && !m.destroyed;
            if (live && !m.live)
            {
                m.live = true;
                Call(m, m.Messages.OnEnable);
            }
            else if (!live && m.live)
            {
                m.live = false;
                Call(m, m.Messages.OnDisable);
            }
            if (!active) m.StopAllCoroutines();
        }

        private static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour m in pendingStart.ToArray())
                {
                    if (!m.live || m.started) continue;
                    pendingStart.Remove(m);
                    m.started = true;
                    Call(m, m.Messages.Start);
                    any = true;
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            owner.routines.Add(c);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            c.ready = null;
            c.endOfFrame = false;
            object y;
            try
            {
                if (!c.routine.MoveNext())
                {
                    Finish(c);
                    return;
                }
                y = c.routine.Current;
            }
            catch (Exception e)
            {
                Report(e);
                Finish(c);
                return;
            }
            if (c.stopped) return;
            int frame = Time.frameCount;
            Func<bool> nextFrame = () => Time.frameCount > frame;
            switch (y)
            {
                case WaitForSeconds w:
                    double until = Time.timeD + w.seconds;
                    c.ready = () => Time.frameCount > frame && Time.timeD >= until - 1e-6;
                    break;
                case WaitForEndOfFrame _:
                    c.endOfFrame = true;
                    break;
                case Coroutine inner:
                    WaitFor(c, inner, nextFrame);
                    break;
                case IEnumerator nested:
                    WaitFor(c, StartRoutine(c.owner, nested), nextFrame);
                    break;
                case WWW www:
                    c.ready = () => www.isDone;
                    break;
                case AsyncOperation op:
                    c.ready = () => op.isDone;
                    break;
                default:
                    c.ready = nextFrame;
                    break;
            }
        }

        // The outer coroutine resumes as soon as the inner one ends (see Finish).
        private static void WaitFor(Coroutine c, Coroutine inner, Func<bool> nextFrame)
        {
            if (inner.finished) c.ready = nextFrame;
            else inner.waiter = c;
        }

        private static void Finish(Coroutine c)
        {
            c.finished = true;
            c.owner.routines.Remove(c);
            Coroutine w = c.waiter;
            if (w != null && !w.finished && !w.stopped) Advance(w);
        }

        internal sealed class Invocation
        {
            internal MonoBehaviour owner;
            internal string name;
            internal MethodInfo method;
            internal double due;
            internal float rate;
            internal bool cancelled;
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate)
        {
            Type t = owner.GetType();
            if (!invokeCache.TryGetValue((t, name), out MethodInfo method))
                invokeCache[(t, name)] = method = FindMethod(t, name);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + t.Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add(new Invocation { owner = owner, name = name, method = method, due = Time.timeD + delay, rate = rate });
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.cancelled || i.owner.destroyed || Time.timeD < i.due - 1e-6) continue;
                if (i.rate > 0f) i.due += i.rate;
                else i.cancelled = true;
                Call(i.owner, i.method);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                g.transform.parentT?.children.Remove(g.transform);
                DestroyTree(g);
            }
            else if (o is Transform t)
                Debug.LogError("Destroying the transform component of '" + t.name + "' is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
                o.destroyed = true;
        }

        private static void DestroyTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
                if (!(c is Transform)) DestroyComponent(c);
            foreach (Transform child in g.transform.children.ToArray()) DestroyTree(child.gameObject);
            g.destroyed = g.transform.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour m)
            {
                if (m.live)
                {
                    m.live = false;
                    Call(m, m.Messages.OnDisable);
                }
                if (m.awoken) Call(m, m.Messages.OnDestroy);
                m.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        internal static void Purge()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(m => m.destroyed);
            pendingStart.RemoveAll(m => m.destroyed);
            coroutines.RemoveAll(c => c.finished || c.stopped);
            invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
        }
    }
}
