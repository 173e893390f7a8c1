/*
 * Drives a battle HUD that shows two team score bars, two target counters and a countdown clock.
 * Initialize looks up the child UI elements by path and must run before the other methods, which
 * write through those references. SetTeams stores each side's maximum score and applies colors and
 * sprites. UpdateTeamScore, UpdateTarget and SetRemainTime then touch the UI only when a value
 * differs from the last one cached in fields. PlayScoreAnimation reads the cached scores to choose
 * between a one-shot and a looping hint animation, and the Event_ methods forward UI input to
 * delegates that other code can assign.
 */
using Brivabex.Protocol.Battle;
using DG.Tweening;
using System.Linq;
using System;
using UnityEngine.UI;
using UnityEngine;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    class GameStatusWidget : CmBehaviour
    {
        /// <summary>
        /// Fill amount the left bar reaches when its team is exactly three points short of its
        /// maximum; lower scores scale linearly up to it.
        /// </summary>
        [SerializeField]
        float m_normalCatProgress;

        /// <summary>
        /// Fill amounts for the left bar, indexed by points still missing, so it needs entries at
        /// indexes 0 to 2.
        /// </summary>
        [SerializeField]
        float[] m_lastCatProgress;

        /// <summary>
        /// Right-bar counterpart of the cat fill value.
        /// </summary>
        [SerializeField]
        float m_normalMouseProgress;

        /// <summary>
        /// Right-bar counterpart of the cat fill table, indexed the same way.
        /// </summary>
        [SerializeField]
        float[] m_lastMouseProgress;

        /// <summary>
        /// Per-team colors for the icon, score effect and progress bar, matched to a team by Id;
        /// each color defaults to white.
        /// </summary>
        [Serializable]
        class TeamColor
        {
            public Brivabex.Protocol.Battle.BattleTeamId Id;
            public Color IconColor = Color.white;
            public Color ScoreColor = Color.white;
            public Color ProgressColor = Color.white;
        }


        [SerializeField]
        private TeamColor[] m_teamColors;


        [SerializeField]
        private Sprite m_catFirstTarget;
        [SerializeField]
        private Sprite m_catSecondTarget;


        [SerializeField]
        private Sprite m_mouseFirstTarget;
        [SerializeField]
        private Sprite m_mouseSecondTarget;

        [SerializeField]
        private Sprite m_mouseTeamIcon;

        [SerializeField]
        private Sprite m_catTeamIcon;


        Image m_leftTeamIcon;
        Image m_rightTeamIcon;
        Image m_leftTeamProgress;
        Image m_rightTeamProgress;
        Image m_leftTeamScoreEffect;
        Image m_rightTeamScoreEffect;
        Image m_firstTarget;
        Image m_secondTarget;
        Text m_remainTime;
        Text m_firstTargetCount;
        Text m_secondTargetCount;

        uint m_rightTeamMaxScore;
        uint m_leftTeamMaxScore;

        /// <summary>
        /// Null until the first update, so the first call with any value writes the UI, because a
        /// lifted comparison with null counts as unequal.
        /// </summary>
        uint? m_lastLeftTeamScore;
        uint? m_lastRightTeamScore;
        uint? m_lastFirstTarget;
        uint? m_lastSecondTarget;
        /// <summary>
        /// Starts at zero, and only its minutes and seconds are compared.
        /// </summary>
        TimeSpan m_lastRemainTime;

        DOTweenAnimation m_oneTimeScoreHintAnimation;
        DOTweenAnimation m_infiniteLoopsScoreHintAnimation;

        /// <summary>
        /// Resolves child UI elements by fixed hierarchy paths, so each path must exist. The
        /// progress object must also carry DOTween animations with ids OneTime and Infinite, since
        /// First throws when none match.
        /// </summary>
        public void Initialize()
        {
            Transform progress = this.transform.Find("Bg/Progress");

            m_leftTeamIcon = progress.Find("LeftTeamIcon").GetComponent<Image>();
            m_rightTeamIcon = progress.Find("RightTeamIcon").GetComponent<Image>();
            m_leftTeamProgress = progress.Find("LeftTeamProgress/Progress").GetComponent<Image>();
            m_rightTeamProgress = progress.Find("RightTeamProgress/Progress").GetComponent<Image>();
            m_remainTime = this.transform.Find("Bg/TimeAndSpacingLine/Time").GetComponent<Text>();

            m_leftTeamScoreEffect = progress.Find("LeftTeamScoreEffect").GetComponent<Image>();
            m_rightTeamScoreEffect = progress.Find("RightTeamScoreEffect").GetComponent<Image>();

            m_oneTimeScoreHintAnimation = progress.transform.GetComponents<DOTweenAnimation>().First(c => c.id == "OneTime");
            m_infiniteLoopsScoreHintAnimation = progress.transform.GetComponents<DOTweenAnimation>().First(c => c.id == "Infinite");
            
            Transform target = this.transform.Find("Bg/Target");

            m_firstTarget = target.Find("First").GetComponent<Image>();
            m_firstTargetCount = m_firstTarget.transform.Find("Text").GetComponent<Text>();

            m_secondTarget = target.Find("Second").GetComponent<Image>();
            m_secondTargetCount = m_secondTarget.transform.Find("Text").GetComponent<Text>();
        }

        public void SetTeams(Brivabex.Protocol.Battle.Team leftTeam, Brivabex.Protocol.Battle.Team rightTeam, bool isCat)
        {
            m_leftTeamMaxScore = leftTeam.MaxScore;
            m_rightTeamMaxScore = rightTeam.MaxScore;

            // Takes the first color entry whose Id matches the team.
            var left = m_teamColors.FirstOrDefault(c => c.Id == leftTeam.TeamId);
            m_leftTeamIcon.color = left.IconColor;
            m_leftTeamScoreEffect.color = left.ScoreColor;
            m_leftTeamProgress.color = left.ProgressColor;

            var right = m_teamColors.FirstOrDefault(c => c.Id == rightTeam.TeamId);
            m_rightTeamIcon.color = right.IconColor;
            m_rightTeamScoreEffect.color = right.ScoreColor;
            m_rightTeamProgress.color = right.ProgressColor;

            // Team icons are replaced only for a cat team on the left or a mouse team on the
            // right; any other arrangement keeps the sprites already on the images.
            if (leftTeam.TeamId == BattleTeamId.Cat)
            {
                m_leftTeamIcon.sprite = m_catTeamIcon;
            }
            if (rightTeam.TeamId == BattleTeamId.Mouse)
            {
                m_rightTeamIcon.sprite = m_mouseTeamIcon;
            }

            // Target sprites follow the isCat flag, not the team ids.
            m_firstTarget.sprite = isCat ? m_catFirstTarget : m_mouseFirstTarget;
            m_secondTarget.sprite = isCat ? m_catSecondTarget : m_mouseSecondTarget;
        }

        public void UpdateTeamScore(uint leftTeamScore, uint rightTeamScore)
        {
            if (leftTeamScore != m_lastLeftTeamScore)
            {
                m_lastLeftTeamScore = leftTeamScore;
                // Example: with max 10 and score 4, six points remain, so fill = normal * 4 / 7;
                // at score 7 the fill equals the normal value exactly.
                if (m_leftTeamMaxScore - leftTeamScore >= 3)
                {
                    m_leftTeamProgress.fillAmount = m_normalCatProgress * leftTeamScore / (m_leftTeamMaxScore - 3);
                }
                else
                {
                    // Within three points of the max, the fill comes from the table: score 8 of 10
                    // reads index 2, and score 10 reads index 0.
                    m_leftTeamProgress.fillAmount = m_lastCatProgress[m_leftTeamMaxScore - leftTeamScore];
                }
            }
            if (rightTeamScore != m_lastRightTeamScore)
            {
                m_lastRightTeamScore = rightTeamScore;
                if (m_rightTeamMaxScore - rightTeamScore >= 3)
                {
                    m_rightTeamProgress.fillAmount = m_normalMouseProgress * rightTeamScore / (m_rightTeamMaxScore - 3);
                }
                else
                {
                    m_rightTeamProgress.fillAmount = m_lastMouseProgress[m_rightTeamMaxScore - rightTeamScore];
                }
            }

            // Only the strictly leading side shows its effect; on a tie both effects are hidden.
            m_leftTeamScoreEffect.gameObject.SetActive(m_lastLeftTeamScore.HasValue && m_lastRightTeamScore.HasValue && (m_lastLeftTeamScore.Value > m_lastRightTeamScore.Value));
            m_rightTeamScoreEffect.gameObject.SetActive(m_lastRightTeamScore.HasValue && m_lastLeftTeamScore.HasValue && (m_lastRightTeamScore.Value > m_lastLeftTeamScore.Value));
        }

        /// <summary>
        /// Each counter's text is rewritten only when its value changed.
        /// </summary>
        public void UpdateTarget(uint first, uint second)
        {
            if (m_lastFirstTarget != first)
            {
                m_lastFirstTarget = first;
                m_firstTargetCount.text = first.ToString();
            }
            if (m_lastSecondTarget != second)
            {
                m_lastSecondTarget = second;
                m_secondTargetCount.text = second.ToString();
            }
        }

        public void SetRemainTime(TimeSpan remainTime)
        {
            // Hours are ignored, and a first value of 0:00 writes nothing because it equals the
            // zero default.
            if (m_lastRemainTime.Minutes != remainTime.Minutes ||
                m_lastRemainTime.Seconds != remainTime.Seconds)
            {
                // One minute and five seconds shows as 1:05.
                m_remainTime.text = string.Format("{0:0}:{1:00}", remainTime.Minutes, remainTime.Seconds);
                m_lastRemainTime = remainTime;
            }
        }

        public void PlayScoreAnimation()
        {
            // True when either side's last recorded score is one short of its max; a null score
            // never matches.
            var lastAboutWin = m_lastRightTeamScore == m_rightTeamMaxScore - 1 || m_lastLeftTeamScore == m_leftTeamMaxScore - 1;
            if (lastAboutWin)
            {
                // Near a win, the one-time hint is rewound and the looping hint is started unless
                // it is already playing.
                m_oneTimeScoreHintAnimation.CmRewind();
                if (!m_infiniteLoopsScoreHintAnimation.CmIsPlaying())
                {
                    m_infiniteLoopsScoreHintAnimation.CmPlay();
                }
            }
            else
            {
                // Otherwise the one-time hint restarts, but not while it is still playing, so
                // rapid scores do not cut it short.
                if (!m_oneTimeScoreHintAnimation.CmIsPlaying())
	            {
                    m_oneTimeScoreHintAnimation.CmRestart();
	            }
            }
        }

        public void StopProgressAnimation()
        {
            // Only the one-time hint is rewound; a running looping hint is left as it is.
            m_oneTimeScoreHintAnimation.DORewind();
        }

        public Action OnPointerDownDetail;
        public Action OnPointerUpDetail;
        public Action OnClickOptionButton;
        #region Event

        /// <summary>
        /// Each Event_ method invokes its delegate only when one is assigned, so an unset handler
        /// is ignored.
        /// </summary>
        public void Event_OnPointerDownDetial()
        {
            if (OnPointerDownDetail != null)
            {
                OnPointerDownDetail();
            }
        }
        public void Event_OnPointerUpDetial()
        {
            if (OnPointerUpDetail != null)
            {
                OnPointerUpDetail();
            }
        }

        public void Event_OnClickOptionButton()
        {
            if (OnClickOptionButton != null)
            {
                OnClickOptionButton();
            }
        }
        #endregion


        /// <summary>
        /// Finds the progress object on every read and returns its world position.
        /// </summary>
        public Vector3 ScorePosition
        {
            get
            {
                return this.transform.Find("Bg/Progress").position;
            }
        }

        /// <summary>
        /// Does the same per-read lookup for the CountDownPosition child.
        /// </summary>
        public Vector3 CountDownPosition
        {
            get
            {
                return this.transform.Find("CountDownPosition").position;
            }
        }
    }
}
