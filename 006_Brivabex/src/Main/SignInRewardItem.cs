/*
 * One day cell of the sign-in calendar, built on ItemWidget. Initialize names the cell after its
 * day, tints today's frames, sets the day text and the passed and signed tags, then shows the
 * day's reward. InitializeReward can also be called on its own to show just a reward. A click
 * hands the cell itself to OnClick.
 */
using System;
using Brivabex.Protocol;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class SignInRewardItem : ItemWidget
    {
        Protocol.RewardConfig m_reward;
        GameObject m_itemPassedTag;
        GameObject m_signedTag;
        Text m_day;
        GameObject m_dayPassedTag;
        [SerializeField]
        Color m_todayColor = Color.white;

        public Action<SignInRewardItem> OnClick;

        void Awake()
        {
            m_itemPassedTag = transform.Find("Passed").gameObject;
            m_signedTag = transform.Find("Signed").gameObject;
            var date = transform.Find("Day");
            m_day = date.Find("Text").GetComponent<Text>();
            m_dayPassedTag = date.Find("Passed").gameObject;
        }

        public void Initialize(SignInWindow window, SignInDirector.SignInData data)
        {
            // The GameObject is named after the day number, e.g. "15" for the 15th.
            name = data.Time.Day.ToString();
            gameObject.SetActive(true);
            if (data.Today)
            {
                transform.Find("Frame").GetComponent<Image>().color = m_todayColor;
                transform.Find("Day/Frame").GetComponent<Image>().color = m_todayColor;
            }
            Day = data.Time.Day.ToString();
            Passed = data.Passed;
            Signed = data.Signed;
            InitializeReward(window, data.Config);
        }
        
        public void InitializeReward(SignInWindow window, Protocol.RewardConfig reward)
        {
            gameObject.SetActive(true);
            m_reward = reward;
            // Only the first item is shown, and currencies are used only when there are no items;
            // a reward with two items and a currency shows the first item. A reward with neither
            // leaves the base widget uninitialized.
            if (reward.Items != null && reward.Items.Length > 0)
            {
                Initialize(ItemType.Item, reward.Items[0].Id, reward.Items[0].Amount);
            }
            else if (reward.Currencies != null && reward.Currencies.Length > 0)
            {
                Initialize(ItemType.Currency, reward.Currencies[0].Id.ToString(), reward.Currencies[0].Amount);
            }
        }

        public void Event_OnClickItem()
        {
            if (OnClick != null)
            {
                OnClick(this);
            }
        }

        public string Day
        {
            set { m_day.text = value; }
        }

        public bool Signed
        {
            // Signed reads back the tag's own active state, so the tag is the only stored copy of
            // that flag.
            get { return m_signedTag.activeSelf; }
            set { m_signedTag.SetActive(value); }
        }

        public bool Passed
        {
            set
            {
                // Passed switches the passed tag on the reward and on the day label together.
                m_itemPassedTag.SetActive(value); 
                m_dayPassedTag.SetActive(value); 
            }
        }

        public Protocol.RewardConfig Reward
        {
            get { return m_reward; }
        }
    }
}
