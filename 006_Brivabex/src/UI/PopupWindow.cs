/*
 * Base class for popup windows. In Start it instantiates the PopupWidgets prefab, passes the
 * serialized settings, and routes the widgets' close and background clicks to virtual handlers
 * that dispose the window by default. Because the widgets object then sits above the window in the
 * hierarchy, the Parent property moves the widgets object instead of the window. Disposal disposes
 * the widgets, raises OnDisposing, then runs base disposal. The setters change settings that are
 * read only in Start, so they must be used before Start runs.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Brivabex.UI {

  /// <summary>
  /// 弹出窗口的基类。
  /// 这类窗口会有动态弹出的背景和一些其他的修饰组合
  /// </summary>
  class PopupWindow : Window {

    #region Serialized Fields

    /// <summary>
    /// 弹出窗口的背景类型
    /// </summary>
    [SerializeField]
    BackgroundType m_backgroundType = BackgroundType.Transparent;
    /// <summary>
    /// 背景是否可点击
    /// </summary>
    [SerializeField]
    bool m_backgroundClickable = true;
    /// <summary>
    /// 是否带脚印效果
    /// </summary>
    [SerializeField]
    bool m_backgroundWithFootprints = false;
    /// <summary>
    /// 背景贴图
    /// </summary>
    [SerializeField]
    Sprite m_backgroundOpacueSprite = null;
    /// <summary>
    /// 是否有关闭按钮
    /// </summary>
    [SerializeField]
    bool m_withCloseButton = true;
    /// <summary>
    /// 窗体关闭按钮的偏移量
    /// </summary>
    [SerializeField]
    Vector2 m_closeButtonOffset = Vector2.zero;
    /// <summary>
    /// 是否使用内置动画
    /// </summary>
    [SerializeField]
    bool m_animation = true;
    /// <summary>
    /// <see cref="PopupWidgets" />
    /// </summary>
    [SerializeField]
    PopupWidgets m_popupWidgetsPrefab = null;
    /// <summary>
    /// 窗体框架
    /// </summary>
    [SerializeField]
    RectTransform m_frame = null;

    #endregion // Serialized Fields

    #region Fields

    /// <summary>
    /// 在窗口消失前回调
    /// </summary>
    public event Action OnDisposing;
    /// <summary>
    /// Popup widgets
    /// </summary>
    PopupWidgets m_popupWidgets = null;

    #endregion // Fields

    #region Overrides

    protected override void Start() {
      base.Start();

      m_popupWidgets = Instantiate(m_popupWidgetsPrefab);
      // With the close button turned off, a null offset is passed, which makes the widgets destroy
      // their close button.
      m_popupWidgets.Initialize(
          m_backgroundClickable,
          m_backgroundWithFootprints,
          m_backgroundType,
          m_backgroundOpacueSprite,
          m_withCloseButton ? m_closeButtonOffset : (Vector2?)null,
          m_animation,
          this);

      // Both clicks go to the virtual handlers below, so subclasses can change what happens
      // without rewiring events.
      m_popupWidgets.OnClickClose += OnClickClose;
      m_popupWidgets.OnClickModelBackground += OnClickModelBackground;
    }

    protected override void OnDispose() {
      // Unity's bool conversion skips widgets that were never created or are already destroyed.
      if (m_popupWidgets) {
        m_popupWidgets.Dispose();
      }
      if (OnDisposing != null) {
        OnDisposing();
      }
      base.OnDispose();
    }

    #endregion // Overrides

    #region Virtuals

    /// <summary>
    /// Default close behaviour disposes the window; subclasses override this to act first.
    /// </summary>
    protected virtual void OnClickClose() {
      Dispose();
    }

    protected virtual void OnClickModelBackground() {
      Dispose();
    }

    #endregion // Virtuals

    #region Properties

    /// <summary>
    /// Once Initialize has nested the window under the widgets object, reading or setting the
    /// parent must go through that object; before Start it falls back to the base behaviour.
    /// </summary>
    protected override Transform Parent {
      get { return m_popupWidgets != null ? m_popupWidgets.transform.parent : base.Parent; }
      set {
        if (m_popupWidgets != null) {
          m_popupWidgets.transform.SetParent(value, false);
        }
        else {
          base.Parent = value;
        }
      }
    }

    public BackgroundType BackgroundType { set { m_backgroundType = value; } }
    public bool BackgroundClickable { set { m_backgroundClickable = value; } }
    public bool WithCloseButton { set { m_withCloseButton = value; } }
    /// <summary>
    /// Uses the window's own RectTransform when no frame is assigned, and caches it on first read.
    /// </summary>
    public RectTransform Frame {
      get {
        if (m_frame == null) {
          m_frame = GetComponent<RectTransform>();
        }
        return m_frame;
      }
    }

    #endregion // Properties
  }
}
