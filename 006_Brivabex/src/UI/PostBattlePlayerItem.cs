/*
 * Fills one row of the post-battle result list from a PlayerInfo and forwards its button clicks to
 * subscribers. Initialize must run first. It picks the team's color entry and sets the portrait,
 * rank badge, name, score and the role-specific target counts. When the player's follow state is
 * known, or the player is the local one, it also caches the praise counter text and its tween.
 * SetPraised uses those cached references, so it depends on Initialize having enabled the praise
 * button for this row.
 */
using Brivabex.App;
using Brivabex.Protocol.Battle;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using PlayerInfo = Brivabex.UI.PostBattleWindow.PlayerInfo;
using Brivabex.Utils;

namespace Brivabex.UI
{
    class PostBattlePlayerItem : CharacterWidget
    {
        /// <summary>
        /// One color set per team, chosen by matching Id against the player's team id.
        /// </summary>
        [Serializable]
        protected class ColorConfig
        {
            public BattleTeamId Id;
            public Color BgColor = Color.white;
            public Color SelfBgColor = Color.white;
            public Color FrameColor = Color.white;
            public Color PortraitBgColor = Color.white;
        }

        [SerializeField]
        private Sprite m_catchMouseIcon;

        [SerializeField]
        private Sprite m_catDeathIcon;

        [SerializeField]
        private Sprite m_carryCheeseIcon;

        [SerializeField]
        private Sprite m_mouseDeathIcon;

        [SerializeField]
        private Sprite m_catIcon;

        [SerializeField]
        private Sprite m_mouseIcon;

        [SerializeField]
        private ColorConfig[] m_colorConfigs;

        /// <summary>
        /// Passed to TrimString with an empty string when the display name is written.
        /// </summary>
        [SerializeField]
        private float m_maxNameLength = 7;

        private Text m_praiseCount;

        private DOTweenAnimation m_praiseAnimation;

        public PlayerInfo Info { get; private set; }

        public event Action<PostBattlePlayerItem> OnClickDetail;
        public event Action<PostBattlePlayerItem> OnClickFollow;
        public event Action<PostBattlePlayerItem> OnClickUnfollow;
        public event Action<ulong> OnClickPraise;

        public void Initialize(PlayerInfo info, uint likeCount)
        {
            Info = info;

            // The row is treated as cat-side when the current character's role has a Cat part, and
            // this choice switches the team icon and both target icons and counts.
            bool isCat = info.Player.CharacterManager.CurrentCharacter.Role.Cat != null;
            var ranking = info.Player.ScoreManager.Ranking;

            // First throws if no entry in m_colorConfigs matches the team, so every team that can
            // appear needs a config.
            var colorConfig = m_colorConfigs.First(c => c.Id == info.Player.Team.TeamId);
            Initialize(info.CharacterId, colorConfig.PortraitBgColor);

            transform.Find("Frame").GetComponent<Image>().color = colorConfig.FrameColor;

            var bg = transform.Find("Bg/Bg2").GetComponent<Image>();
            // The local player's row gets the glow and SelfBgColor, while every other row uses
            // BgColor from the same config.
            if (info.Player.IsLocalPlayer)
            {
                transform.Find("Bg/Glowing").gameObject.SetActive(true);
                bg.color = m_colorConfigs.First(c => c.Id == info.Player.Team.TeamId).SelfBgColor;
            }
            else
            {
                bg.color = m_colorConfigs.First(c => c.Id == info.Player.Team.TeamId).BgColor;
            }

            transform.Find("Bg/Team").GetComponent<Image>().sprite = isCat ? m_catIcon : m_mouseIcon;

            var rank = transform.Find("Rank");
            // Ranks 1 to 3 each have their own badge, and any other value, such as 5, activates
            // Other and prints the number.
            if (ranking == 1)
            {
                rank.Find("First").gameObject.SetActive(true);
            }
            else if (ranking == 2)
            {
                rank.Find("Second").gameObject.SetActive(true);
            }
            else if (ranking == 3)
            {
                rank.Find("Third").gameObject.SetActive(true);
            }
            else
            {
                var other = rank.Find("Other");
                other.gameObject.SetActive(true);
                other.Find("Text").GetComponent<Text>().text = ranking.ToString();
            }

            transform.Find("Info/Name").GetComponent<Text>().text = info.Player.UserDisplayName.TrimString(m_maxNameLength, string.Empty);
            transform.Find("Info/Score").GetComponent<Text>().text = info.PersonalScore.ToString();

            var target = transform.Find("Target");

            var firstTargetImage = target.Find("FirstTarget").GetComponent<Image>();
            firstTargetImage.sprite = isCat ? m_catchMouseIcon : m_carryCheeseIcon;
            var firstTargetText = firstTargetImage.transform.Find("Text").GetComponent<Text>();
            // Cat rows show KillTeamScore beside the catch icon, and mouse rows show
            // CheeseTransportTeamScore beside the cheese icon.
            firstTargetText.text = isCat ? info.Player.ScoreManager.KillTeamScore.ToString() : info.Player.ScoreManager.CheeseTransportTeamScore.ToString();

            var secondTargetImage = target.Find("SecondTarget").GetComponent<Image>();
            secondTargetImage.sprite = isCat ? m_catDeathIcon : m_mouseDeathIcon;
            var secondText = secondTargetImage.transform.Find("Text").GetComponent<Text>();
            // The second target shows the current character's death count for both roles, and only
            // the icon differs.
            secondText.text = info.Player.CharacterManager.CurrentCharacter.Life.DeathCount.ToString();

            // The detail button is shown only when PlayerScore is non-zero.
            transform.Find("Detail").gameObject.SetActive(info.Player.ScoreManager.PlayerScore != 0);

            // Following is nullable, and when it is null FollowStatusUpdate is not called here.
            if (info.Following != null) FollowStatusUpdate(info.Following.Value);

            // The praise button and its cached references are set up only for players with a known
            // follow state or for the local player.
            if (info.Following != null || info.Player.IsLocalPlayer)
            {
                transform.Find("Layout/PraiseButton").gameObject.SetActive(true);
                m_praiseCount = transform.Find("Layout/PraiseButton/Text").GetComponent<Text>();
                m_praiseCount.text = string.Format(AppRuntime.StringTable["PostBattlePlayerItem.Like"], likeCount);

                m_praiseAnimation = transform.Find("Layout/PraiseButton/Icon").GetComponent<DOTweenAnimation>();

                // The local player sees their own like count but cannot praise themselves.
                if (info.Player.IsLocalPlayer)
                    transform.Find("Layout/PraiseButton").GetComponent<CmButton>().interactable = false;
            }
        }

        /// <summary>
        /// Exactly one of the follow and unfollow buttons stays visible.
        /// </summary>
        public void FollowStatusUpdate(bool following)
        {
            transform.Find("Layout/UnfollowButton").gameObject.SetActive(following);
            transform.Find("Layout/FollowButton").gameObject.SetActive(!following);
        }

        /// <summary>
        /// Restarts the icon tween and rewrites the count using the same localized format as
        /// Initialize.
        /// </summary>
        public void SetPraised(uint count)
        {
            m_praiseAnimation.DORestart();
            m_praiseCount.text = string.Format(AppRuntime.StringTable["PostBattlePlayerItem.Like"], count);
        }

        public void SetPraiseButtonClicked()
        {
            // AI and local-player rows are skipped, and the local player's button was already
            // disabled in Initialize.
            if (!Info.Player.IsAI && !Info.Player.IsLocalPlayer)
                transform.Find("Layout/PraiseButton").GetComponent<CmButton>().interactable = false;
        }

        public void Event_OnClickDetail()
        {
            // Events are null-checked, so a click with no subscriber does nothing.
            if (OnClickDetail != null) OnClickDetail(this);
        }
        
        public void Event_OnClickFollowButton()
        {
            if (OnClickFollow != null)
                OnClickFollow(this);
        }

        public void Event_OnClickUnfollowButton()
        {
            if (OnClickUnfollow != null)
                OnClickUnfollow(this);
        }

        /// <summary>
        /// Unlike the other click events, praise passes the player's UserId instead of this row.
        /// </summary>
        public void Event_OnClickPariseButton()
        {
            if (OnClickPraise != null)
                OnClickPraise(Info.Player.UserId);
        }
    }
}
