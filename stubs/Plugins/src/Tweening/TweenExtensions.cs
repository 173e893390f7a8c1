// DG.Tweening: a small working stand-in for the tween engine, written from the client's calls: the chained
// settings (ease, loops, delay, auto-kill, update mode, callbacks) and the controls (play, pause, restart,
// rewind, complete, kill) of a tween.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
                t.easeType = ease;
            return t;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
                t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
                t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.startupDone)
                t.delay = delay;
            return t;
        }

        public static T SetAutoKill<T>(this T t) where T : Tween => t.SetAutoKill(true);

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null && t.active)
                t.autoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>True: the tween runs on unscaled time, so it plays on while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.active)
                t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        internal static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null && t.active)
                t.id = id;
            return t;
        }

        internal static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null && t.active)
                t.target = target;
            return t;
        }

        /// <summary>The end value is added to the start value when the tween starts.</summary>
        internal static T SetRelative<T>(this T t, bool isRelative = true) where T : Tweener
        {
            if (t != null && t.active && !t.startupDone)
                t.isRelative = isRelative;
            return t;
        }

        /// <summary>The tween runs from the end value back to the target's current value.</summary>
        internal static T From<T>(this T t) where T : Tweener
        {
            if (t != null && t.active && !t.startupDone)
                t.isFrom = true;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
                t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.parent == null && !t.isComplete)
                t.isPlaying = true;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.parent == null)
                t.isPlaying = false;
            return t;
        }

        /// <param name="complete">Go to the end first (firing OnComplete).</param>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
                return;
            if (complete)
                t.Complete(true);
            t.DoKill();
        }

        /// <summary>Back to the start and playing again.</summary>
        /// <param name="includeDelay">Wait the delay again.</param>
        /// <param name="changeDelayTo">A new delay, when not negative.</param>
        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (t == null || !t.active || t.parent != null)
                return;
            if (changeDelayTo >= 0f)
                t.delay = changeDelayTo;
            t.ResetToStart(includeDelay);
            t.isPlaying = true;
        }

        /// <summary>Back to the start, paused.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.active || t.parent != null)
                return;
            t.ResetToStart(includeDelay);
            t.isPlaying = false;
        }

        /// <summary>Jumps to the end. OnComplete fires only with callbacks; a tween that loops for ever does not end.</summary>
        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            if (t == null || !t.active || t.parent != null || t.loops < 0 || t.isComplete)
                return;
            t.elapsedDelay = t.delay;
            t.Goto(t.FullDuration, withCallbacks);
        }

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.isPlaying;

        public static bool IsActive(this Tween t) => t != null && t.active;
    }
}
