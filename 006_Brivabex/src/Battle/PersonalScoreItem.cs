/*
 * Fills one score row for a player: name, rank, personal score, a cat or mouse icon tinted by
 * team, and a line of team contributions. Awake looks up the child widgets by name. Reset then
 * redraws only when the user id, rank, score or connection state differs from the last call.
 */
using Brivabex.Protocol.Battle;
using Brivabex.UI;
using Brivabex.Utils;
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Battle
{
    internal class PersonalScoreItem : CmBehaviour
    {
        [Serializable]
        private class TeamColor
        {
            public BattleTeamId Id;
            public Color Color = Color.white;
        }

        [SerializeField]
        private Sprite m_catIcon;

        [SerializeField]
        private Sprite m_mouseIcon;

        /// <summary>
        /// Maps each team id to the icon tint; every team that appears must have an entry here.
        /// </summary>
        [SerializeField]
        private TeamColor[] m_teamColors;

        private Image m_selfHightLight;

        private Image m_icon;

        private Text m_rank;

        private Text m_name;

        private Text m_personalScore;

        private Text m_teamScore;

        private ulong m_lastUserId;

        private uint m_lastRank;

        private uint m_lastScore; // 可以与personal score进行对比

        /// <summary>
        /// Nullable so that it never equals a real connection state before the first Reset, which
        /// forces the first call to draw.
        /// </summary>
        private bool? m_isOnline;

        [SerializeField]
        private float m_nameMaxLength = 7;

        private void Awake()
        {
            m_selfHightLight = transform.GetComponent<Image>();
            m_icon = transform.Find("Icon").GetComponent<Image>();
            m_rank = transform.Find("Rank").GetComponent<Text>();
            m_name = transform.Find("Player").GetComponent<Text>();
            m_personalScore = transform.Find("PersonalScore").GetComponent<Text>();
            m_teamScore = transform.Find("TeamScore").GetComponent<Text>();
        }

        public void Reset(Player player)
        {
            // Only these four values are compared, so a change to the name, character or team
            // alone does not trigger a redraw.
            if (m_lastUserId == player.UserId && m_lastRank == player.ScoreManager.Ranking && m_lastScore == player.ScoreManager.PlayerScore && m_isOnline == player.ConnectionManager.IsConnected)
            {
                return;
            }

            m_lastUserId = player.UserId;
            m_lastRank = player.ScoreManager.Ranking;
            m_lastScore = player.ScoreManager.PlayerScore;
            m_isOnline = player.ConnectionManager.IsConnected;

            // The length limit comes from m_nameMaxLength, which is 7 unless it is changed in the
            // inspector.
            m_name.text = StringHelpers.TrimString(player.UserDisplayName, m_nameMaxLength, string.Empty);
            m_selfHightLight.enabled = player.IsLocalPlayer;
            // A character with a non-null Cat gets the cat icon; any other character gets the
            // mouse icon.
            m_icon.sprite = player.CharacterManager.CurrentCharacter.Cat == null ? m_mouseIcon : m_catIcon;
            // First throws InvalidOperationException when no m_teamColors entry matches the
            // player's team id.
            m_icon.color = m_teamColors.First(c => c.Id == player.Team.TeamId).Color;
            // The rank reads "?" until the player has scored; for example, score 0 with rank 2
            // shows "?".
            m_rank.text = m_lastScore > 0 ? player.ScoreManager.Ranking.ToString() : "?";
            m_personalScore.text = m_lastScore.ToString();

            // Cats list only catches through KillTeamScore. Mice list delivered cheese and hammer
            // kills, joined by a space when both are above zero. Zero counts add nothing, so the
            // text can be empty.
            var sb = new StringBuilder();

            if (player.CharacterManager.CurrentCharacter.Cat != null)
            {
                if (player.ScoreManager.KillTeamScore > 0)
                {
                    sb.AppendFormat(App.AppRuntime.StringTable["InBattleWindow.CatchMouse"], player.ScoreManager.KillTeamScore);
                }
            }
            else if (player.ScoreManager.CheeseTransportTeamScore > 0 || player.ScoreManager.KillCount > 0)
            {
                if (player.ScoreManager.CheeseTransportTeamScore > 0)
                {
                    sb.AppendFormat(App.AppRuntime.StringTable["InBattleWindow.SendCheese"], player.ScoreManager.CheeseTransportTeamScore);
                }

                if (player.ScoreManager.KillCount > 0)
                {
                    if (!string.IsNullOrEmpty(sb.ToString()))
                    {
                        sb.Append(" ");
                    }

                    sb.AppendFormat(App.AppRuntime.StringTable["InBattleWindow.HammerCat"], player.ScoreManager.KillCount);
                }
            }

            m_teamScore.text = sb.ToString();
        }
    }
}
