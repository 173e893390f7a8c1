/*
 * Builds the shared decoration around a popup window: a model background picked by type, an
 * optional footprint widget, an optional close button moved onto the window's frame, and an
 * optional scale-up tween. Initialize inserts this object between the window and the window's
 * former parent, and gives it the window's name. Close and background clicks play the close sound
 * through UIRoot, then raise the matching event, which PopupWindow subscribes to.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brivabex.UI {

  /// <summary>
  /// 用于在窗口上显示常用的 Widgets，比如说背景、关闭按钮等
  /// </summary>
  class PopupWidgets : CmBehaviour {

    [SerializeField]
    Color m_modelBackgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    [SerializeField]
    Vector2 m_originalSize = new Vector2(0.7f, 0.7f);
    [SerializeField]
    float m_popupDuration = 0.3f;
    [SerializeField]
    Ease m_popupEase = Ease.OutElastic;

    /// <summary>
    /// 通知点击了关闭按钮
    /// </summary>
    public event Action OnClickClose;
    /// <summary>
    /// 通知点击了背景
    /// </summary>
    public event Action OnClickModelBackground;

    /// <summary>
    /// Call once with the window still under its original parent; an unknown background type throws
    /// before the hierarchy is touched.
    /// </summary>
    public void Initialize(bool clickable, bool withFootprints, BackgroundType backgroundType, Sprite opacueSprite, Vector2? closeButtonOffset, bool animation, PopupWindow window) {

      var background = transform.Find("ModelBackground");

      // 初始化背景
      Transform target = null;
      // Transparent and Opacue both use the "Image" child, one by tinting it and the other by
      // swapping its sprite; FullTransparent shows the "Text" child unchanged.
      switch (backgroundType) {
      case BackgroundType.Transparent:
        target = background.Find("Image");
        target.GetComponent<Image>().color = m_modelBackgroundColor;
        break;
      case BackgroundType.FullTransparent:
        target = background.Find("Text");
        break;
      case BackgroundType.Opacue:
        target = background.Find("Image");
        target.GetComponent<Image>().sprite = opacueSprite;
        break;
      default:
        throw new ArgumentException("Unknown BackgroundType", "backgroundType");
      }
      target.gameObject.SetActive(true);
      // When not clickable, the Button is left as the prefab has it.
      if (clickable) {
        target.GetComponent<Button>().enabled = true;
      }

      if (withFootprints) {
        background.Find("FootprintWidget").gameObject.SetActive(true);
      }

      var closeButton = transform.Find("CloseButton");
      // A null offset means no close button, so it is destroyed; otherwise it moves under the
      // frame, becomes the last sibling so it draws on top, and is placed at the offset.
      if (closeButtonOffset != null) {
        closeButton.SetParent(window.Frame, false);
        closeButton.SetAsLastSibling();
        var rect = (RectTransform)closeButton;
        rect.anchoredPosition = closeButtonOffset.Value;
      }
      else {
        Destroy(closeButton.gameObject);
      }

      // The name is copied before the window is renamed, and this object takes the window's old
      // parent before the window moves under it.
      transform.name = window.name;
      window.name = "Window";
      transform.SetParent(window.transform.parent, false);
      window.transform.SetParent(transform, false);

      if (animation) {
        PopupAnimation(window.transform);
      }
    }

    public void Event_OnClickClose() {
      UIRoot.GetInstance().PlaySfx_WindowClose();
      if (OnClickClose != null) {
        OnClickClose();
      }
    }

    public void Event_OnClickModelBackground() {
      UIRoot.GetInstance().PlaySfx_WindowClose();
      if (OnClickModelBackground != null) {
        OnClickModelBackground();
      }
    }

    void PopupAnimation(Transform target) {
      target.localScale = m_originalSize;
      // Example with defaults: scale goes from (0.7, 0.7, 0) to (1, 1, 1) over 0.3 s with
      // OutElastic, and SetUpdate(true) lets it run even when Time.timeScale is 0.
      var tweener = target.DOScale(Vector3.one, m_popupDuration).SetEase(m_popupEase).SetUpdate(true);
      tweener.Play();
    }
  }
}
