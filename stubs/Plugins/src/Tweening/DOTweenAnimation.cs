// DG.Tweening: a small working stand-in for the tween engine, written from the client's calls: the tween
// component that a prefab configures (what to animate, end value, duration, ease, loops, id) and that the
// client plays, restarts and rewinds by id. It makes its tween on Awake (or when first asked), through the
// same shortcuts as code does, and raises onComplete when the tween ends.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType
    {
        None,
        Move,
        LocalMove,
        Rotate,
        LocalRotate,
        Scale,
        Color,
        Fade,
        PunchPosition,
        PunchScale,
        ShakePosition,
        ShakeScale,
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>Name used by DOPlayById / DORestartById among the animations of one object.</summary>
        public string id = string.Empty;
        public DOTweenAnimationType animationType;
        /// <summary>What the tween moves; when empty, the fitting component of this object.</summary>
        public Component target;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        /// <summary>-1 loops for ever.</summary>
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool autoPlay = true;
        public bool autoKill = true;
        public bool isFrom;
        public bool isRelative;
        /// <summary>End value of Fade (alpha).</summary>
        public float endValueFloat;
        /// <summary>End value of Move/LocalMove/Rotate/LocalRotate/Scale; the punch or the shake strength.</summary>
        public Vector3 endValueV3;
        public Color endValueColor = Color.white;
        /// <summary>Vibrato of punches and shakes.</summary>
        public int optionalInt0 = 10;
        /// <summary>Elasticity of punches, randomness of shakes.</summary>
        public float optionalFloat0 = 1f;
        /// <summary>Fade out of shakes.</summary>
        public bool optionalBool0 = true;
        public UnityEvent onComplete = new UnityEvent();

        /// <summary>True once Awake found something to animate.</summary>
        [NonSerialized] public bool isValid;
        [NonSerialized] public Tween tween;

        void Awake()
        {
            isValid = ResolveTarget() != null;
            if (tween == null)
                CreateTween();
        }

        void OnDestroy()
        {
            DOKill();
        }

        /// <summary>Makes the tween again from the current settings, replacing the one there was.</summary>
        public void CreateTween()
        {
            if (tween != null && tween.IsActive())
                tween.Kill();
            tween = null;

            var component = ResolveTarget();
            isValid = component != null;
            if (!isValid)
                return;

            var made = Make(component);
            if (isRelative)
                made.SetRelative();
            if (isFrom)
                made.From();
            made.SetDelay(delay)
                .SetLoops(loops, loopType)
                .SetAutoKill(autoKill)
                .SetId(id)
                .SetTarget(gameObject)
                .OnComplete(() => onComplete.Invoke());
            if (animationType != DOTweenAnimationType.PunchPosition && animationType != DOTweenAnimationType.PunchScale
                && animationType != DOTweenAnimationType.ShakePosition && animationType != DOTweenAnimationType.ShakeScale)
                made.SetEase(easeType);
            if (!autoPlay)
                made.Pause();
            tween = made;
        }

        Tweener Make(Component component)
        {
            var transform = component as Transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    if (component is RectTransform rect)
                        return DOTween.Make(() => rect.anchoredPosition, v => rect.anchoredPosition = v, (Vector2)endValueV3, duration).SetTarget(rect);
                    return transform.DOMove(endValueV3, duration);
                case DOTweenAnimationType.LocalMove:
                    return transform.DOLocalMove(endValueV3, duration);
                case DOTweenAnimationType.Rotate:
                    return transform.DORotate(endValueV3, duration, RotateMode.FastBeyond360);
                case DOTweenAnimationType.LocalRotate:
                    return transform.DOLocalRotate(endValueV3, duration, RotateMode.FastBeyond360);
                case DOTweenAnimationType.Scale:
                    return transform.DOScale(endValueV3, duration);
                case DOTweenAnimationType.PunchPosition:
                    return transform.DOPunchPosition(endValueV3, duration, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.PunchScale:
                    return transform.DOPunchScale(endValueV3, duration, optionalInt0, optionalFloat0);
                case DOTweenAnimationType.ShakePosition:
                    return transform.DOShakePosition(duration, endValueV3, optionalInt0, optionalFloat0, false, optionalBool0);
                case DOTweenAnimationType.ShakeScale:
                    return ShortcutExtensions.Shake(transform, duration, endValueV3, optionalInt0, optionalFloat0, optionalBool0,
                        () => transform.localScale, v => transform.localScale = v);
                case DOTweenAnimationType.Color:
                    return ColorTween(component, endValueColor, false);
                case DOTweenAnimationType.Fade:
                    return ColorTween(component, new Color(0f, 0f, 0f, endValueFloat), true);
                default:
                    throw new InvalidOperationException("DOTweenAnimation has no animation type on " + name);
            }
        }

        Tweener ColorTween(Component component, Color end, bool alphaOnly)
        {
            Func<Color> get;
            Action<Color> set;
            switch (component)
            {
                case Graphic graphic:
                    get = () => graphic.color;
                    set = c => graphic.color = c;
                    break;
                case SpriteRenderer sprite:
                    get = () => sprite.color;
                    set = c => sprite.color = c;
                    break;
                default:
                    var renderer = (Renderer)component;
                    get = () => renderer.material.color;
                    set = c => renderer.material.color = c;
                    break;
            }
            if (alphaOnly)
                return DOTween.ToAlpha(() => get(), c => set(c), end.a, duration).SetTarget(component);
            return DOTween.Make(() => get(), c => set(c), end, duration).SetTarget(component);
        }

        Component ResolveTarget()
        {
            // A bare Component is the blank the prefab loader leaves in an unset field, not a target.
            if (target != null && target.GetType() != typeof(Component))
                return target;
            switch (animationType)
            {
                case DOTweenAnimationType.None:
                    return null;
                case DOTweenAnimationType.Color:
                case DOTweenAnimationType.Fade:
                    Component found = GetComponent<Graphic>();
                    if (found == null)
                        found = GetComponent<SpriteRenderer>();
                    if (found == null)
                        found = GetComponent<Renderer>();
                    return found;
                default:
                    return transform;
            }
        }

        Tween Ensure()
        {
            if (tween == null || !tween.IsActive())
                CreateTween();
            return tween;
        }

        public void DOPlay() => Ensure()?.Play();

        /// <param name="fromHere">Start from where the target is now instead of where the tween first started.</param>
        public void DORestart(bool fromHere = false)
        {
            var t = Ensure();
            if (t == null)
                return;
            if (fromHere && t is Tweener tweener)
                tweener.ReleaseStartValue();
            t.Restart();
        }

        public void DORewind() => tween?.Rewind();

        /// <summary>Jumps to the end; onComplete is raised only with callbacks.</summary>
        public void DOComplete(bool withCallbacks = false) => tween?.Complete(withCallbacks);

        public void DOKill()
        {
            if (tween != null && tween.IsActive())
                tween.Kill();
            tween = null;
        }

        /// <summary>Plays every animation of this object that has the given id.</summary>
        public void DOPlayById(string id)
        {
            foreach (var animation in GetComponents<DOTweenAnimation>())
            {
                if (animation.id == id)
                    animation.DOPlay();
            }
        }

        /// <summary>Restarts every animation of this object that has the given id.</summary>
        public void DORestartById(string id)
        {
            foreach (var animation in GetComponents<DOTweenAnimation>())
            {
                if (animation.id == id)
                    animation.DORestart();
            }
        }
    }
}
