// Plain stand-in for the Unity engine API, written from the client's calls.
// Layout components hold their settings; with nothing drawn, no layout pass moves children.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public class RectOffset
    {
        [SerializeField] int m_Left, m_Right, m_Top, m_Bottom;

        public int left { get => m_Left; set => m_Left = value; }
        public int right { get => m_Right; set => m_Right = value; }
        public int top { get => m_Top; set => m_Top = value; }
        public int bottom { get => m_Bottom; set => m_Bottom = value; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment;

        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
        public TextAnchor childAlignment { get => m_ChildAlignment; set => m_ChildAlignment = value; }

        /// <summary>No layout pass runs here: the call has nothing to do.</summary>
        public virtual void CalculateLayoutInputHorizontal() { }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        public float spacing { get => m_Spacing; set => m_Spacing = value; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        /// <summary>
        /// Unity's own enum also has FixedRowCount; this stub has only these two values, so a
        /// row-count constraint cannot be set here.
        /// </summary>
        public enum Constraint { Flexible = 0, FixedColumnCount = 1 }

        [SerializeField] Vector2 m_Spacing;
        [SerializeField] Constraint m_Constraint;
        [SerializeField] int m_ConstraintCount = 2;

        public Constraint constraint { get => m_Constraint; set => m_Constraint = value; }
        public int constraintCount { get => m_ConstraintCount; set => m_ConstraintCount = Math.Max(1, value); }

        public Vector2 spacing { get => m_Spacing; set => m_Spacing = value; }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        /// <summary>
        /// Unity's enum also has MinSize between these two; this stub has only these two modes.
        /// </summary>
        public enum FitMode { Unconstrained = 0, PreferredSize = 2 }

        [SerializeField] FitMode m_HorizontalFit;

        public FitMode horizontalFit { get => m_HorizontalFit; set => m_HorizontalFit = value; }

        /// <summary>Sets the width to the preferred width of the Text on this object, when fitting horizontally.</summary>
        public void SetLayoutHorizontal()
        {
            if (m_HorizontalFit == FitMode.Unconstrained) return;
            var rt = transform as RectTransform;
            // Here only a Text on this same object sets the width; Unity's fitter asks
            // LayoutUtility for the preferred width of all layout elements on the object.
            var text = GetComponent<Text>();
            if (rt == null || text == null) return;
            var size = rt.sizeDelta;
            size.x = text.preferredWidth;
            rt.sizeDelta = size;
        }
    }

    public class LayoutElement : UIBehaviour
    {
        [SerializeField] bool m_IgnoreLayout;
        [SerializeField] float m_PreferredWidth = -1f;
        [SerializeField] float m_PreferredHeight = -1f;

        public bool ignoreLayout { get => m_IgnoreLayout; set => m_IgnoreLayout = value; }
        public float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
        public float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
    }

    public static class LayoutRebuilder
    {
        /// <summary>No layout pass runs here: the call has nothing to do.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public class Shadow : UIBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);

        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
        public Vector2 effectDistance { get => m_EffectDistance; set => m_EffectDistance = value; }
    }

    public class Outline : Shadow { }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>Nothing is drawn, so no graphic lies under the pointer.</summary>
        public override void Raycast(PointerEventData eventData, System.Collections.Generic.List<RaycastResult> resultAppendList) { }
    }
}
