using DG.Tweening;
using UnityEngine;

namespace Brivabex.UI {
  /// <summary>
  /// 屏幕遮罩。用于转场动画一类的常用遮罩效果。
  /// 这个控件需要直接放在 UIRoot.NormalRoot 里面
  /// </summary>
  class ScreenMask : Window {

    RectTransform m_rect = null;
    DOTweenAnimation m_animation = null;

    /// <summary>
    /// 显示屏幕遮罩
    /// </summary>
    /// <returns>实例对象</returns>
    public static ScreenMask Show() {
      // Each call loads a new instance. The fixed name is what Hide looks for under NormalRoot.
      var mask = Load<ScreenMask>("Prefabs/UI/ScreenMask.prefab");
      mask.name = "ScreenMask";
      return mask;
    }

    /// <summary>
    /// 隐藏屏幕遮罩
    /// </summary>
    public static void Hide() {
      // Does nothing if no mask is found. Otherwise the fade-out plays on every mask found, and
      // its completion callback disposes that mask.
      var root = UIRoot.GetInstance().NormalRoot;
      for (int i = 0; i < root.childCount; i++) {
        var maskTransform = root.GetChild(i);
        if (maskTransform.name == "ScreenMask") {
          var mask = maskTransform.GetComponent<ScreenMask>();
          mask.m_animation.DOPlayById("fadeout");
        }
      }
    }

    #region Unity

    void Awake() {
      m_rect = GetComponent<RectTransform>();
      m_animation = GetComponent<DOTweenAnimation>();
    }

    // 让该控件总是在最上面
    void LateUpdate() {
      // Runs every frame so windows added later never cover the mask.
      m_rect.SetAsLastSibling();
    }

    #endregion Unity

    #region UGUI Event Callbacks

    public void Event_OnFadeOutComplete() {
      Dispose();
    }

    #endregion UGUI Event Callbacks
  }
}
