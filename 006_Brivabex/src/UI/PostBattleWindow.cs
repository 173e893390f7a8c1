/*
 * Builds and drives the post-battle popup. Awake caches child widgets by path, so it must run
 * before any other method. The owner then fills one row per player, the result sprite, team scores
 * and rewards, and starts a coroutine that fills the experience bars across level-ups. Clicking a
 * row's detail button opens a pooled score-breakdown list next to that row, clamped to stay on
 * screen. Row clicks, voice toggles and closing are re-raised as this window's events for the
 * owner to handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

using Object = UnityEngine.Object;

using Dvm;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Messages;
using Brivabex.Chat;
using Brivabex.Main;
using Transform = UnityEngine.Transform;

namespace Brivabex.UI
{
	/// <summary>
	/// 对局后窗口。
	/// </summary>
	internal class PostBattleWindow : PopupWindow
	{
		[SerializeField]
		private Sprite m_winSprite;

		[SerializeField]
		private Sprite m_loseSprite;

		[SerializeField]
		private Sprite m_drawSprite;

		[SerializeField]
		private ChatButtonWidget m_chatButtonWidgetPrefab;

		/// <summary>
		/// Minimum gap between the arrow and the near end of the score list when the list is pushed
		/// in from a screen edge.
		/// </summary>
		[SerializeField]
		private float m_scoreItemListMargin = 15;

		/// <summary>
		/// Distance kept from the top of the reference screen when placing the score list.
		/// </summary>
		[SerializeField]
		private float m_scoreItemListScreenTopPadding = 10;

		/// <summary>
		/// Distance kept from the bottom of the reference screen when placing the score list.
		/// </summary>
		[SerializeField]
		private float m_scoreItemListScreenBottomPadding = 30;

		/// <summary>
		/// Experience points added per second while the bars animate.
		/// </summary>
		[SerializeField]
		private int m_expIncreaseSpeed = 30;

		private ChatButtonWidget m_chatButton;

		/// <summary>
		/// Rows created by InitializePlayerItems, in the order given, and searched by user id for
		/// follow and praise updates.
		/// </summary>
		private List<PostBattlePlayerItem> m_playerItems = new List<PostBattlePlayerItem>();

		private PostBattlePlayerItem m_playerItemPrefab;

		private RectTransform m_playerContent;

		private GameObject m_scoreDetail;

		private RectTransform m_scoreItemsBg;

		private RectTransform m_scoreItemsRoot;

		private VerticalLayoutGroup m_scoreItemGroup;

		private GameObject m_scoreItemPrefab;

		private RectTransform m_scoreDetailArrow;

		/// <summary>
		/// Pool of score rows. Inactive entries are reused by GetScoreItem before any new one is
		/// instantiated.
		/// </summary>
		private List<ScoreItem> m_scoreItems = new List<ScoreItem>();

		private CmProgressBar m_originalExpProgressBar;

		private CmProgressBar m_increaseExpProgressBar;

		private Text m_level;

		private Text m_exp;

		private Text m_increaseExp;

		private CommonHintWindow m_animationWindow;

		private GameObject m_gVoiceDisable;

		private MessageBox m_messageBox;

		private Transform m_shareButton;

		private float m_scoreItemHeight;

		/// <summary>
		/// Horizontal distance between the arrow and the list background, taken from the prefab
		/// layout. The list can then be placed at the same offset after the arrow is moved to a
		/// row.
		/// </summary>
		private float m_arrowOffset;

		public event Action<PostBattlePlayerItem> OnClickFollow;

		public event Action<PostBattlePlayerItem> OnClickUnfollow;

		public event Action<ulong> OnClickPraise;

		public event Action<bool> OnClickGVoiceButton;

		public event Action OnClose;

		private void Awake()
		{
			// Player list.
			m_playerContent = transform.Find("PlayerList/Players/Viewport/Content").GetComponent<RectTransform>();
			// The template row lives inside the content, and each clone is set active explicitly.
			m_playerItemPrefab = m_playerContent.Find("Player").GetComponent<PostBattlePlayerItem>();
			// Score detail.
			m_scoreDetail = transform.Find("ScoreDetail").gameObject;
			m_scoreItemsBg = m_scoreDetail.transform.Find("Bg").GetComponent<RectTransform>();
			m_scoreItemsRoot = m_scoreDetail.transform.Find("ScoreItems").GetComponent<RectTransform>();
			m_scoreItemGroup = m_scoreItemsRoot.GetComponent<VerticalLayoutGroup>();
			m_scoreItemPrefab = m_scoreItemsRoot.Find("ScoreItem").gameObject;
			m_scoreDetailArrow = m_scoreDetail.transform.Find("Arrow").GetComponent<RectTransform>();
			// Exp.
			Transform level = transform.Find("Rewards/RewardList/Level");
			m_originalExpProgressBar = level.Find("OriginalExp").GetComponent<CmProgressBar>();
			m_increaseExpProgressBar = level.Find("IncreaseExp").GetComponent<CmProgressBar>();
			m_level = level.Find("Level/Text").GetComponent<Text>();
			m_exp = level.Find("Text").GetComponent<Text>();
			m_increaseExp = level.Find("Increase").GetComponent<Text>();
			// GV.
			m_gVoiceDisable = transform.Find("GVoiceButton/Disable").gameObject;
			// Voice starts disabled. The overlay's active state is the inverse of the state
			// reported by OnClickGVoiceButton.
			m_gVoiceDisable.SetActive(true);
			// Cache.
			m_scoreItemHeight = m_scoreItemPrefab.GetComponent<RectTransform>().rect.height;
			m_arrowOffset = Mathf.Abs(m_scoreDetailArrow.anchoredPosition.x - m_scoreItemsBg.anchoredPosition.x);
			// 刘海屏偏移
			if (UIRoot.GetInstance().HasNotch)
			{
				// On notched screens, the player list and voice button are shifted by the base
				// popup's notch offset.
				transform.Find("PlayerList").GetComponent<RectTransform>().anchoredPosition += NotchOffset;
				transform.Find("GVoiceButton").GetComponent<RectTransform>().anchoredPosition += NotchOffset;
			}

			m_shareButton = transform.Find("ShareButton");
			m_shareButton.gameObject.SetActive(true);
		}

		protected override void OnDispose()
		{
			// Disposes popups this window may have opened: the level-up hint and the permission
			// message.
			DisposableObject.SafeDispose(ref m_animationWindow);
			DisposableObject.SafeDispose(ref m_messageBox);
			base.OnDispose();
		}

		/// <summary>
		/// Appends one row per player without clearing earlier rows, then sets the content height
		/// to fit them. For example, padding 10 and 10, spacing 5 and four rows of height 100 give
		/// 20 + 15 + 400 = 435.
		/// </summary>
		public void InitializePlayerItems(List<PlayerInfo> playerInfos, LobbyBattleCompletedEvent completedEvent)
		{
			for (int i = 0; i < playerInfos.Count; i++)
			{
				PlayerInfo info = playerInfos[i];
				PostBattlePlayerItem playerItem = Object.Instantiate(m_playerItemPrefab, m_playerContent);
				playerItem.gameObject.SetActive(true);
				playerItem.name = info.Player.Id.ToString();
				playerItem.Initialize(info, GetLikeCount(completedEvent, info.Player.UserId));
				playerItem.OnClickDetail += OnClickDetailButton;
				// The lambdas check the window's events at click time, so handlers subscribed
				// after initialization still receive the clicks.
				playerItem.OnClickFollow += (PostBattlePlayerItem playerItem2) => { if (OnClickFollow != null) OnClickFollow(playerItem2); };
				playerItem.OnClickUnfollow += (PostBattlePlayerItem playerItem2) => { if (OnClickUnfollow != null) OnClickUnfollow(playerItem2); };
				playerItem.OnClickPraise += (userId) => { if (OnClickPraise != null) OnClickPraise(userId); };
				m_playerItems.Add(playerItem);
			}

			VerticalLayoutGroup g = m_playerContent.GetComponent<VerticalLayoutGroup>();
			RectTransform p = m_playerItemPrefab.GetComponent<RectTransform>();
			float height = g.padding.top + g.padding.bottom + ((playerInfos.Count - 1) * g.spacing) + (playerInfos.Count * p.rect.height);
			m_playerContent.sizeDelta = new Vector2(0, height);
		}

		/// <summary>
		/// Returns 0 when the event is missing, not Ok, has no like list, or has no entry for the
		/// user. Otherwise it returns the first matching entry's count.
		/// </summary>
		private uint GetLikeCount(LobbyBattleCompletedEvent e, ulong userId)
		{
			// 点赞数客户端自行管理。
			if (e == null || e.R != LobbyBattleCompletedEvent.Result.Ok || e.PlayerLikes == null) return 0;
			QueryBattleRoomStatusAck.PlayerLike p = e.PlayerLikes.FirstOrDefault(l => l.UserId == userId);
			if (p == null) return 0;
			return p.LikeCount;
		}

		/// <summary>
		/// Only Win, Lose and Tie are accepted; any other value throws ArgumentException before any
		/// widget is changed.
		/// </summary>
		public void InitializeBattleResult(GameResultType result, uint catScore, uint catMaxScore, uint mouseScore, uint mouseMaxScore, int ghostCount, int ghostMaxCount)
		{
			Transform rewards = transform.Find("Rewards");
			// 结果标识
			Sprite resultSprite = null;
			switch (result)
			{
				case GameResultType.Win:
					resultSprite = m_winSprite;
					break;
				case GameResultType.Lose:
					resultSprite = m_loseSprite;
					break;
				case GameResultType.Tie:
					resultSprite = m_drawSprite;
					break;
				default:
					throw new ArgumentException(result.ToString());
			}
			rewards.Find("Result").GetComponent<Image>().sprite = resultSprite;
			// 幽灵
			rewards.Find("Ghost").gameObject.SetActive(ghostCount >= ghostMaxCount);
			// 得分
			rewards.Find("CatProgress").GetComponent<Text>().text = string.Format(AppRuntime.StringTable["PostBattleWindow.CatProgress"], catScore, catMaxScore);
			rewards.Find("MouseProgress").GetComponent<Text>().text = string.Format(AppRuntime.StringTable["PostBattleWindow.MouseProgress"], mouseScore, mouseMaxScore);
		}

		/// <summary>
		/// With showReward false, the reward list and lower background are hidden. With showReward
		/// true but a missing or non-Ok event, nothing is changed.
		/// </summary>
		public void InitializeRewardItems(bool showReward, List<PlayerInfo> playerInfos, PlayerInfo selfInfo, GameResultType result, LobbyBattleCompletedEvent completedEvent)
		{
			if (showReward)
			{
				if (completedEvent != null && completedEvent.R == LobbyBattleCompletedEvent.Result.Ok)
				{
					Transform rewards = transform.Find("Rewards");
					// Rank is the 1-based position of the local player in the list order passed
					// in.
					int rank = playerInfos.FindIndex(x => x.Player.IsLocalPlayer) + 1;
					// 奖励。
					Transform rewardList = rewards.Find("RewardList");
					rewardList.gameObject.SetActive(true);
					Transform items = rewardList.Find("Items");
					bool win = result == GameResultType.Win;
					// Gold counts as 0 when the event has no currency increase. A zero amount
					// hides the gold widget.
					uint gold = (uint)(completedEvent.CurrencyIncreased == null ? 0 : completedEvent.CurrencyIncreased.ValueIncreased);
					ItemWidget goldWidget = items.Find("Gold").GetComponent<ItemWidget>();
					if (gold > 0)
					{
						goldWidget.Initialize(ItemWidget.ItemType.Currency, CurrencyType.Gold.ToString(), gold);
					}
					else
					{
						goldWidget.gameObject.SetActive(false);
					}
					// Config values are fractions, shown as percentages: 0.1 becomes 10.
					float winAdditionalPercent = DataConfig.User.LadderTournament.WinnerRewardParam * 100;
					// Ranks beyond the table get no bonus. With three entries, rank 2 reads entry
					// 1 and rank 4 gets 0.
					float rankAdditionalPercent = rank <= DataConfig.User.LadderTournament.RankRewardParams.Length ? DataConfig.User.LadderTournament.RankRewardParams[rank - 1] * 100 : 0;
					Text addition = rewardList.Find("Addition").GetComponent<Text>();
					StringBuilder sb = new StringBuilder();
					if (win)
					{
						sb.Append(string.Format(AppRuntime.StringTable["PostBattleWindow.TeamAddition"], winAdditionalPercent));
					}
					if (rankAdditionalPercent > 0)
					{
						// The line break is added only when the team line was written, so the rank
						// line never follows an empty line.
						if (win)
						{
							sb.AppendLine();
						}
						// The text shows the score manager's ranking, while the percentage comes
						// from the list position computed above.
						sb.Append(string.Format(AppRuntime.StringTable["PostBattleWindow.RankAddition"], selfInfo.Player.ScoreManager.Ranking, rankAdditionalPercent));
					}
					addition.text = sb.ToString();
					TreasureIncreasedEvent treasure = GetTreasure(completedEvent);
					if (treasure != null && treasure.R == TreasureIncreasedEvent.Result.Ok)
					{
						ItemWidget treasureWidget = items.Find("Treasure").GetComponent<ItemWidget>();
						treasureWidget.Initialize(ItemWidget.ItemType.Treasure, treasure.TreasureTemplateId, 1);
						// TreasureIcon is set only here, so it stays null unless a treasure was
						// shown.
						TreasureIcon = treasureWidget.transform;
					}
					else if (gold <= 0)
					{
						// "No reward" appears only when there is neither a treasure nor gold. The
						// bonus text is hidden then, even if bonuses were computed.
						rewardList.Find("NoReward").gameObject.SetActive(true);
						addition.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				transform.Find("Rewards/Bg/Down").gameObject.SetActive(false);
				transform.Find("Rewards/RewardList").gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Only the first treasure of the ladder result is considered. It returns null if any link
		/// in the chain is null or that first treasure is not Ok.
		/// </summary>
		private static TreasureIncreasedEvent GetTreasure(LobbyBattleCompletedEvent completedEvent)
		{
			TreasureIncreasedEvent treasure = null;
			if (completedEvent.LadderBattleCompleted != null && completedEvent.LadderBattleCompleted.ItemIncreased != null && completedEvent.LadderBattleCompleted.ItemIncreased.TreasuresIncreased != null)
			{
				treasure = completedEvent.LadderBattleCompleted.ItemIncreased.TreasuresIncreased.FirstOrDefault();
				if (treasure != null && treasure.R != TreasureIncreasedEvent.Result.Ok)
				{
					treasure = null;
				}
			}
			return treasure;
		}

		public Transform TreasureIcon
		{
			get;
			private set;
		}

		/// <summary>
		/// Uses the level table to convert the before and after level/exp pairs into one exp total.
		/// A zero gain hides the level block instead of animating it.
		/// </summary>
		public void ShowExpAnimation(bool showReward, uint lastLevel, uint lastExp, LobbyBattleCompletedEvent completedEvent)
		{
			if (showReward && completedEvent != null && completedEvent.R == LobbyBattleCompletedEvent.Result.Ok)
			{
				uint increaseExp = 0;
				if (completedEvent.ExpIncreased != null)
				{
					increaseExp = DataConfig.User.LevelUpExps.CalculateDeltaExp(lastLevel, lastExp, completedEvent.ExpIncreased.LevelAfterIncreased, completedEvent.ExpIncreased.ExpAfterIncreased);
				}

				if (increaseExp > 0)
				{
					StartCoroutine(ExpAnimation(lastLevel, lastExp, increaseExp));
				}
				else
				{
					transform.Find("Rewards/RewardList/Level").gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Hides the confirm button until the bars finish. At or above max level, both the current
		/// exp and the level cap start at 0.
		/// </summary>
		private IEnumerator ExpAnimation(uint lastLevel, uint lastExp, uint increaseExp)
		{
			GameObject closeButton = transform.Find("Rewards/Confirm").gameObject;
			// 隐藏关闭按钮
			closeButton.SetActive(false);
			bool canLevelUp = lastLevel < DataConfig.User.LevelUpExps.MaxLevel;
			uint currentExp = canLevelUp ? lastExp : 0;
			uint levelUpExp = canLevelUp ? DataConfig.User.LevelUpExps.GetRequiredExp(lastLevel) : 0;
			// 显示增加经验
			m_increaseExp.text = "+" + increaseExp;
			// 显示初始
			SetOriginalExp(currentExp, levelUpExp, lastLevel);
			float hasIncreaseExp = 0.0f;
			uint originalExp = currentExp;
			// Runs until the shown exp reaches the starting exp plus the gain. Each level-up
			// zeroes lastExp, so the target becomes the remaining gain.
			while (lastExp + increaseExp > currentExp)
			{
				// Exp accumulates as a float so fractional per-frame amounts are not lost. At
				// speed 30 and 60 fps, that is 0.5 per frame.
				hasIncreaseExp += Time.deltaTime * m_expIncreaseSpeed;
				int exp = (int)Mathf.Clamp(hasIncreaseExp, 0, increaseExp);
				// 加了本次增加的经验超出当前等级经验。
				if (originalExp + exp > levelUpExp)
				{
					// Stops this level's fill at its cap; the overflow is carried into the next
					// level below.
					exp = (int)(levelUpExp - originalExp);
				}
				currentExp = originalExp + ((uint)exp);
				if (currentExp >= levelUpExp) //动画升级
				{
					//升级后，自动显示下一级的进度。
					++lastLevel;
					// Worked example: level 5 with 80/100 and a gain of 50. At 20 accumulated, the
					// bar hits 100 and the level becomes 6. The accumulator becomes 20 - 100 + 80
					// = 0, and the remaining gain becomes 50 - 100 + 80 = 30.
					hasIncreaseExp = hasIncreaseExp - levelUpExp + lastExp;
					// Reaching max level sets the gain and cap to 0, so the loop target 0 + 0 ends
					// the loop.
					canLevelUp = lastLevel < DataConfig.User.LevelUpExps.MaxLevel;
					increaseExp = canLevelUp ? increaseExp - levelUpExp + lastExp : 0;
					levelUpExp = canLevelUp ? DataConfig.User.LevelUpExps.GetRequiredExp(lastLevel) : 0;
					// 显示初始
					currentExp = lastExp = originalExp = 0;
					SetIncreasedExp(0, levelUpExp, lastLevel);
					// Both bars restart empty for the new level.
					m_originalExpProgressBar.Progress = m_increaseExpProgressBar.Progress;

					// The coroutine waits each frame while the level-up hint still evaluates true,
					// so the fill pauses until it is gone.
					m_animationWindow = CommonHintWindow.Create();
					m_animationWindow.UpGrade(lastLevel);
					while (m_animationWindow)
					{
						yield return null;
					}
				}
				else
				{
					SetIncreasedExp(currentExp, levelUpExp, lastLevel);
				}
				yield return null;
			}
			// 显示关闭按钮
			closeButton.SetActive(true);
		}

		/// <summary>
		/// A cap of 0 means max level: the max-level text and a full bar are shown.
		/// </summary>
		public void SetOriginalExp(uint current, uint maxExp, uint level)
		{
			m_level.text = level.ToString();
			m_exp.text = maxExp > 0 ? (current + "/" + maxExp) : AppRuntime.StringTable["PlayerInfoWindow.MaxLevel"];
			m_originalExpProgressBar.Progress = maxExp > 0 ? (float)current / maxExp : 1;
		}

		/// <summary>
		/// Unlike SetOriginalExp, the text is always "current/cap", even when the cap is 0.
		/// </summary>
		private void SetIncreasedExp(uint current, uint levelUp, uint level)
		{
			m_level.text = level.ToString();
			m_exp.text = current + "/" + levelUp;
			m_increaseExpProgressBar.Progress = levelUp > 0 ? (float)current / levelUp : 1;
		}

		/// <summary>
		/// Hides every pooled row, then shows at most nine entries, which PlayerInfo has already
		/// sorted by score, highest first. Any remaining personal score goes into an "Other" row.
		/// For example, a total of 100 with a top-nine sum of 85 adds Other 15, for ten rows.
		/// </summary>
		private void OnClickDetailButton(PostBattlePlayerItem item)
		{
			// 隐藏其他玩家的ui item
			foreach (var scoreItem in m_scoreItems)
			{
				scoreItem.Active = false;
			}
			uint scoreSum = 0;
			int activeItemCount = 0;
			if (item.Info.Scores != null)
			{
				activeItemCount = item.Info.Scores.Count > 9 ? 9 : item.Info.Scores.Count;
				for (int i = 0; i < activeItemCount; i++)
				{
					// Reason text is looked up by the score reason's name under the in-battle
					// event prefix.
					string reasonStr = AppRuntime.StringTable["InBattleWindow.Event." + item.Info.Scores[i].Reason];
					uint score = item.Info.Scores[i].Score;
					var scoreItem = GetScoreItem(score, item.Info.PersonalScore, reasonStr);
					scoreSum += score;
				}
				if (scoreSum < item.Info.PersonalScore)
				{
					activeItemCount += 1;
					string reasonStr = AppRuntime.StringTable["PostBattleWindow.Other"];
					GetScoreItem(item.Info.PersonalScore - scoreSum, item.Info.PersonalScore, reasonStr);
				}
			}
			m_scoreDetail.SetActive(true);

			// 计算坐标
			RectTransform itemSelf = item.GetComponent<RectTransform>();
			// Coordinates are centred on the screen, so the top edge is half the reference height.
			float screenTop = UIRoot.GetInstance().PredefinedReferenceResolution.y / 2;
			// For example, four rows of height 40, spacing 4 and padding 8 and 8 give 160 + 12 +
			// 16 = 188.
			float scoreItemListHeight =
				(m_scoreItemHeight * activeItemCount) +
				((m_scoreItemGroup.spacing * (activeItemCount - 1))) +
				(m_scoreItemGroup.padding.top + m_scoreItemGroup.padding.bottom);
			float halfHeight = scoreItemListHeight / 2;
			// The arrow goes to the row's Detail child in world space, then moves 30 units right
			// in anchored space.
			m_scoreDetailArrow.position = itemSelf.Find("Detail").position;
			m_scoreDetailArrow.anchoredPosition += new Vector2(30, 0);
			bool exceedsTopOfScreen = m_scoreDetailArrow.anchoredPosition.y + halfHeight > screenTop - m_scoreItemListScreenTopPadding;
			bool exceedsBottomOfScreen = m_scoreDetailArrow.anchoredPosition.y - halfHeight < -(screenTop - m_scoreItemListScreenBottomPadding);
			if (exceedsTopOfScreen)
			{
				// The arrow itself is clamped first. The list centre is then placed so its top
				// sits one margin above the arrow.
				if (m_scoreDetailArrow.anchoredPosition.y + m_scoreItemListMargin > screenTop - m_scoreItemListScreenTopPadding)
				{
					m_scoreDetailArrow.SetAnchoredPositionY(screenTop - m_scoreItemListScreenTopPadding - m_scoreItemListMargin);
				}
				m_scoreItemsRoot.anchoredPosition = m_scoreDetailArrow.anchoredPosition + new Vector2(m_arrowOffset, -halfHeight + m_scoreItemListMargin);
			}
			else if (exceedsBottomOfScreen)
			{
				// Mirror of the top case: the list's bottom sits one margin below the arrow.
				if (m_scoreDetailArrow.anchoredPosition.y - m_scoreItemListMargin < -(screenTop - m_scoreItemListScreenBottomPadding))
				{
					m_scoreDetailArrow.SetAnchoredPositionY(m_scoreItemListMargin - (screenTop - m_scoreItemListScreenBottomPadding));
				}
				m_scoreItemsRoot.anchoredPosition = m_scoreDetailArrow.anchoredPosition + new Vector2(m_arrowOffset, halfHeight - m_scoreItemListMargin);
			}
			else
			{
				m_scoreItemsRoot.anchoredPosition = m_scoreDetailArrow.anchoredPosition + new Vector2(m_arrowOffset, 0);
			}
			// The background follows the list's centre, and its height equals the computed list
			// height.
			m_scoreItemsBg.anchoredPosition = m_scoreItemsRoot.anchoredPosition;
			m_scoreItemsBg.SetHeight(halfHeight * 2);
		}

		/// <summary>
		/// Reuses the first inactive pooled row, otherwise instantiates one at the list root. Rows
		/// therefore keep their creation order in the layout.
		/// </summary>
		private ScoreItem GetScoreItem(uint score, uint personalScore, string reason)
		{
			ScoreItem scoreItem = m_scoreItems.Find(x => !x.Active);
			if (scoreItem == null)
			{
				var gameObject = Object.Instantiate(m_scoreItemPrefab, m_scoreItemsRoot);
				gameObject.transform.localPosition = Vector3.zero;
				gameObject.transform.localScale = Vector3.one;
				gameObject.SetActive(true);
				scoreItem = new ScoreItem(gameObject.transform, score, personalScore, reason);
				m_scoreItems.Add(scoreItem);
			}
			else
			{
				scoreItem.Reset(score, personalScore, reason);
				scoreItem.Active = true;
			}
			return scoreItem;
		}

		public void ShowGVoiceButton(bool show)
		{
			transform.Find("GVoiceButton").gameObject.SetActive(show);
		}

		/// <summary>
		/// Returns null when no row has the user id.
		/// </summary>
		public PostBattlePlayerItem FindPlayerItem(ulong userId)
		{
			return m_playerItems.Find(item => item.Info.Player.UserId == userId);
		}

		public void SetPraise(ulong userId, uint count)
		{
			// Uses First, which throws InvalidOperationException when no row has the user id.
			m_playerItems.First(p => p.Info.Player.UserId == userId).SetPraised(count);
		}

		public void ClickedPraiseButton(ulong userId)
		{
			// Marks the praise button as clicked on every player row.
			foreach (var item in m_playerItems)
			{
				item.SetPraiseButtonClicked();
			}
		}

		public void Evebt_OnClickCloseScoreDetail()
		{
			// Hides the panel only; the pooled rows stay for the next detail click.
			m_scoreDetail.SetActive(false);
		}

		public void Event_OnClickGVoiceButton()
		{
			// Without microphone permission, any earlier message box is replaced by a new one and
			// voice is not toggled.
			if (!AndroidHelper.CheckPermission(AndroidHelper.Permission.Microphone))
			{
				DisposableObject.SafeDispose(ref m_messageBox);
				m_messageBox = MessageBox.Show(AppRuntime.StringTable["PermissionDenied.Microphone"], PopupBox.Button.Ok, null, null, false);
				return;
			}
			m_gVoiceDisable.SetActive(!m_gVoiceDisable.activeSelf);
			if (OnClickGVoiceButton != null)
			{
				// Reports true when the disable overlay is now hidden, meaning voice is on.
				OnClickGVoiceButton(!m_gVoiceDisable.activeSelf);
			}
		}

		public void Event_OnClickShare()
		{
			ShareWindow.ShareScreenshot(m_shareButton, false);
		}

		public void Event_OnClickClose()
		{
			if (OnClose != null)
			{
				OnClose();
				// Cleared after invoking, so close handlers fire once per subscription.
				OnClose = null;
			}
		}

		public ChatButtonWidget ChatButton
		{
			get
			{
				// Instantiated on first access, and again if the Unity object has been destroyed.
				if (!m_chatButton)
				{
					m_chatButton = Object.Instantiate(m_chatButtonWidgetPrefab, transform);
				}
				return m_chatButton;
			}
		}

		/// <summary>
		/// Wraps one pooled score row; Reset refills its text and bar.
		/// </summary>
		public class ScoreItem
		{
			private GameObject m_gameObject;

			private Text m_name;

			private CmProgressBar m_progressBar;

			private Text m_progress;

			public ScoreItem(Transform t, uint score, uint personalScore, string reason)
			{
				m_gameObject = t.gameObject;
				m_name = t.Find("Name").GetComponent<Text>();
				m_progressBar = t.Find("ProgressBar").GetComponent<CmProgressBar>();
				m_progress = t.Find("Progress").GetComponent<Text>();
				Reset(score, personalScore, reason);
			}

			public void Reset(uint score, uint personalScore, string reason)
			{
				// An empty reason throws, so every row always shows a label.
				if (string.IsNullOrEmpty(reason))
				{
					throw new ArgumentException("Score reason is null or empty!");
				}
				m_name.text = reason;
				// A zero personal score gives 0% rather than dividing by zero. Score 15 of 100
				// shows "15% (15)".
				float percent = personalScore == 0 ? 0 : (float)score / personalScore;
				m_progressBar.Progress = percent;
				m_progress.text = string.Format("{0}% ({1})", Mathf.RoundToInt(percent * 100), score);
			}

			public bool Active
			{
				get
				{
					return m_gameObject.activeSelf;
				}
				set
				{
					m_gameObject.SetActive(value);
				}
			}
		}

		/// <summary>
		/// Copies the character, total score and score list from a player at construction. Scores
		/// is sorted from highest to lowest and stays null when the player has none.
		/// </summary>
		public class PlayerInfo
		{
			public Player Player;

			public PlayerInfo(Player player, bool? following)
			{
				Player = player;
				CharacterId = player.CharacterManager.CurrentCharacter.Template.Id;
				PersonalScore = player.ScoreManager.PlayerScore;
				Following = following;
				if (player.ScoreManager.PlayerScores != null)
				{
					Scores = player.ScoreManager.PlayerScores.OrderByDescending(x => x.Score).ToList();
				}
			}

			public List<PlayerScore> Scores
			{
				get;
				private set;
			}

			public string CharacterId
			{
				get;
				private set;
			}

			public uint PersonalScore
			{
				get;
				private set;
			}

			public bool? Following
			{
				get;
				private set;
			}
		}
	}
}
