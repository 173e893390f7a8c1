// Plain stand-in for the Unity engine API: the frame loop that the engine would run.
//
// The host program (the start) drives everything through this class:
//
//   SceneManager.RegisterScene("Launcher", () => { /* build the scene's objects */ });
//   SceneManager.LoadScene("Launcher");           // applied at the start of the next frame
//   PlayerLoop.Run();                             // frames until Application.Quit() (or RunFrame(),
//                                                 // Run(frames), RunUntil(condition, maxFrames))
//
// One frame (RunFrame) does, in order:
//   1. Time: frameCount + 1, deltaTime = FrameSeconds (or the measured time when RealTime is on),
//      time += deltaTime * timeScale.
//   2. Pending scene loads (SceneManager.LoadScene / LoadSceneAsync) and other async operations.
//   3. Start of every behaviour enabled since the last frame; then Update of every active and
//      enabled behaviour, then the Updating event (for tween engines and the like).
//   4. Invoke / InvokeRepeating calls that are due, then coroutines waiting on null, WaitForSeconds,
//      custom instructions, async operations or other coroutines.
//   5. LateUpdate, then coroutines waiting on WaitForEndOfFrame.
//   6. Objects passed to Destroy are torn down (OnDisable, OnDestroy), then == null holds for them.
//
// Awake and OnEnable run at once when a behaviour becomes active (AddComponent, Instantiate,
// SetActive, enabled, SetParent), as in the engine. Inside `using (PlayerLoop.DeferAwake())`
// (and while a registered scene builder runs) they wait until the block ends, so that the host can
// fill in the serialized fields first, as a scene file would. An exception thrown by a message,
// an invoke or a coroutine is written out by Debug.LogException and the loop goes on, as the engine
// does; ExceptionCount counts them, and ThrowExceptions makes RunFrame throw them instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> s_gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<AsyncOperation> s_asyncOperations = new List<AsyncOperation>();
        static readonly Dictionary<Type, MessageSet> s_messageSets = new Dictionary<Type, MessageSet>();
        static readonly Stopwatch s_clock = Stopwatch.StartNew();
        static int s_deferDepth;
        static readonly List<GameObject> s_deferred = new List<GameObject>();
        static bool s_quitRequested;

        /// <summary>Seconds per frame; 0 (the default) means 1 / Application.targetFrameRate, or 1/30 when that is not set.</summary>
        public static float FrameSeconds { get; set; }

        /// <summary>When true, frames are paced to FrameSeconds on the wall clock and deltaTime is measured; when false (the default) time advances by exactly FrameSeconds per frame.</summary>
        public static bool RealTime { get; set; }

        /// <summary>When true, the first exception thrown by a message, invoke or coroutine is rethrown from RunFrame.</summary>
        public static bool ThrowExceptions { get; set; }

        /// <summary>Number of exceptions caught and logged by the loop so far.</summary>
        public static int ExceptionCount { get; private set; }

        /// <summary>Raised once a frame after the Update messages (tweens and other engine-side services hook here).</summary>
        public static event Action Updating;

        /// <summary>True once Application.Quit() has been called.</summary>
        public static bool QuitRequested => s_quitRequested;

        internal static float CurrentFrameSeconds =>
            FrameSeconds > 0f ? FrameSeconds : Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30f;

        internal static double RealSeconds => s_clock.Elapsed.TotalSeconds;

        static Exception s_pendingException;
        static double s_lastFrameReal;

        /// <summary>Runs one frame.</summary>
        public static void RunFrame()
        {
            float step = CurrentFrameSeconds;
            if (RealTime)
            {
                double now = RealSeconds;
                double wait = s_lastFrameReal + step - now;
                if (wait > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(wait));
                now = RealSeconds;
                if (Time.frameCount > 0) step = (float)(now - s_lastFrameReal);
                s_lastFrameReal = now;
            }
            Time.BeginFrame(step);

            // What was made during the last frame starts before a scene load queued in it replaces
            // the scene, as the engine's own loads complete later in the frame: a window that
            // puts itself under the kept UI root in Start is not lost with the old scene.
            RunStarts();
            SceneManager.ProcessPending();
            ProcessAsyncOperations();

            RunStarts();
            CallEach(b => b.m_update);
            Raise(Updating);

            ProcessInvokes();
            ResumeCoroutines(false);

            CallEach(b => b.m_lateUpdate);
            ResumeCoroutines(true);

            ProcessDestroyQueue();
            Input.EndFrame();

            if (s_pendingException != null)
            {
                var e = s_pendingException;
                s_pendingException = null;
                throw new InvalidOperationException("An exception was thrown during the frame.", e);
            }
        }

        /// <summary>Runs the given number of frames, stopping early if Application.Quit() is called.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !s_quitRequested; i++) RunFrame();
        }

        /// <summary>Runs frames until Application.Quit() is called.</summary>
        public static void Run()
        {
            while (!s_quitRequested) RunFrame();
        }

        /// <summary>Runs frames until the condition holds (checked before each frame); false if maxFrames ran out first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                if (s_quitRequested) return false;
                RunFrame();
            }
            return condition();
        }

        /// <summary>Holds back Awake/OnEnable until the returned scope is disposed.</summary>
        public static IDisposable DeferAwake()
        {
            s_deferDepth++;
            return new DeferScope();
        }

        sealed class DeferScope : IDisposable
        {
            bool m_disposed;

            public void Dispose()
            {
                if (m_disposed) return;
                m_disposed = true;
                if (--s_deferDepth > 0) return;
                // Parents before children, as the engine wakes a hierarchy from its root.
                var pending = new List<GameObject>(new HashSet<GameObject>(s_deferred));
                s_deferred.Clear();
                pending.Sort((a, b) => Depth(a).CompareTo(Depth(b)));
                foreach (var go in pending) SyncHierarchy(go);
            }
        }

        static int Depth(GameObject go)
        {
            int d = 0;
            for (var t = go.m_transform.m_parent; t != null; t = t.m_parent) d++;
            return d;
        }

        internal static void RequestQuit() => s_quitRequested = true;

        // ---------------------------------------------------------------- registry

        internal static void RegisterGameObject(GameObject go)
        {
            if (go.m_inSceneList) return;
            go.m_inSceneList = true;
            s_gameObjects.Add(go);
        }

        internal static void UnregisterGameObject(GameObject go)
        {
            if (!go.m_inSceneList) return;
            go.m_inSceneList = false;
            s_gameObjects.Remove(go);
        }

        /// <summary>Live objects of the loaded scenes (not prefab assets), in creation order.</summary>
        internal static IEnumerable<GameObject> SceneObjects() => s_gameObjects.ToArray();

        /// <summary>Brings the scene-list membership of a subtree in line with whether its root is an asset.</summary>
        internal static void UpdateMembership(GameObject go)
        {
            bool asset = go.IsAsset;
            Walk(go, g =>
            {
                if (asset) UnregisterGameObject(g);
                else RegisterGameObject(g);
            });
        }

        static void Walk(GameObject go, Action<GameObject> action)
        {
            action(go);
            foreach (var child in go.m_transform.m_children.ToArray()) Walk(child.m_gameObject, action);
        }

        // ---------------------------------------------------------------- lifecycle

        internal static MessageSet GetMessages(Type type)
        {
            lock (s_messageSets)
            {
                if (!s_messageSets.TryGetValue(type, out var set))
                {
                    set = new MessageSet(type);
                    s_messageSets.Add(type, set);
                }
                return set;
            }
        }

        /// <summary>Sends Awake/OnEnable/OnDisable so that each behaviour of the subtree matches its active and enabled state.</summary>
        internal static void SyncHierarchy(GameObject go)
        {
            if (go.m_destroyed) return;
            if (s_deferDepth > 0)
            {
                s_deferred.Add(go);
                return;
            }
            foreach (var c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb) SyncBehaviour(mb);
            }
            foreach (var child in go.m_transform.m_children.ToArray()) SyncHierarchy(child.m_gameObject);
        }

        internal static void SyncBehaviour(MonoBehaviour b)
        {
            if (b.m_destroyed || b.m_gameObject == null) return;
            if (s_deferDepth > 0)
            {
                s_deferred.Add(b.m_gameObject);
                return;
            }
            var go = b.m_gameObject;
            bool active = go.activeInHierarchy;
            if (active && !b.m_awakeCalled)
            {
                b.m_awakeCalled = true;
                Register(b);
                Call(b, b.m_messages.Awake);
                if (b.m_destroyed) return;
                active = go.activeInHierarchy;
            }
            bool shouldEnable = active && b.m_enabled;
            if (shouldEnable && !b.m_enableState)
            {
                b.m_enableState = true;
                Call(b, b.m_messages.OnEnable);
                if (!b.m_startCalled && !b.m_startQueued && !b.m_destroyed)
                {
                    b.m_startQueued = true;
                    s_startQueue.Add(b);
                }
            }
            else if (!shouldEnable && b.m_enableState)
            {
                b.m_enableState = false;
                Call(b, b.m_messages.OnDisable);
                if (!go.activeInHierarchy) StopCoroutines(b, c => true);
            }
        }

        static void Register(MonoBehaviour b)
        {
            if (b.m_registered) return;
            b.m_registered = true;
            var m = b.m_messages ?? (b.m_messages = GetMessages(b.GetType()));
            b.m_update = m.Bind(m.Update, b);
            b.m_lateUpdate = m.Bind(m.LateUpdate, b);
            s_behaviours.Add(b);
        }

        /// <summary>OnDisable and OnDestroy for a GameObject's subtree (or one component) that is being destroyed.</summary>
        internal static void SendDestroyMessages(Object target)
        {
            if (target is GameObject go)
            {
                foreach (var c in go.m_components.ToArray()) SendDestroyMessages(c);
                foreach (var child in go.m_transform.m_children.ToArray()) SendDestroyMessages(child.m_gameObject);
                return;
            }
            if (!(target is MonoBehaviour b) || b.m_destroyed) return;
            if (b.m_enableState)
            {
                b.m_enableState = false;
                Call(b, b.m_messages.OnDisable);
            }
            if (b.m_awakeCalled) Call(b, b.m_messages.OnDestroy);
            StopCoroutines(b, c => true);
            CancelInvokes(b, null);
            if (b.m_registered)
            {
                b.m_registered = false;
                s_behaviours.Remove(b);
            }
        }

        static void RunStarts()
        {
            while (s_startQueue.Count > 0)
            {
                var batch = s_startQueue.ToArray();
                s_startQueue.Clear();
                foreach (var b in batch)
                {
                    if (b.m_destroyed || b.m_startCalled) continue;
                    if (!b.isActiveAndEnabled)
                    {
                        // Waits until it is enabled again (OnEnable queues it anew).
                        b.m_startQueued = false;
                        continue;
                    }
                    b.m_startCalled = true;
                    b.m_startQueued = false;
                    var start = b.m_messages.Start;
                    if (start == null) continue;
                    var result = Call(b, start);
                    if (result is IEnumerator routine && b.isActiveAndEnabled) StartCoroutine(b, routine);
                }
            }
        }

        static void CallEach(Func<MonoBehaviour, Action> select)
        {
            foreach (var b in s_behaviours.ToArray())
            {
                var action = select(b);
                if (action == null || !b.m_startCalled || !b.isActiveAndEnabled) continue;
                try { action(); }
                catch (Exception e) { Report(e); }
            }
        }

        static object Call(MonoBehaviour b, MethodInfo method)
        {
            if (method == null) return null;
            try { return method.Invoke(b, null); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (Exception e) { Report(e); }
            return null;
        }

        static void Raise(Action handlers)
        {
            if (handlers == null) return;
            foreach (Action h in handlers.GetInvocationList())
            {
                try { h(); }
                catch (Exception e) { Report(e); }
            }
        }

        internal static void Report(Exception e)
        {
            ExceptionCount++;
            Debug.LogException(e);
            if (ThrowExceptions && s_pendingException == null) s_pendingException = e;
        }

        // ---------------------------------------------------------------- invoke

        sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Name;
            public MethodInfo Method;
            public float Due;
            public float Repeat;
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            var method = MessageSet.FindMethod(owner.GetType(), methodName);
            if (method == null)
            {
                Debug.LogError($"Trying to Invoke method: {owner.GetType().Name}.{methodName} couldn't be called.");
                return;
            }
            s_invokes.Add(new InvokeEntry { Owner = owner, Name = methodName, Method = method, Due = Time.time + Math.Max(0f, time), Repeat = repeatRate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName) =>
            s_invokes.RemoveAll(e => e.Owner == (object)owner && (methodName == null || e.Name == methodName));

        internal static bool IsInvoking(MonoBehaviour owner, string methodName) =>
            s_invokes.Exists(e => e.Owner == (object)owner && (methodName == null || e.Name == methodName));

        static void ProcessInvokes()
        {
            foreach (var e in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(e) || e.Due > Time.time) continue;
                if (e.Owner.m_destroyed)
                {
                    s_invokes.Remove(e);
                    continue;
                }
                if (e.Repeat > 0f) e.Due += e.Repeat;
                else s_invokes.Remove(e);
                Call(e.Owner, e.Method);
            }
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { m_owner = owner, m_routine = routine };
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.m_owner == (object)owner && match(c)) Finish(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            c.m_stack.Clear();
            s_coroutines.Remove(c);
        }

        /// <summary>Runs the coroutine until it yields something to wait on, or ends.</summary>
        static void Step(Coroutine c)
        {
            c.m_wait = Coroutine.WaitKind.None;
            c.m_waitObject = null;
            while (!c.m_done)
            {
                var top = c.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Report(e);
                    Finish(c);
                    return;
                }
                if (c.m_done) return; // stopped from inside
                if (!moved)
                {
                    c.m_stack.Pop();
                    if (c.m_stack.Count == 0) Finish(c);
                    continue;
                }

                var y = top.Current;
                c.m_yieldFrame = Time.frameCount;
                switch (y)
                {
                    case null:
                        c.m_wait = Coroutine.WaitKind.NextFrame;
                        return;
                    case Coroutine other:
                        // As in the engine, one that has already ended is waited on until the next frame.
                        if (other.m_done) { c.m_wait = Coroutine.WaitKind.NextFrame; return; }
                        c.m_wait = Coroutine.WaitKind.Coroutine;
                        c.m_waitObject = other;
                        return;
                    case WaitForSeconds w:
                        c.m_wait = Coroutine.WaitKind.Seconds;
                        c.m_resumeTime = Time.time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_wait = Coroutine.WaitKind.EndOfFrame;
                        return;
                    case AsyncOperation op:
                        if (op.isDone) { c.m_wait = Coroutine.WaitKind.NextFrame; return; }
                        c.m_wait = Coroutine.WaitKind.Async;
                        c.m_waitObject = op;
                        return;
                    case IEnumerator nested:
                        c.m_stack.Push(nested);
                        continue;
                    default:
                        c.m_wait = Coroutine.WaitKind.NextFrame;
                        return;
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in s_coroutines.ToArray())
            {
                if (c.m_done) continue;
                var owner = c.m_owner;
                if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                bool ready;
                switch (c.m_wait)
                {
                    case Coroutine.WaitKind.EndOfFrame: ready = endOfFrame; break;
                    case Coroutine.WaitKind.NextFrame: ready = !endOfFrame && c.m_yieldFrame < Time.frameCount; break;
                    case Coroutine.WaitKind.Seconds: ready = !endOfFrame && c.m_yieldFrame < Time.frameCount && Time.time >= c.m_resumeTime; break;
                    case Coroutine.WaitKind.Coroutine: ready = !endOfFrame && ((Coroutine)c.m_waitObject).m_done; break;
                    case Coroutine.WaitKind.Async: ready = !endOfFrame && ((AsyncOperation)c.m_waitObject).isDone; break;
                    default: ready = false; break;
                }
                if (ready) Step(c);
            }
        }

        // ---------------------------------------------------------------- async operations

        /// <summary>Queues an operation that completes at the start of the next frame (scene loads have their own queue).</summary>
        internal static void AddAsyncOperation(AsyncOperation op) => s_asyncOperations.Add(op);

        static void ProcessAsyncOperations()
        {
            foreach (var op in s_asyncOperations.ToArray())
            {
                s_asyncOperations.Remove(op);
                op.m_onActivate?.Invoke();
                op.Complete();
            }
        }

        // ---------------------------------------------------------------- destroy

        internal static void ScheduleDestroy(Object obj)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time));
        }

        static void ProcessDestroyQueue()
        {
            var due = new List<Object>();
            for (int i = 0; i < s_destroyQueue.Count; i++)
            {
                if (s_destroyQueue[i].Value <= Time.time)
                {
                    due.Add(s_destroyQueue[i].Key);
                    s_destroyQueue.RemoveAt(i--);
                }
            }
            foreach (var o in due)
            {
                if (!o.m_destroyed) o.DestroyNow();
            }
        }

        // ---------------------------------------------------------------- reset

        /// <summary>Destroys every scene object and clears the loop, the scenes and the clock (for hosts that start over in one process).</summary>
        public static void Reset()
        {
            foreach (var go in SceneObjects())
            {
                if (!go.m_destroyed && go.transform.m_parent == null) go.DestroyNow();
            }
            s_gameObjects.Clear();
            s_behaviours.Clear();
            s_startQueue.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_asyncOperations.Clear();
            s_deferDepth = 0;
            s_deferred.Clear();
            s_quitRequested = false;
            s_pendingException = null;
            ExceptionCount = 0;
            SceneManager.ResetScenes();
            Time.ResetClock();
            Input.EndFrame();
        }
    }

    /// <summary>The message methods a MonoBehaviour type declares, found by reflection.</summary>
    internal sealed class MessageSet
    {
        public readonly MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;

        public MessageSet(Type type)
        {
            Awake = FindMethod(type, "Awake");
            OnEnable = FindMethod(type, "OnEnable");
            Start = FindMethod(type, "Start");
            Update = FindMethod(type, "Update");
            LateUpdate = FindMethod(type, "LateUpdate");
            OnDisable = FindMethod(type, "OnDisable");
            OnDestroy = FindMethod(type, "OnDestroy");
        }

        /// <summary>The most derived parameterless instance method of that name, whatever its access.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition) return m;
                }
            }
            return null;
        }

        public Action Bind(MethodInfo method, MonoBehaviour target)
        {
            if (method == null) return null;
            if (method.ReturnType == typeof(void)) return (Action)Delegate.CreateDelegate(typeof(Action), target, method);
            return () => method.Invoke(target, null);
        }
    }
}
