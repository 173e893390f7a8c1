/*
 * Loading screen loaded from Resources. Each AdvanceProgress call adds an equal share of the
 * progress bar, and CheckProgress warns if the bar is not full at the end.
 */
using UnityEngine;

namespace Brivabex.UI {
  /// <summary>
  /// 游戏初始化窗口
  /// </summary>
  class SplashWindow : CmBehaviour {

    CmProgressBar m_progressBar;
    int m_totalSteps;

    public static SplashWindow Create(int totalSteps) {
      var prefab = Resources.Load<SplashWindow>("SplashWindow");
      var instance = Instantiate(prefab);

      instance.m_totalSteps = totalSteps;

      return instance;
    }

    void Start() {
      m_progressBar = transform.Find("Background/Progress").GetComponent<CmProgressBar>();
    }

    /// <summary>
    /// With 4 total steps each call adds 0.25; it works only after Start has found the bar.
    /// </summary>
    public object AdvanceProgress() {
      m_progressBar.Progress += 1f / m_totalSteps;
      return null;
    }

    public void CheckProgress() {
      if (!Mathf.Approximately(m_progressBar.Progress, 1.0f)) {
        UnityEngine.Debug.LogWarning("The progress of the SplashWindow has not been completed");
      }
    }
  }
}
