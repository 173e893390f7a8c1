// Plain stand-in for the Unity engine API, written from the client's calls.
// EventSystems: pointer handler interfaces and event data. Nothing reads a real pointer: the host
// presses controls with EventSystem.Click / PointerDown / PointerUp / Drag, which send the events
// to the first component up the hierarchy that handles them, as the engine's input module does.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        internal PointerEventData() { }

        public Vector2 position { get; set; }
        public int pointerId { get; set; }
        public GameObject pointerDrag { get; set; }
        public Camera pressEventCamera { get; set; }
    }

    public struct RaycastResult { }

    /// <summary>A raycaster finds what lies under a pointer; nothing is drawn here, so it finds nothing.</summary>
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (current == null) current = this;
        }

        protected override void OnDisable()
        {
            if (current == this) current = null;
            base.OnDisable();
        }

        // ---------------------------------------------------------------- host input

        static PointerEventData NewData(Vector2 position) => new PointerEventData { position = position };

        static T Handler<T>(GameObject target) where T : class
        {
            for (var t = target != null ? target.transform : null; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) return null;
                foreach (var c in t.gameObject.GetComponents<T>())
                {
                    if (!(c is Behaviour b) || b.isActiveAndEnabled) return c;
                }
            }
            return null;
        }

        /// <summary>Host: a pointer goes down on the target at a screen position.</summary>
        public static void PointerDown(GameObject target, Vector2 position = default)
        {
            if (current != null) current.currentSelectedGameObject = target;
            Handler<IPointerDownHandler>(target)?.OnPointerDown(NewData(position));
        }

        /// <summary>Host: a pointer goes up on the target.</summary>
        public static void PointerUp(GameObject target, Vector2 position = default) =>
            Handler<IPointerUpHandler>(target)?.OnPointerUp(NewData(position));

        /// <summary>Host: a full click (down, up, click) on the target, e.g. a Button's or a Toggle's object.</summary>
        public static void Click(GameObject target, Vector2 position = default)
        {
            PointerDown(target, position);
            PointerUp(target, position);
            Handler<IPointerClickHandler>(target)?.OnPointerClick(NewData(position));
        }

        /// <summary>Host: a drag on the target from one screen position to another (begin, one move, end).</summary>
        public static void Drag(GameObject target, Vector2 from, Vector2 to)
        {
            Handler<IBeginDragHandler>(target)?.OnBeginDrag(new PointerEventData { position = from, pointerDrag = target });
            Handler<IDragHandler>(target)?.OnDrag(new PointerEventData { position = to, pointerDrag = target });
            Handler<IEndDragHandler>(target)?.OnEndDrag(new PointerEventData { position = to, pointerDrag = target });
        }
    }
}
