/*
 * Single reusable tip toast under UIRoot.NormalRoot. Show reuses an existing child named "TipsBox"
 * or loads the prefab, then Reset sets the text, rewinds both tweens, plays the show tween and
 * schedules the hide after m_autoCloseTime. When the hide tween completes, Dispose is queued, so a
 * new Show arriving before then cancels it and starts the cycle again.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI {

  /// <summary>
  /// 这个控件需要直接放在 UIRoot.NormalRoot 里面
  /// </summary>
  class TipsBox : Window {
    [SerializeField]
    float m_autoCloseTime = 2.0f;

    DOTweenAnimation m_showAnimation;
    DOTweenAnimation m_hideAnimation;

    /// <summary>
    /// First throws if no DOTweenAnimation has the id "Show" or "Hide".
    /// </summary>
    void Awake() {
      m_showAnimation = transform.GetComponents<DOTweenAnimation>()
          .First(c => c.id == "Show");
      m_hideAnimation = transform.GetComponents<DOTweenAnimation>()
          .First(c => c.id == "Hide");
    }

    public static TipsBox Show(string tips) {
      var tipsBoxTransform = UIRoot.GetInstance().NormalRoot.Find("TipsBox");
      var tipsBox = tipsBoxTransform ? tipsBoxTransform.GetComponent<TipsBox>() : Load<TipsBox>("Prefabs/UI/TipsBox.prefab");
      tipsBox.Reset(tips);
      return tipsBox;
    }

    void Reset(string tips) {
      // Cancels a Dispose queued by a finishing hide, so the box being reused is not destroyed.
      CancelInvoke("Dispose");

      transform.Find("Tips").GetComponent<Text>().text = tips;
      StopAllAnimation();
      ShowAnimation();
      Invoke("HideAnimation", m_autoCloseTime);
    }

    void StopAllAnimation() {
      CancelInvoke("HideAnimation");
      m_showAnimation.DORewind();
      m_hideAnimation.DORewind();
    }

    void ShowAnimation() {
      // Y starts at 0 so the show tween grows the box vertically.
      transform.localScale = new Vector3(1, 0, 1);
      m_showAnimation.CmRestart();
    }

    void HideAnimation() {
      m_hideAnimation.CmRestart();
    }

    public void Event_OnHideAnimationComplete() {
      // A zero-delay Invoke defers Dispose, so Reset can still cancel it with CancelInvoke.
      Invoke("Dispose", 0f);
    }
  }
}
