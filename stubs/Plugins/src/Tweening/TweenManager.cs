// DG.Tweening: a small working stand-in for the tween engine, written from the client's calls. The manager
// keeps the live top-level tweens and advances the playing ones once a frame, from the engine stand-in's
// frame loop (PlayerLoop.Updating), by Time.deltaTime or, for tweens set to ignore time scale,
// Time.unscaledDeltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static readonly List<Tween> s_frame = new List<Tween>();
        static bool s_hooked;

        internal static void Add(Tween tween)
        {
            if (!s_hooked)
            {
                s_hooked = true;
                PlayerLoop.Updating += Update;
            }
            s_tweens.Add(tween);
        }

        internal static void Remove(Tween tween) => s_tweens.Remove(tween);

        internal static IEnumerable<Tween> All => s_tweens.ToArray();

        static void Update()
        {
            s_frame.Clear();
            s_frame.AddRange(s_tweens);
            foreach (var tween in s_frame)
            {
                if (!tween.active || !tween.isPlaying || tween.parent != null)
                    continue;
                // As the engine's tween libraries do in their safe mode, a tween whose target was destroyed,
                // or whose setter throws, is killed and the others go on.
                if (tween.HasDestroyedTarget())
                {
                    tween.DoKill();
                    continue;
                }
                try
                {
                    tween.Advance(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
                }
                catch (Exception e)
                {
                    tween.DoKill();
                    Debug.LogWarning("DOTween: a tween was killed because it threw: " + e);
                }
            }
            s_frame.Clear();
        }
    }
}
