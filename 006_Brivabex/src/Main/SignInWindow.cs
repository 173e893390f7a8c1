/*
 * Builds and drives a daily sign-in popup with two parts: a row of per-day reward items, and a
 * continuous-sign progress track whose milestone days carry extra rewards. Initialize must run
 * first, because it caches the child objects and widget lists that every later method reads. The
 * sign button only raises OnClickSign. The caller then reports the result through SignSuccess,
 * which updates the track and today's item, shows the earned reward popups one after another, and
 * disposes the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.App;
using Brivabex.UI;

namespace Brivabex.Main
{
	internal class SignInWindow : PopupWindow
	{
		/// <summary>
		/// Background colours for the milestone rewards, indexed the same way as the
		/// continuousConfigs array, so it needs at least that many entries.
		/// </summary>
		[SerializeField]
		private Color[] m_continuousSignRewardBgColor;

		private Transform m_daysRoot;
		private SignInRewardItem m_dayRewardPrefab;
		private SignInRewardItem m_todayReward;

		private SignInRewardItem m_continuousSignRewardPrefab;
		/// <summary>
		/// Track points in day order: index 0 is day 1. Each point is named with its day number,
		/// and later lookups rely on that name.
		/// </summary>
		private List<GameObject> m_continuousSignDays = new List<GameObject>();
		private List<SignInRewardItem> m_continuousSignRewards = new List<SignInRewardItem>();

		private GameObject m_signInButton;
		private GameObject m_hasSignInButton;

		public Action OnClickSign;

		public void Initialize(Brivabex.Protocol.Users.SignInConfig.ContinuousSign[] continuousConfigs, Brivabex.Protocol.RewardConfig[] continuousRewards, IEnumerable<SignInDirector.SignInData> datas, uint continuousSignCount, bool signed)
		{
			m_daysRoot = transform.Find("Days");
			m_dayRewardPrefab = m_daysRoot.Find("Day").GetComponent<SignInRewardItem>();
			m_signInButton = transform.Find("SignInButton").gameObject;
			m_hasSignInButton = transform.Find("HasSignInButton").gameObject;

			var continuousSignRoot = transform.Find("ContinuousSign");
			var progressRoot = continuousSignRoot.Find("ProgressRoot");
			var firstDayPrefab = progressRoot.Find("FirstDay").gameObject;
			var normalDayPerfab = progressRoot.Find("NormalDay").gameObject;
			var continuousRewardDayPrefab = progressRoot.Find("RewardDay").gameObject;

			var continuousCountMax = continuousConfigs.Length;
			// The track runs from day 1 to the Count of the last config, so the configs are
			// expected in ascending Count order. With Counts 3 and 7, days 1 to 7 are built, and
			// days 3 and 7 use the milestone prefab.
			for (int i = 1; i <= continuousConfigs[continuousCountMax - 1].Count; i++)
			{
				var continuousSignConfig = Array.Find(continuousConfigs, x => x.Count == i);
				if (continuousSignConfig != null)
				{
					InitializeContinuousSignDay(i, continuousRewardDayPrefab, progressRoot);
				}
				else if (i != 1)
				{
					InitializeContinuousSignDay(i, normalDayPerfab, progressRoot);
				}
				else
				{
					InitializeContinuousSignDay(i, firstDayPrefab, progressRoot);
				}
			}
			// The rewards are created after the track, because each one is placed under the track
			// point whose name equals its Count.
			m_continuousSignRewardPrefab = continuousSignRoot.Find("ContinuousSignReward").GetComponent<SignInRewardItem>();
			for (int i = 0; i < continuousCountMax; i++)
			{
				InitializeContinuousSignReward(m_continuousSignRewardPrefab, m_continuousSignRewardBgColor[i], continuousConfigs[i].Count, continuousRewards[i]);
			}

			// Only the item flagged Today is kept, and SignSuccess dereferences it, so datas must
			// contain one.
			foreach (var item in datas)
			{
				SignInRewardItem widget = Instantiate(m_dayRewardPrefab, m_daysRoot);
				widget.OnClick += (item2) =>
				{
					ShowReward(item2, AppRuntime.StringTable["SignInWindow.SignReward"]);
				};
				widget.Initialize(this, item);

				if (item.Today)
				{
					m_todayReward = widget;
				}
			}
			ResetSignButton(signed);
			ResetContinuousSignProgress(continuousSignCount);
		}

		private void InitializeContinuousSignReward(SignInRewardItem prefab, Color bgColor, uint continuousCount, Brivabex.Protocol.RewardConfig reward)
		{
			GameObject parent = m_continuousSignDays.Find(x => x.name == continuousCount.ToString());
			var item = Instantiate(prefab, parent.transform);
			item.gameObject.SetActive(true);
			item.InitializeReward(this, reward);
			// The day number is stored both in Day and as the parent's name. Click titles and the
			// progress check later read the parent's name.
			item.Day = continuousCount + AppRuntime.StringTable["SignInWindow.Day"];
			item.OnClick += (item2) =>
			{
				ShowReward(item2, string.Format(AppRuntime.StringTable["SignInWindow.ContinuousSignReward"], item2.transform.parent.name));
			};
			// The item takes the prefab's world position first, then its anchored Y is reset to 0
			// so it sits level with its track point.
			item.transform.position = prefab.transform.position;
			item.GetComponent<Image>().color = bgColor;
			item.GetComponent<RectTransform>().SetAnchoredPositionY(0f);

			m_continuousSignRewards.Add(item);
		}

		private void InitializeContinuousSignDay(int days, GameObject prefab, Transform parent)
		{
			var point = GameObject.Instantiate(prefab, parent);
			point.name = days.ToString();
			point.SetActive(true);
			// Each new point is moved to the front of the sibling order, so the hierarchy ends up
			// in reverse day order while the list stays in day order.
			point.transform.SetAsFirstSibling();
			m_continuousSignDays.Add(point);
		}

		/// <summary>
		/// Marks the first count track points as signed; with count 3, days 1 to 3 show their
		/// Signed child. It then flags every milestone whose day is at or below count, and returns
		/// the last milestone in list order that was not signed before this call, or null if there
		/// is none.
		/// </summary>
		private SignInRewardItem ResetContinuousSignProgress(uint count)
		{
			for (int i = 0; i < m_continuousSignDays.Count; i++)
			{
				m_continuousSignDays[i].transform.Find("Signed").gameObject.SetActive(i < count);
			}
			SignInRewardItem signInReward = null;
			foreach (var item in m_continuousSignRewards)
			{
				// This must be checked before Signed is overwritten on the next line, or newly
				// reached milestones could not be told apart from old ones.
				var reached = count >= int.Parse(item.transform.parent.name);
				if (!item.Signed && reached)
				{
					signInReward = item;
				}
				item.Passed = item.Signed = reached;
			}
			return signInReward;
		}

		private void ResetSignButton(bool signed)
		{
			m_signInButton.SetActive(!signed);
			m_hasSignInButton.SetActive(signed);
		}

		public void SignSuccess(uint continuousSignCount)
		{
			ResetSignButton(true);
			// The progress is recomputed before today's item is marked, and the newly reached
			// milestone (if any) is passed on so it gets its own popup.
			SignInRewardItem signInReward = ResetContinuousSignProgress(continuousSignCount);

			m_todayReward.Signed = true;
			m_todayReward.Passed = true;
			StartCoroutine(ShowSignRewards(signInReward));
		}

		/// <summary>
		/// Polls each frame until today's reward popup compares as null, then shows the milestone
		/// reward the same way, and finally disposes this window. When there is no milestone, the
		/// second loop ends at once, because rewardsWindow is still null from the first wait.
		/// </summary>
		private IEnumerator ShowSignRewards(SignInRewardItem reward)
		{
			var rewardsWindow = RewardsWindow.Create(m_todayReward.Reward.Currencies, m_todayReward.Reward.Items, AppRuntime.StringTable["SignInWindow.SignedReward"]);
			while (rewardsWindow != null)
			{
				yield return null;
			}
			if (reward != null)
			{
				rewardsWindow = RewardsWindow.Create(reward.Reward.Currencies, reward.Reward.Items, string.Format(AppRuntime.StringTable["SignInWindow.ContinuousSignedReward"], reward.transform.parent.name));
			}
			while (rewardsWindow != null)
			{
				yield return null;
			}
			Dispose();
		}

		private void ShowReward(SignInRewardItem item, string title)
		{
			RewardsWindow.Create(item.Reward.Currencies, item.Reward.Items, title);
		}

		public void Event_OnClickSign()
		{
			if (OnClickSign != null)
			{
				OnClickSign();
			}
		}
	}
}
