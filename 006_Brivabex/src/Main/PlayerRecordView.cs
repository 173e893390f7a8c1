/*
 * Fills a player record screen from the PlayerRecordData that a subscriber of OnInitialize returns
 * when Start runs. Win rates, the best rank, the ladder first count and the longest streak go into
 * the statistics panel. A template row is then cloned for each recent game, and each clone gets
 * one portrait widget per player. Clicking a portrait forwards the player's id through
 * OnClickPortrait. The detail panel toggles between a collapsed and an expanded height. Character
 * icons are loaded once per name, kept in a cache and released when the view is disposed.
 */
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using Brivabex.UI;
using Dvm;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class PlayerRecordView : CmBehaviour
    {
        #region Public Events

        /// <summary>
        /// Each portrait widget receives the delegate value held here when Start runs. Handlers
        /// must therefore be added before Start; any added later are not called.
        /// </summary>
        public event Action<ulong> OnClickPortrait;

        /// <summary>
        /// With no subscriber, Start builds nothing. With several subscribers, the value returned
        /// by the last one is used.
        /// </summary>
        public event Func<PlayerRecordData> OnInitialize;

        #endregion Public Events

        #region Public Methods

        /// <summary>
        /// Relies on fields set in Start, so it must not be called before Start has run. The button
        /// is mirrored on its x axis while the panel is open.
        /// </summary>
        public void Event_OnClickDetailPanelOpen()
        {
            if (m_detailDataPanel.gameObject.activeSelf)
            {
                m_detailDataPanel.gameObject.SetActive(false);
                m_detailDataButton.localScale = Vector3.one;
                m_dataStatistics.sizeDelta = new Vector2(m_dataStatistics.sizeDelta.x, m_minStatisticsPanelHeight);
            }
            else
            {
                m_detailDataPanel.gameObject.SetActive(true);
                m_detailDataButton.localScale = new Vector3(-1f, 1f, 1f);
                m_dataStatistics.sizeDelta = new Vector2(m_dataStatistics.sizeDelta.x, m_maxStatisticsPanelHeight);
            }

            // Rebuilds the scroll content's layout right away so the rows below move to fit the
            // new statistics height.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_content);
        }

        #endregion Public Methods

        #region Private Methods

        private void Start()
        {
            // Kept in a field so the detail toggle can rebuild this layout later.
            m_content = transform.Find("ScrollRect/Viewport/Content").GetComponent<RectTransform>();

            if (OnInitialize != null)
            {
                var data = OnInitialize();
                InitializeStatistics(m_content, data);

                // A child row used only as a template. Clones are added under the same content,
                // and each clone is activated in InitializeRecord.
                var recordPrefab = m_content.Find("RecordPrefab");

                // Shows the newest m_recentlyGameResultCount games, or fewer when fewer exist.
                var gameResults = data.TotalGameResults.Take(m_recentlyGameResultCount);

                foreach (var result in gameResults)
                {
                    var record = Instantiate(recordPrefab, m_content);
                    InitializeRecord(data, result, record);
                }
            }
        }

        private void InitializeStatistics(Transform content, PlayerRecordData data)
        {
            // Cached for the detail toggle.
            m_dataStatistics = content.Find("DataStatistics").GetComponent<RectTransform>();
            m_detailDataButton = m_dataStatistics.Find("DetailButton");
            m_detailDataPanel = m_dataStatistics.Find("DetailDataPanel");

            // "P0" gives a whole percentage, so 0.756 shows as about 76 percent, with the sign
            // placed by the current culture.
            m_dataStatistics.Find("Left/Data/TotalWinRate/Text").GetComponent<Text>().text = data.GetWinRate().ToString("P0");
            // The string table key is "Tiers.Name:" followed by the tier's enum name.
            m_dataStatistics.Find("Left/Data/HistoryHighestRank/Text").GetComponent<Text>().text = AppRuntime.StringTable["Tiers.Name:" + data.HistoryHighestRank];
            m_dataStatistics.Find("Left/Data/CheeseWinRate/Text").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Cheese).ToString("P0");

            m_dataStatistics.Find("Right/Data/LadderFirstCount/Text").GetComponent<Text>().text = data.LadderFirstCount.ToString();
            m_dataStatistics.Find("Right/Data/HistoryHighestWinStreakCount/Text").GetComponent<Text>().text = data.HistoryHighestWinStreakCount.ToString();
            m_dataStatistics.Find("Right/Data/ThreeVersusThreeWinRate/Text").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Sym3v3).ToString("P0");

            // The key order must be gameplay, entry, then team, matching the order in which
            // PlayerRecordData counted.
            m_detailDataPanel.Find("CheeseFree/WinRate/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Cheese, Protocol.Battle.BattleEntry.FreestyleMatch).ToString("P0");
            m_detailDataPanel.Find("CheeseFree/Cat/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Cheese, Protocol.Battle.BattleEntry.FreestyleMatch, Protocol.Battle.BattleTeamId.Cat).ToString("P0");
            m_detailDataPanel.Find("CheeseFree/Mouse/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Cheese, Protocol.Battle.BattleEntry.FreestyleMatch, Protocol.Battle.BattleTeamId.Mouse).ToString("P0");

            m_detailDataPanel.Find("CheeseLadder/WinRate/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Cheese, Protocol.Battle.BattleEntry.LadderTournament).ToString("P0");
            m_detailDataPanel.Find("CheeseLadder/Cat/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Cheese, Protocol.Battle.BattleEntry.LadderTournament, Protocol.Battle.BattleTeamId.Cat).ToString("P0");
            m_detailDataPanel.Find("CheeseLadder/Mouse/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Cheese, Protocol.Battle.BattleEntry.LadderTournament, Protocol.Battle.BattleTeamId.Mouse).ToString("P0");

            m_detailDataPanel.Find("3V3Free/WinRate/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Sym3v3, Protocol.Battle.BattleEntry.FreestyleMatch).ToString("P0");
            m_detailDataPanel.Find("3V3Free/Cat/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Sym3v3, Protocol.Battle.BattleEntry.FreestyleMatch, Protocol.Battle.BattleTeamId.Cat).ToString("P0");
            m_detailDataPanel.Find("3V3Free/Mouse/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Sym3v3, Protocol.Battle.BattleEntry.FreestyleMatch, Protocol.Battle.BattleTeamId.Mouse).ToString("P0");

            m_detailDataPanel.Find("3V3Ladder/WinRate/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Sym3v3, Protocol.Battle.BattleEntry.LadderTournament).ToString("P0");
            m_detailDataPanel.Find("3V3Ladder/Cat/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Sym3v3, Protocol.Battle.BattleEntry.LadderTournament, Protocol.Battle.BattleTeamId.Cat).ToString("P0");
            m_detailDataPanel.Find("3V3Ladder/Mouse/Count").GetComponent<Text>().text = data.GetWinRate(Protocol.Battle.BattleGameplay.Sym3v3, Protocol.Battle.BattleEntry.LadderTournament, Protocol.Battle.BattleTeamId.Mouse).ToString("P0");
        }

        private void InitializeRecord(PlayerRecordData data, MatchSnapshot.LobbyGameResult result, Transform record)
        {
            record.gameObject.SetActive(true);

            // Any gameplay other than Cheese uses the 3v3 colors.
            var isCheese = result.GameResult.BattleGameplay == Protocol.Battle.BattleGameplay.Cheese;

            record.GetComponent<Image>().color = isCheese ? m_cheeseBgColor : m_sym3V3BgColor;

            record.Find("Name/BattleGameplay/Text").GetComponent<Text>().text = AppRuntime.StringTable["PlayerRecordView.BattleGameplay." + result.GameResult.BattleGameplay];
            record.Find("Name/BattleEntry").GetComponent<Text>().text = AppRuntime.StringTable["PlayerRecordView.BattleEntry." + result.GameResult.BattleEntry];
            record.Find("Name/BattleGameplay").GetComponent<Image>().color = isCheese ? m_cheeseBattleColor : m_sym3V3BattleColor;
            // The format string receives the scores of the first and second teams.
            record.Find("Score").GetComponent<Text>().text = string.Format(AppRuntime.StringTable["PlayerRecordView.Score"], result.GameResult.Teams[0].Score, result.GameResult.Teams[1].Score);


            // The difference between the server timestamp now and the game time is treated as
            // milliseconds.
            var duration = TimeSpan.FromMilliseconds(ServerTimeHelper.TimestampNow - result.Time);

            // Shows only the largest nonzero unit, followed by the "ago" text. 1 day 5 hours shows
            // 1 day, 90 seconds shows 1 minute, and anything under a minute shows seconds, which
            // can be 0.
            record.Find("Time").GetComponent<Text>().text = string.Format("{0}{1}",
                duration.Days > 0 ? "" + duration.Days + AppRuntime.StringTable["PlayerRecordView.Time.Days"] :
                duration.Hours > 0 ? "" + duration.Hours + AppRuntime.StringTable["PlayerRecordView.Time.Hours"] :
                duration.Minutes > 0 ? "" + duration.Minutes + AppRuntime.StringTable["PlayerRecordView.Time.Minutes"] :
                "" + duration.Seconds + AppRuntime.StringTable["PlayerRecordView.Time.Seconds"],
                AppRuntime.StringTable["PlayerRecordView.Time.Ago"]);

            // Picks the text by the name of the result of this user's team.
            record.Find("Portraits/Result").GetComponent<Text>().text = AppRuntime
                .StringTable[$"PlayerRecordView.{result.GameResult.GetTeam(result.GameResult.GetPlayer(data.UserId).TeamId).Result}"];

            // Sorted by descending score, so the first three players, the highest scorers, get the
            // rank sprites.
            var players = result.GameResult.Players.OrderByDescending(p => p.PlayerScore).ToArray();

            var portraits = record.Find("Portraits");

            // The first three scorers get rankSprites[0] to [2], so rankSprites needs at least
            // three entries when a game has three or more players. Players on the first team are
            // shown on the left.
            for (var i = 0; i < players.Count(); i++)
            {
                var portraitWidget = Instantiate(m_playerRecordPortraitWidgetPrefab, portraits);
                portraitWidget.Initialize(
                    LoadCharacterIcon(players[i].CharacterTemplateId),
                    players[i].UserId,
                    players[i].TeamId == result.GameResult.Teams[0].TeamId,
                    players[i].IsAI,
                    i < 3 ? rankSprites[i] : null,
                    players[i].UserId == data.UserId);
                portraitWidget.OnClick += OnClickPortrait;
            }
        }

        /// <summary>
        /// Releases every cached character icon before the base dispose runs.
        /// </summary>
        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(m_characterIconRefs.Values);
            base.OnDispose();
        }

        /// <summary>
        /// Loads an icon the first time a character name appears and reuses the cached reference
        /// after that.
        /// </summary>
        private Sprite LoadCharacterIcon(string characterName)
        {
            if (!m_characterIconRefs.TryGetValue(characterName, out AssetRef<Sprite> icon))
            {
                var characterIconPath = string.Format(m_characterIconPath, characterName);
                icon = AppRuntime.AssetDepot.Load<Sprite>(characterIconPath);

                m_characterIconRefs.Add(characterName, icon);
            }

            return icon.Asset;
        }

        #endregion Private Methods

        #region Private Fields

        [SerializeField]
        private PlayerRecordPortraitWidget m_playerRecordPortraitWidgetPrefab;

        /// <summary>
        /// {0} is replaced by the character template id.
        /// </summary>
        [SerializeField]
        private string m_characterIconPath = "UI/Packing/Icons/Portraits/{0}.png";

        [SerializeField]
        private int m_recentlyGameResultCount = 10;

        [SerializeField]
        private Color m_cheeseBattleColor = Color.black;

        [SerializeField]
        private Color m_sym3V3BattleColor = Color.black;

        [SerializeField]
        private Color m_cheeseBgColor = Color.black;

        [SerializeField]
        private Color m_sym3V3BgColor = Color.black;

        /// <summary>
        /// Indexed by score place: 0 for the highest scorer, up to 2.
        /// </summary>
        [SerializeField]
        private Sprite[] rankSprites;

        /// <summary>
        /// Height of the statistics panel while the detail panel is hidden;
        /// m_maxStatisticsPanelHeight is used while it is shown.
        /// </summary>
        [SerializeField]
        private float m_minStatisticsPanelHeight = 205f;

        [SerializeField]
        private float m_maxStatisticsPanelHeight = 430f;

        private Dictionary<string, AssetRef<Sprite>> m_characterIconRefs = new Dictionary<string, AssetRef<Sprite>>();

        private Transform m_detailDataPanel;
        private Transform m_detailDataButton;
        private RectTransform m_content;
        private RectTransform m_dataStatistics;

        #endregion Private Fields
    }
}
