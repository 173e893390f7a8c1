/*
 * Black-curtain transition driven by two border tweens. Close plays ScaleUp on both borders, waits
 * for the completion callback, and records the time. Open then plays ScaleDown once the curtain
 * has stayed up for at least m_minBlackScreenShowTime. Both find the window by name under the
 * topmost UI root; Open returns quietly if it is missing, while Close throws.
 */
using UnityEngine;
using DG.Tweening;

namespace Brivabex.Main
{
    class BlackCurtainWindow : Brivabex.UI.Window
    {
        DOTweenAnimation m_topTweenAnimation;
        DOTweenAnimation m_bottomTweenAnimation;
        [SerializeField]
        float m_minBlackScreenShowTime = 0.3f;
        bool m_scaleUpAniamtionComplete = false;
        float m_startScaleDownTime;


        public static BlackCurtainWindow Show()
        {
            return Load<BlackCurtainWindow>("Prefabs/UI/BlackCurtainWindow.prefab");
        }

        public static void Open()
        {
            var root = UI.UIRoot.GetInstance(true);
            var go = root.TopmostRoot.Find("BlackCurtainWindow");
            if (!go) return;
            var window = go.GetComponent<BlackCurtainWindow>();
            window.StartCoroutine(window.PlayScaleDownAnimation());
        }

        public static System.Collections.IEnumerator Close()
        {
            var root = UI.UIRoot.GetInstance(true);
            var window = root.TopmostRoot.Find("BlackCurtainWindow").GetComponent<BlackCurtainWindow>();
            yield return window.StartCoroutine(window.PlayScaleUpAnimation());
        }

        void Awake()
        {
            m_topTweenAnimation = transform.Find("BorderTop").GetComponent<DOTweenAnimation>();
            m_bottomTweenAnimation = transform.Find("BorderBottom").GetComponent<DOTweenAnimation>();
        }

        System.Collections.IEnumerator PlayScaleUpAnimation()
        {
            m_topTweenAnimation.DOPlayById("ScaleUp");
            m_bottomTweenAnimation.DOPlayById("ScaleUp");
            // The loop ends only after something outside this class calls
            // OnScaleUpAnimationComplete, such as a tween callback.
            while (!m_scaleUpAniamtionComplete)
            {
                yield return null;
            }
            yield return null;
            m_startScaleDownTime = Time.realtimeSinceStartup;
        }

        public void OnScaleUpAnimationComplete()
        {
            m_scaleUpAniamtionComplete = true;
        }

        System.Collections.IEnumerator PlayScaleDownAnimation()
        {
            // For example, with 0.3 seconds configured and 0.1 seconds already elapsed, it waits
            // 0.2 seconds; with 0.5 seconds elapsed the result is negative and it waits one frame.
            // If Close never ran, the start time is 0, so elapsed is the time since startup.
            var showTime = m_minBlackScreenShowTime - (Time.realtimeSinceStartup - m_startScaleDownTime);
            if (showTime > 0)
            {
                yield return new WaitForSeconds(showTime);
            }
            else
            {
                yield return null;
            }

            m_topTweenAnimation.DOPlayById("ScaleDown");
            m_bottomTweenAnimation.DOPlayById("ScaleDown");
        }
    }
}
