/*
 * Popup that runs a caller's action when its background is tapped and then disposes, optionally
 * moving the ContinueText child to a given vertical position.
 */
using System;
using UnityEngine;

namespace Brivabex.UI {
  class TapToContinueWindow : PopupWindow {
    Action m_clickAction;

    public static TapToContinueWindow Create(Action clickAction, float? textPositionY = null) {
      var window = Load<TapToContinueWindow>("Prefabs/UI/TapToContinueWindow.prefab");
      window.Initialize(clickAction, textPositionY);
      return window;
    }

    void Initialize(Action clickAction, float? textPositionY) {
      m_clickAction = clickAction;
      if (textPositionY != null) {
        var rect = transform.Find("ContinueText").GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, textPositionY.Value);
      }
    }

    /// <summary>
    /// The action runs before base disposal, and only on background taps; the close button path
    /// just disposes.
    /// </summary>
    protected override void OnClickModelBackground() {
      m_clickAction();
      base.OnClickModelBackground();
    }
  }
}
