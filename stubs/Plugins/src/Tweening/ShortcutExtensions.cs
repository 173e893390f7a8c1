// DG.Tweening: a small working stand-in for the tween engine, written from the client's calls: the DOxxx
// shortcuts that tween a property of an engine object (position, scale, rotation, color, camera size, texture
// offset) and the computed motions (punch, shake, jump, spiral). Each tween's target is the object it moves.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum RotateMode
    {
        /// <summary>The shortest way to the end rotation.</summary>
        Fast,
        /// <summary>Through the euler angles as given, past 360 when asked.</summary>
        FastBeyond360,
        /// <summary>Adds the angles around the world axes.</summary>
        WorldAxisAdd,
        /// <summary>Adds the angles around the object's own axes.</summary>
        LocalAxisAdd,
    }

    public enum SpiralMode
    {
        /// <summary>The radius grows for the whole tween.</summary>
        Expand,
        /// <summary>The radius grows for the first half and shrinks back to zero.</summary>
        ExpandThenContract,
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Make(() => target.position, v => target.position = Snap(v, snapping), endValue, duration).SetTarget(target);

        internal static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            DOTween.Make(() => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration).SetTarget(target);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(() => target.localScale, v => target.localScale = v, endValue, duration).SetTarget(target);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, endValue, duration, mode, true);

        internal static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, endValue, duration, mode, false);

        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            Quaternion start = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            Func<Quaternion> get = () => local ? target.localRotation : target.rotation;
            Action<Quaternion> set = q => { if (local) target.localRotation = q; else target.rotation = q; };
            var end = Quaternion.Euler(endValue);
            return new FunctionTweener(duration,
                () => { start = get(); startEuler = local ? target.localEulerAngles : target.eulerAngles; },
                f =>
                {
                    switch (mode)
                    {
                        case RotateMode.FastBeyond360:
                            set(Quaternion.Euler(startEuler + (endValue - startEuler) * f));
                            break;
                        case RotateMode.LocalAxisAdd:
                            set(start * Quaternion.Euler(endValue * f));
                            break;
                        case RotateMode.WorldAxisAdd:
                            set(Quaternion.Euler(endValue * f) * start);
                            break;
                        default:
                            set(Slerp(start, end, f));
                            break;
                    }
                }).SetTarget(target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            DOTween.Make(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration) =>
            DOTween.Make(() => target.orthographicSize, v => target.orthographicSize = v, endValue, duration).SetTarget(target);

        public static Tweener DOOffset(this Material target, Vector2 endValue, float duration) =>
            DOTween.Make(() => target.mainTextureOffset, v => target.mainTextureOffset = v, endValue, duration).SetTarget(target);

        /// <summary>
        /// Kicks the local position towards punch and lets it swing back and forth (vibrato half-swings, the
        /// swings past the start scaled by elasticity), dying out to the start position.
        /// </summary>
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            return new FunctionTweener(duration, () => start = target.localPosition,
                f => target.localPosition = Snap(start + Punch(punch, f, vibrato, elasticity), snapping))
                .SetTarget(target);
        }

        internal static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = Vector3.zero;
            return new FunctionTweener(duration, () => start = target.localScale,
                f => target.localScale = start + Punch(punch, f, vibrato, elasticity))
                .SetTarget(target);
        }

        static Vector3 Punch(Vector3 punch, float f, int vibrato, float elasticity)
        {
            if (f >= 1f)
                return Vector3.zero;
            float swing = (float)Math.Sin(f * Math.PI * Math.Max(1, vibrato));
            if (swing < 0f)
                swing *= Mathf.Clamp01(elasticity);
            return punch * (swing * (1f - f));
        }

        /// <summary>
        /// Shakes the local scale by up to strength on each axis, changing direction vibrato times a second;
        /// with fadeOut the shake dies down. It ends on the start scale.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true) =>
            Shake(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut,
                () => target.localScale, v => target.localScale = v);

        internal static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true) =>
            Shake(target, duration, strength, vibrato, randomness, fadeOut,
                () => target.localPosition, v => target.localPosition = Snap(v, snapping));

        internal static Tweener Shake(Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut,
            Func<Vector3> get, Action<Vector3> set)
        {
            int steps = Math.Max(2, (int)Math.Round(Math.Max(1, vibrato) * duration));
            var offsets = new Vector3[steps + 1];
            var random = new System.Random();
            Vector3 direction = new Vector3(1f, 1f, 1f);
            for (int i = 0; i < steps; i++)
            {
                float fade = fadeOut ? 1f - (float)i / steps : 1f;
                direction = new Vector3(Turn(direction.x, random, randomness), Turn(direction.y, random, randomness), Turn(direction.z, random, randomness));
                offsets[i] = Vector3.Scale(direction, strength) * fade;
            }
            offsets[steps] = Vector3.zero;
            Vector3 start = Vector3.zero;
            return new FunctionTweener(duration, () => start = get(), f =>
            {
                float at = f * steps;
                int i = Math.Min((int)at, steps - 1);
                set(start + Vector3.Lerp(offsets[i], offsets[i + 1], at - i));
            }).SetEase(Ease.Linear).SetTarget(target);
        }

        static float Turn(float previous, System.Random random, float randomness)
        {
            // Each step swings to the other side; randomness (0..180) takes up to that share off the swing.
            float spread = Mathf.Clamp01(randomness / 180f);
            return -Math.Sign(previous == 0f ? 1f : previous) * (1f - spread * (float)random.NextDouble());
        }

        /// <summary>
        /// Jumps to endValue (world position) in numJumps arcs that rise jumpPower above the straight line.
        /// </summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            numJumps = Math.Max(1, numJumps);
            Vector3 start = Vector3.zero;
            var jump = new FunctionTweener(duration, () => start = target.position, f =>
            {
                float g = f * numJumps;
                g -= (float)Math.Floor(g);
                if (f >= 1f)
                    g = 0f;
                target.position = Snap(Vector3.Lerp(start, endValue, f) + Vector3.up * (jumpPower * 4f * g * (1f - g)), snapping);
            }).SetEase(Ease.Linear).SetTarget(target);
            return DOTween.Sequence().Append(jump).SetTarget(target);
        }

        /// <summary>
        /// Spins the local position round the axis (forward when none), frequency turns in all, with a
        /// radius that grows by speed units a second; depth moves along the axis.
        /// </summary>
        public static Tweener DOSpiral(this Transform target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.Expand,
            float speed = 1f, float frequency = 10f, float depth = 0f, bool snapping = false)
        {
            Vector3 normal = (axis ?? Vector3.forward).normalized;
            Vector3 u = Vector3.Cross(normal, Math.Abs(normal.y) < 0.9f ? Vector3.up : Vector3.right).normalized;
            Vector3 v = Vector3.Cross(normal, u);
            Vector3 start = Vector3.zero;
            return new FunctionTweener(duration, () => start = target.localPosition, f =>
            {
                float grow = mode == SpiralMode.ExpandThenContract ? (f < 0.5f ? f : 1f - f) : f;
                float radius = speed * duration * grow;
                double angle = 2 * Math.PI * frequency * f;
                var offset = (u * (float)Math.Cos(angle) + v * (float)Math.Sin(angle)) * radius + normal * (depth * f);
                target.localPosition = Snap(start + offset, snapping);
            }).SetEase(Ease.Linear).SetTarget(target);
        }

        static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;

        internal static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (dot < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
                dot = -dot;
            }
            float wa, wb;
            if (dot > 0.9995f)
            {
                wa = 1f - t;
                wb = t;
            }
            else
            {
                double theta = Math.Acos(dot);
                double sin = Math.Sin(theta);
                wa = (float)(Math.Sin((1 - t) * theta) / sin);
                wb = (float)(Math.Sin(t * theta) / sin);
            }
            var q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }
    }
}
