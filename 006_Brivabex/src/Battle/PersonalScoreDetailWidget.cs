/*
 * Builds one score row per player by cloning the child named "Item", and keeps its own copy of the
 * player list. SetPlayerScore re-sorts that list by personal score, higher first, with ties going
 * to the larger user id, then redraws only if the widget is active. ShowScoreList activates the
 * widget and hands the player at each sorted index to the row at that index. Initialize must run
 * before the other calls, because the rows are created there.
 */
using Brivabex.Protocol.Battle;
using System.Collections.Generic;
using UnityEngine;

namespace Brivabex.Battle
{
    internal class PersonalScoreDetailWidget : CmBehaviour
    {
        private List<Player> m_playerScoreData = new List<Player>();
        private List<PersonalScoreItem> m_scoreItems = new List<PersonalScoreItem>();

        public void Initialize(IList<Protocol.Battle.Player> playerData)
        {
            var templateItem = transform.Find("Item").GetComponent<PersonalScoreItem>();

            for (var i = 0; i < playerData.Count; ++i)
            {
                var personalScoreItem = Instantiate(templateItem, transform);
                personalScoreItem.gameObject.SetActive(true);
                m_scoreItems.Add(personalScoreItem);
            }

            m_playerScoreData.AddRange(playerData);
        }

        public void SetPlayerScore()
        {
            // Sorting happens even while hidden, so the next ShowScoreList shows the current
            // order.
            m_playerScoreData.Sort(SortPlayerDataWithPersonalScore);

            if (gameObject.activeSelf)
            {
                ShowScoreList();
            }
        }

        private int SortPlayerDataWithPersonalScore(Player a, Player b)
        {
            // 按分数排名 如果分数相等按照uid排名
            var result = b.ScoreManager.PlayerScore.CompareTo(a.ScoreManager.PlayerScore);
            // Example: two players both on 30 points with ids 5 and 9; the score comparison gives
            // 0, so id 9 is placed first.
            return result != 0 ? result : b.UserId.CompareTo(a.UserId);
        }

        public void ShowScoreList()
        {
            transform.gameObject.SetActive(true);

            // Row i always shows the player at sorted position i; the row count matches the player
            // count given to Initialize.
            for (var i = 0; i < m_playerScoreData.Count; ++i)
            {
                m_scoreItems[i].Reset(m_playerScoreData[i]);
            }
        }

        public void CloseScoreList()
        {
            transform.gameObject.SetActive(false);
        }
    }
}
