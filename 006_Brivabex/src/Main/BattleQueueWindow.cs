/*
 * Popup that shows queue status text and an abort button. The director sends either plain status
 * text or lack counts with a wait time. m_lackText keeps the lack-count prefix so that periodic
 * UpdateWaitTime calls can rebuild the line; plain text clears it, which makes wait-time updates
 * do nothing. Initialize must run before any update.
 */
using System;
using Brivabex.App;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class BattleQueueWindow : PopupWindow
    {
        public event Action OnAbort;

        Text m_status;
        GameObject m_abortButton;
        MessageBox m_messageBox;
        bool m_showLackCount;
        string m_lackText;

        public BattleQueueWindow()
        {
        }

        public static BattleQueueWindow Create()
        {
            return Load<BattleQueueWindow>("Prefabs/UI/BattleQueueWindow.prefab");
        }
        
        public  void Initialize(bool showLackCount)
        {
            m_showLackCount = showLackCount;
            m_status = transform.Find("Status").GetComponent<Text>();
            m_abortButton = transform.Find("Abort").gameObject;
        }

        protected override void OnDispose()
        {
            if (m_messageBox != null)
            {
                m_messageBox.Dispose();
            }

            base.OnDispose();
        }

        /// <summary>
        /// With lack counts hidden, generic waiting text is used. Otherwise, for example, 2 cats
        /// and 1 mouse missing gives the combined text, and 2 cats with 0 or null mice gives the
        /// cats-only text. Both zero or null gives an empty prefix, so UpdateWaitTime leaves the
        /// current text unchanged.
        /// </summary>
        public void UpdateStatus(uint? lackOfCats, uint? lackOfmice, int waitTime)
        {
            if (!m_showLackCount)
            {
                m_lackText = AppRuntime.StringTable["BattleQueueWindow.Waiting"];
            }
            else  if (lackOfCats != null && lackOfCats != 0)
            {
                if (lackOfmice != null && lackOfmice != 0)
                {
                    m_lackText = string.Format(AppRuntime.StringTable["BattleQueueWindow.LackOfCatsAndMice"], lackOfCats, lackOfmice);
                }
                else
                {
                    m_lackText = string.Format(AppRuntime.StringTable["BattleQueueWindow.LackOfCats"], lackOfCats);
                }
            }
            else if (lackOfmice != null && lackOfmice != 0)
            {
                m_lackText = string.Format(AppRuntime.StringTable["BattleQueueWindow.LackOfMice"], lackOfmice);
            }
            else
            {
                m_lackText = string.Empty;
            }

            UpdateWaitTime(waitTime);
        }

        public void UpdateWaitTime(int waitTime)
        {
            if (string.IsNullOrEmpty(m_lackText))
            {
                return;
            }

            var waitText = string.Format(AppRuntime.StringTable["BattleQueueWindow.WaitTime"], waitTime);
            // The wait-time sentence is appended to the stored prefix, replacing the whole status
            // line.
            m_status.text = m_lackText + waitText;
        }

        public void UpdateStatus(string text)
        {
            m_status.text = text;
            m_lackText = null;
        }

        /// <summary>
        /// A hidden abort button blocks the confirmation; in the Yes/No box, button index 0 is
        /// treated as yes.
        /// </summary>
        public void Event_OnClickAbort()
        {
            if (!m_abortButton.activeSelf)
            {
                return;
            }

            m_messageBox = MessageBox.ShowYesNo(AppRuntime.StringTable["BattleQueueWindow.ConfirmAbort"], (button) =>
            {
                if (button == 0)
                {
                    if (OnAbort == null) return;
                    OnAbort();
                }
            });
        }

        /// <summary>
        /// Closing or clicking the background goes through the same abort confirmation instead of
        /// closing the window.
        /// </summary>
        protected override void OnClickClose()
        {
            Event_OnClickAbort();
        }

        protected override void OnClickModelBackground()
        {
            Event_OnClickAbort();
        }

        public bool VisibleAbort
        {
            set
            {
                m_abortButton.SetActive(value);
            }
        }

    }
}
