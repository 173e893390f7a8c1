// DG.Tweening: a small working stand-in for the tween engine, written from the client's calls: the static
// entry points that make tweens over any value reached through a getter and a setter, and sequences.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        public static bool defaultAutoKill = true;

        /// <summary>
        /// Overloads exist here only for float, Vector2, Vector3 and Color values. DOTween's To
        /// also takes int, uint, long, ulong, double, Vector4, Quaternion, Rect, RectOffset and
        /// string getters.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(getter, setter, endValue, duration);

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            Make(getter, setter, endValue, duration);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            Make(getter, setter, endValue, duration);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Make(getter, setter, endValue, duration);

        /// <summary>A tween of a value that lives only in the setter's closure, from startValue to endValue.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float value = startValue;
            return Make(() => value, v => { value = v; setter(v); }, endValue, duration);
        }

        /// <summary>Moves only the alpha of a color.</summary>
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration) =>
            new Tweener<float>(() => getter().a,
                a => { var c = getter(); c.a = a; setter(c); },
                endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        public static Sequence Sequence() => new Sequence();

        internal static Tweener Make(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new Tweener<float>(() => getter(), v => setter(v), endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        internal static Tweener Make(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            new Tweener<Vector2>(() => getter(), v => setter(v), endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        internal static Tweener Make(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new Tweener<Vector3>(() => getter(), v => setter(v), endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);

        internal static Tweener Make(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            new Tweener<Color>(() => getter(), v => setter(v), endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
    }
}
