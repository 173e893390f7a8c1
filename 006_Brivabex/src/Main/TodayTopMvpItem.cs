/*
 * A today-MVP podium entry built on PlayerPortraitWidget. Initialize fills the portrait, trimmed
 * name and score only when the ranking has a player, and only then makes the frame a raycast
 * target. ShowRewardButton and CloseRewardButton swap the name and score for the shared reward
 * button. A click raises OnClick with the shown player's user id.
 */
using System;
using Brivabex.App;
using Brivabex.Protocol.DataAdapters;
using Brivabex.UI;
using Brivabex.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    class TodayTopMvpItem : PlayerPortraitWidget
    {
        [SerializeField]
        float m_maxNameLength = 7;

        public event Action<ulong> OnClick;

        public void Initialize(PlayerRankingData data)
        {
            if (data.Player != null)
            {
                // Enables raycasts on the frame only for occupied entries, so empty entries take
                // no clicks there.
                transform.Find("Frame").GetComponent<Image>().raycastTarget = true;

                ResetPlayer(data.Player);
                transform.Find("Name").GetComponent<Text>().text = data.Player.DisplayName.TrimString(m_maxNameLength);

                var score = transform.Find("Score");
                score.Find("Text").GetComponent<Text>().text = data.Ranking.Score + AppRuntime.StringTable["TodayMvpRankingListWindow.Score"];
                score.gameObject.SetActive(true);
            }
        }

        public void ShowRewardButton(Transform button)
        {
            transform.Find("Name").gameObject.SetActive(false);
            transform.Find("Score").gameObject.SetActive(false);

            // Moves the shared button under this item's Reward child and centres it by zeroing its
            // local position.
            button.SetParent(transform.Find("Reward"));
            button.localPosition = Vector3.zero;
            button.gameObject.SetActive(true);
        }
                
        public void CloseRewardButton(Transform button)
        {
            transform.Find("Name").gameObject.SetActive(true);
            transform.Find("Score").gameObject.SetActive(true);
            // The button stays parented here; only its visibility changes.
            button.gameObject.SetActive(false);
        }

        public void Event_OnClick()
        {
            if (OnClick != null)
            {
                OnClick(Player.UserId);
            }
        }
    }
}
