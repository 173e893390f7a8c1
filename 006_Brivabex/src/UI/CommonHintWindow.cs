/*
 * Shows a battle result or level-up hint animation with matching music, then waits for the
 * animation to stop before offering a tap-to-continue window that disposes this one.
 */
using Brivabex.Audio;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    internal partial class CommonHintWindow : PopupWindow
    {
        [SerializeField]
        private float m_checkAnimationStatusCd = 0.1f;

        private SfxPlayer m_audio;

        private Animation m_hintAnimation;

        private GameObject m_upgradeText;

        public static CommonHintWindow Create()
        {
            return Load<CommonHintWindow>("Prefabs/UI/CommonHintWindow.prefab");
        }

        private void Awake()
        {
            m_audio = GetComponent<SfxPlayer>();
        }

        public void BattleOver(bool win, bool lose)
        {
            // Win takes precedence over lose, and with neither flag set the draw animation plays.
            if (win)
            {
                m_audio.Play("Music", "VictoryEnding");
                m_hintAnimation = transform.Find("Win").GetComponent<Animation>();
            }
            else if (lose)
            {
                m_audio.Play("Music", "FailEnding");
                m_hintAnimation = transform.Find("Lose").GetComponent<Animation>();
            }
            else
            {
                m_audio.Play("Music", "NormalEnding");
                m_hintAnimation = transform.Find("Draw").GetComponent<Animation>();
            }
            m_hintAnimation.gameObject.SetActive(true);
            // The check runs at once and then every m_checkAnimationStatusCd seconds; it is called
            // by method name, so renaming CheckAnimationStatus would silently stop it.
            InvokeRepeating("CheckAnimationStatus", 0, m_checkAnimationStatusCd);
        }

        public void UpGrade(uint level)
        {
            m_audio.Play("Music", "LevelUpGrade");
            m_hintAnimation = transform.Find("UpGrade").GetComponent<Animation>();
            m_hintAnimation.transform.Find("UI/ui/Level").GetComponent<Text>().text = level.ToString();
            m_upgradeText = m_hintAnimation.transform.Find("Tips").gameObject;

            m_hintAnimation.gameObject.SetActive(true);

            InvokeRepeating("CheckAnimationStatus", 0, m_checkAnimationStatusCd);
        }

        private void CheckAnimationStatus()
        {
            // The Unity null check also treats a destroyed animation as missing. Polling stops on
            // the first check that finds the animation not playing, so the follow-up window opens
            // only once.
            if (m_hintAnimation && !m_hintAnimation.isPlaying)
            {
                CancelInvoke("CheckAnimationStatus");

                TapToContinueWindow.Create(() => Dispose());

                // m_upgradeText is only set by UpGrade, so the tips appear only after the level-up
                // animation.
                if (m_upgradeText)
                {
                    m_upgradeText.SetActive(true);
                }
            }
        }
    }
}
