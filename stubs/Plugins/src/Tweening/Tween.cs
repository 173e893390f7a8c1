// DG.Tweening: a small working stand-in for the tween engine, written from the client's calls. Tweens are
// timelines (delay, duration, loops, ease) that the engine stand-in's frame loop advances each frame
// (PlayerLoop.Updating); tweeners write an interpolated value through a setter, sequences drive nested
// tweens on one timeline. Callbacks (OnUpdate, OnComplete) fire as the timeline passes them.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }

    /// <summary>A timeline. Created playing; killed on completion unless auto-kill is turned off.</summary>
    public abstract class Tween
    {
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType;
        internal bool autoKill = DOTween.defaultAutoKill;
        internal bool isIndependentUpdate;
        internal object id;
        internal object target;

        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal Sequence parent;

        // Time spent in the delay, and time since the delay ended (over all loops).
        internal float elapsedDelay;
        internal float elapsed;
        internal int completedLoops;

        protected Tween(Ease defaultEase)
        {
            easeType = defaultEase;
            TweenManager.Add(this);
        }

        /// <summary>Length of all loops (no delay); infinite loops count as one when nested in a sequence.</summary>
        internal float FullDuration => duration * (loops < 0 ? 1 : loops);

        /// <summary>Takes start values (tweeners read their getter), once.</summary>
        internal void Startup()
        {
            if (startupDone)
                return;
            startupDone = true;
            OnStartup();
        }

        protected virtual void OnStartup() { }

        /// <summary>Writes the state of the timeline at (loop index, time inside the loop).</summary>
        internal abstract void Apply(int loopIndex, float loopTime, bool backwards, bool callbacks);

        /// <summary>Advances by a frame's time; used for tweens the manager drives directly.</summary>
        internal void Advance(float deltaTime)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay)
                    return;
                deltaTime = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            Startup();
            Goto(elapsed + deltaTime, true);
        }

        /// <summary>Moves to a time after the delay, firing callbacks when asked.</summary>
        internal void Goto(float time, bool callbacks)
        {
            if (!active)
                return;
            if (!startupDone)
                Startup();

            bool infinite = loops < 0 && parent == null;
            int loopCount = loops < 0 ? 1 : loops;
            float full = duration * loopCount;
            bool completes = !infinite && time >= full;
            if (time < 0f)
                time = 0f;
            if (completes)
                time = full;

            bool backwards = time < elapsed;
            int previousLoops = completedLoops;
            elapsed = time;

            int loopIndex;
            float loopTime;
            if (completes)
            {
                completedLoops = loopCount;
                loopIndex = loopCount - 1;
                loopTime = duration;
            }
            else if (duration <= 0f)
            {
                completedLoops = 0;
                loopIndex = 0;
                loopTime = 0f;
            }
            else
            {
                completedLoops = (int)(time / duration);
                loopIndex = completedLoops;
                loopTime = time - completedLoops * duration;
            }

            Apply(loopIndex, loopTime, backwards, callbacks);
            isComplete = completes;

            if (callbacks)
                onUpdate?.Invoke();
            if (completes && previousLoops < loopCount)
            {
                isPlaying = false;
                if (callbacks)
                    onComplete?.Invoke();
                if (autoKill && parent == null && active && isComplete)
                    DoKill();
            }
        }

        /// <summary>Maps a time inside one loop to the eased 0..1 factor, mirrored on the way back of a yoyo.</summary>
        internal float Factor(int loopIndex, float loopTime)
        {
            float t = duration > 0f ? loopTime / duration : 1f;
            if (loopType == LoopType.Yoyo && (loopIndex & 1) == 1)
                t = 1f - t;
            return EaseFunctions.Evaluate(easeType, t);
        }

        internal void DoKill()
        {
            if (!active)
                return;
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            (this as Sequence)?.KillNested();
        }

        internal void ResetToStart(bool includeDelay)
        {
            if (includeDelay)
                elapsedDelay = 0f;
            Startup();
            Goto(0f, false);
            completedLoops = 0;
            isComplete = false;
        }

        internal bool HasDestroyedTarget()
        {
            var unityObject = target as UnityEngine.Object;
            return target is UnityEngine.Object && unityObject == null;
        }
    }

    /// <summary>A tween that moves one value from its start to an end value.</summary>
    public abstract class Tweener : Tween
    {
        internal bool isFrom;
        internal bool isRelative;

        protected Tweener() : base(DOTween.defaultEaseType) { }

        /// <summary>Takes the start value again from the getter on the next startup (a restart "from here").</summary>
        internal void ReleaseStartValue() => startupDone = false;
    }

    /// <summary>Tweener over a value type, with the arithmetic the value needs.</summary>
    internal sealed class Tweener<T> : Tweener
    {
        readonly Func<T> m_getter;
        readonly Action<T> m_setter;
        readonly Func<T, T, float, T> m_lerpUnclamped;
        readonly Func<T, T, T> m_add;
        T m_end;
        T m_start;

        internal Tweener(Func<T> getter, Action<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerpUnclamped, Func<T, T, T> add)
        {
            m_getter = getter;
            m_setter = setter;
            m_end = endValue;
            m_lerpUnclamped = lerpUnclamped;
            m_add = add;
            this.duration = duration;
        }

        protected override void OnStartup()
        {
            var current = m_getter();
            var end = isRelative && m_add != null ? m_add(current, m_end) : m_end;
            if (isFrom)
            {
                // A "from" tween jumps to the given value and comes back to where the target was.
                m_start = end;
                m_end = current;
                m_setter(m_start);
            }
            else
            {
                m_start = current;
                m_end = end;
            }
        }

        internal override void Apply(int loopIndex, float loopTime, bool backwards, bool callbacks)
        {
            float factor = Factor(loopIndex, loopTime);
            if (loopType == LoopType.Incremental)
                factor += loopIndex;
            m_setter(m_lerpUnclamped(m_start, m_end, factor));
        }
    }

    /// <summary>Tweener whose value at each factor is computed by a function (punch, shake, jump, spiral).</summary>
    internal sealed class FunctionTweener : Tweener
    {
        readonly Action m_capture;
        readonly Action<float> m_apply;

        /// <param name="capture">Reads the start state at startup.</param>
        /// <param name="apply">Writes the state for a 0..1 factor.</param>
        internal FunctionTweener(float duration, Action capture, Action<float> apply)
        {
            this.duration = duration;
            m_capture = capture;
            m_apply = apply;
        }

        protected override void OnStartup() => m_capture();

        internal override void Apply(int loopIndex, float loopTime, bool backwards, bool callbacks) =>
            m_apply(Factor(loopIndex, loopTime));
    }
}
