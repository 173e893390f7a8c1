// Plain stand-in for the Unity engine API, written from the client's calls.
// Yield instructions that coroutines wait on; PlayerLoop resumes them (see PlayerLoop.cs).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal readonly System.Collections.Generic.Stack<IEnumerator> m_stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal bool m_done;

        // What the coroutine waits for.
        internal WaitKind m_wait;
        internal int m_yieldFrame;
        internal float m_resumeTime;
        internal object m_waitObject;

        internal enum WaitKind { None, NextFrame, Seconds, EndOfFrame, Coroutine, Async }

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>An instruction whose keepWaiting the coroutine polls once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    /// <summary>A load that completes over frames; yielding it waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        volatile bool m_isDone;
        internal Action m_onActivate;

        internal bool isDone => m_isDone;
        public float progress => m_isDone ? 1f : 0f;

        internal void Complete() => m_isDone = true;
    }
}
