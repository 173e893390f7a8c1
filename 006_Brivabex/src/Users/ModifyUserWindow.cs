/*
 * Builds a window whose controls collect values for changing the current user's account. Its
 * button handlers only raise events, so a listener must read the public controls and apply the
 * changes. Awake calls Bind, which finds each child control by its path, sets default text, and
 * fills the item, tier, mission group and mission slot dropdowns from DataConfig. The tier
 * dropdown drives the cups controls through UpdateCupsDropDown, which keeps m_cupsMaxCount for
 * clamping typed counts, and the mission group dropdown refills the mission count dropdown.
 * Event_OnClickSetLadderTier is the one handler that passes a value: it turns the cups controls
 * into a count string.
 */
#region Using Directives

using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Users;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using LadderTournamentConfig = Brivabex.Protocol.Users.LadderTournamentConfig;

#endregion

namespace Brivabex.Users
{
    public class ModifyUserWindow : UI.Window
    {
        /// <summary>
        /// Each event is raised by its matching Event_ method and carries no values, except
        /// OnClickSetLadderTier, whose string is the chosen cup count.
        /// </summary>
        public event Action OnClickUnlockCharacters;
        public event Action OnClickResetTutorial;
        public event Action OnClickCompleteCatTutorial;
        public event Action OnClickCompleteMouseTutorial;
        public event Action OnClickComplete3v3Tutorial;
        public event Action OnClickIncreaseResources;
        public event Action OnClickIncreaseItem;
        public event Action<string> OnClickSetLadderTier;
        public event Action OnClickSetSignInDate;
        public event Action OnClickResetEverydayMission;
        public event Action OnClickSetEverydayMission;
        public event Action OnClickUnlockRunes;

        /// <summary>
        /// Controls are assigned once in Bind and are public so event listeners can read the
        /// entered values; they stay null until Awake has run.
        /// </summary>
        public Text Server { get; private set; }
        public InputField Gold { get; private set; }
        public InputField Diamond { get; private set; }
        public InputField Exp { get; private set; }
        public Dropdown ItemId { get; private set; }
        public InputField ItemCount { get; private set; }
        public Dropdown Tier { get; private set; }
        public Dropdown Cups { get; private set; }
        public InputField CupsCount { get; private set;}
        public Text CupsMaxCount { get; private set; }
        public InputField SignInMonth { get; private set; }
        public InputField SignInDay { get; private set; }
        public Dropdown MissionGroupId { get; private set; }
        public Dropdown MissionSlot { get; private set; }
        public Dropdown MissionCount { get; private set; }

        private void Awake()
        {
            Bind();
        }

        /// <summary>
        /// Finds every control with transform.Find by its child path, so renaming or moving a child
        /// makes the GetComponent call on the null result throw. The cups controls must be found
        /// before UpdateCupsDropDown runs, because it shows, hides and fills them.
        /// </summary>
        private void Bind()
        {
            Server = transform.Find("ServerName_Label").GetComponent<Text>();

            Gold = transform.Find("Gold_InputField").GetComponent<InputField>();
            Gold.text = "1000";
            Diamond = transform.Find("Diamond_InputField").GetComponent<InputField>();
            Diamond.text = "1000";
            Exp = transform.Find("Exp_InputField").GetComponent<InputField>();
            Exp.text = "0";

            ItemId = transform.Find("ItemId_DropDown").GetComponent<Dropdown>();
            ItemCount = transform.Find("ItemCount_InputField").GetComponent<InputField>();
            ItemCount.text = "1";

            Tier = transform.Find("Tier_DropDown").GetComponent<Dropdown>();
            Cups = transform.Find("Cups_DropDown").GetComponent<Dropdown>();
            CupsCount = transform.Find("Cups_InputField").GetComponent<InputField>();
            CupsCount.text = "1";
            CupsMaxCount = transform.Find("Cups_MaxCount").GetComponent<Text>();

            InitItemIdDropDown();
            InitTierDropDown();
            InitCupsCount();
            // Starts the cups controls in the Bronze state, which hides all of them.
            UpdateCupsDropDown(LadderTier.Bronze.ToString());

            SignInMonth = transform.Find("SignInDate_InputField/Month").GetComponent<InputField>();
            // Sign-in date fields start at today's month and day from the local clock.
            SignInMonth.text = DateTime.Now.Month.ToString();
            SignInDay = transform.Find("SignInDate_InputField/Day").GetComponent<InputField>();
            SignInDay.text = DateTime.Now.Day.ToString();

            MissionGroupId = transform.Find("EverydayMission/GroupId/DropDown").GetComponent<Dropdown>();
            MissionSlot = transform.Find("EverydayMission/Slot/DropDown").GetComponent<Dropdown>();
            MissionCount = transform.Find("EverydayMission/Count/DropDown").GetComponent<Dropdown>();

            // The mission count dropdown is not filled here; the group dropdown's listener fills
            // it when a group is chosen.
            InitMissionGroupIdDropDown();
            InitMissionSlotDropDown();
        }

        /// <summary>
        /// Lists every configured item id in config order; the config must hold at least one item,
        /// since the caption is taken from index 0.
        /// </summary>
        private void InitItemIdDropDown()
        {
            ItemId.ClearOptions();
            List<string> itemIdList = DataConfig.UserItems.Items.GetElements().Select(i => i.Id).ToList();
            ItemId.AddOptions(itemIdList);
            ItemId.captionText.text = itemIdList[0];
        }

        /// <summary>
        /// Options are the LadderTier names in declaration order, and the listener maps a selected
        /// index back to its name so the cups controls follow the chosen tier.
        /// </summary>
        private void InitTierDropDown()
        {
            Tier.ClearOptions();
            string[] tiers = Enum.GetNames(typeof(LadderTier));
            Tier.AddOptions(tiers.ToList());
            Tier.captionText.text = tiers[0];
            Tier.onValueChanged.AddListener((i) =>
                {
                    string name = Tier.options[i].text;
                    UpdateCupsDropDown(name);
                });
        }

        /// <summary>
        /// Keeps the typed cup count within 1 to m_cupsMaxCount. With a maximum of 12, typing 0
        /// becomes 1, 20 becomes 12 and 7 stays 7. Text that is not an integer makes
        /// Convert.ToInt32 throw, and the field is cleared to empty.
        /// </summary>
        private void InitCupsCount()
        {
            CupsCount.onValueChanged.AddListener((str) =>
                {
                    try
                    {
                        int result = Convert.ToInt32(str);
                        if (result == 0)
                        {
                            CupsCount.text = "1";
                        }
                        else
                        {
                            CupsCount.text = Convert.ToInt32(str) > m_cupsMaxCount ? m_cupsMaxCount.ToString() : str;
                        }
                    }
                    catch
                    {
                        CupsCount.text = string.Empty;
                    }
                });
        }

        /// <summary>
        /// Chooses one of three cups layouts for the named tier. Bronze hides every cups control
        /// and returns, leaving m_cupsMaxCount unchanged. Other tiers read their Cups count from
        /// the tier template: a count of at most s_cups.Length (five) shows the star dropdown, and
        /// a larger count shows the numeric input with its maximum label.
        /// </summary>
        private void UpdateCupsDropDown(string tierName)
        {
            if (tierName == LadderTier.Bronze.ToString())
            {
                CupsCount.gameObject.SetActive(false);
                CupsMaxCount.gameObject.SetActive(false);
                Cups.gameObject.SetActive(false);
                Cups.captionText.text = "'Bronze0'无星";
                return;
            }
            // Enum.Parse turns the dropdown text back into a LadderTier, so the option text must
            // stay an exact enum name.
            LadderTournamentConfig.TierTemplate tier =
                DataConfig.User.LadderTournament.Tiers.FindElement((LadderTier)Enum.Parse(typeof(LadderTier), tierName));
            m_cupsMaxCount = tier.Cups;
            if (m_cupsMaxCount <= s_cups.Length)
            {
                CupsCount.gameObject.SetActive(false);
                CupsMaxCount.gameObject.SetActive(false);
                Cups.gameObject.SetActive(true);
                Cups.ClearOptions();
                List<string> cups = new List<string>();
                // Takes the first m_cupsMaxCount star strings, so a tier with 3 cups offers one to
                // three stars; option index i therefore means i + 1 cups.
                for (int i = 0; i < m_cupsMaxCount; ++i)
                {
                    cups.Add(s_cups[i]);
                }
                Cups.AddOptions(cups);
                Cups.captionText.text = cups[0];
            }
            else
            {
                Cups.gameObject.SetActive(false);
                CupsCount.gameObject.SetActive(true);
                CupsMaxCount.gameObject.SetActive(true);
                // The label shows the maximum that the CupsCount listener clamps to.
                CupsMaxCount.text = string.Format("最多{0}颗", m_cupsMaxCount);
            }
        }

        /// <summary>
        /// Flattens every mission group of every group list into one list of ids, in config order;
        /// at least one group is needed for the caption at index 0.
        /// </summary>
        private void InitMissionGroupIdDropDown()
        {
            MissionGroupId.ClearOptions();
            List<string> missionGroupIds = DataConfig.User.Missions.EveryDayMission.MissionGroupLists.SelectMany(mgl => mgl.MissionGroups, (mgl, mg) => mg.Id).ToList();
            MissionGroupId.AddOptions(missionGroupIds);
            MissionGroupId.captionText.text = missionGroupIds[0];
            MissionGroupId.onValueChanged.AddListener((i) =>
                {
                    string groupId = MissionGroupId.options[i].text;
                    UpdateMissionCountDropDown(groupId);
                });
        }

        /// <summary>
        /// Adds slot numbers from 0 to EveryDayMissionCount - 1 straight into the options list, so
        /// a count of 3 gives 0, 1 and 2; with a count of 0 the list stays empty while the caption
        /// still reads 0.
        /// </summary>
        private void InitMissionSlotDropDown()
        {
            MissionSlot.ClearOptions();
            uint count = DataConfig.User.Missions.EveryDayMission.EveryDayMissionCount;
            for (int i = 0; i < count; i++)
            {
                MissionSlot.options.Add(new Dropdown.OptionData() { text = i.ToString() });
            }
            MissionSlot.captionText.text = "0";
        }

        /// <summary>
        /// Looks up the group's mission for the player's current level, which must be a
        /// CountMission or the cast throws. It offers counts from 0 through that mission's Count
        /// inclusive, so a Count of 5 gives six options.
        /// </summary>
        public void UpdateMissionCountDropDown(string groupId)
        {
            MissionCount.ClearOptions();
            uint count = ((CountMission)DataConfig.User.Missions.EveryDayMission.FindMissionGroup(groupId).GetCurrentLevelMission(AppRuntime.User.Entity.Player.Level)).Count;
            for (int i = 0; i <= count; i++)
            {
                MissionCount.options.Add(new Dropdown.OptionData() { text = i.ToString() });
            }
            MissionCount.captionText.text = "0";
        }

        /// <summary>
        /// Each Event_ method raises its event only when it has subscribers, so a click with no
        /// listener does nothing.
        /// </summary>
        public void Event_OnClickUnlockCharacters()
        {
            if (OnClickUnlockCharacters != null)
            {
                OnClickUnlockCharacters();
            }
        }

        public void Event_OnClickResetTutorial()
        {
            if (OnClickResetTutorial != null)
            {
                OnClickResetTutorial();
            }
        }

        public void Event_OnClickCompleteCatTutorial()
        {
            if (OnClickCompleteCatTutorial != null)
            {
                OnClickCompleteCatTutorial();
            }
        }

        public void Event_OnClickCompleteMouseTutorial()
        {
            if (OnClickCompleteMouseTutorial != null)
            {
                OnClickCompleteMouseTutorial();
            }
        }

        public void Event_OnClickComplete3v3Tutorial()
        {
            if (OnClickComplete3v3Tutorial != null)
            {
                OnClickComplete3v3Tutorial();
            }
        }

        public void Event_OnClickIncreaseResources()
        {
            if (OnClickIncreaseResources != null)
            {
                OnClickIncreaseResources();
            }
        }

        public void Event_OnClickIncreaseItem()
        {
            if (OnClickIncreaseItem != null)
            {
                OnClickIncreaseItem();
            }
        }

        /// <summary>
        /// Builds the cup count string. Bronze sends 0, and the star dropdown sends its index plus
        /// one, so the third option (three stars) sends 3. The numeric input sends its text as
        /// typed, which can be empty after non-numeric input.
        /// </summary>
        public void Event_OnClickSetLadderTier()
        {
            if (OnClickSetLadderTier != null)
            {
                // Cups is never active for Bronze, because UpdateCupsDropDown hides it, so Bronze
                // is also matched here by tier name.
                if (Cups.IsActive() || Tier.options[Tier.value].text == LadderTier.Bronze.ToString())
                {
                    string name = Tier.options[Tier.value].text;
                    if (name == LadderTier.Bronze.ToString())
                    {
                        OnClickSetLadderTier("0");
                    }
                    else
                    {
                        OnClickSetLadderTier((Cups.value + 1).ToString());
                    }
                }
                else
                {
                    OnClickSetLadderTier(CupsCount.text);
                }
            }
        }

        public void Event_OnClickSetSignInDate()
        {
            if (OnClickSetSignInDate != null)
            {
                OnClickSetSignInDate();
            }
        }

        public void Event_OnClickSetEveryDayMission()
        {
            if (OnClickSetEverydayMission != null)
            {
                OnClickSetEverydayMission();
            }
        }

        public void Event_OnClickResetEveryDayMission()
        {
            if (OnClickResetEverydayMission != null)
            {
                OnClickResetEverydayMission();
            }
        }

        public void Event_OnClickUnlockRunes()
        {
            if (OnClickUnlockRunes != null)
            {
                OnClickUnlockRunes();
            }
        }

        /// <summary>
        /// Server is assigned in Bind, so this must be called after Awake.
        /// </summary>
        public void SetServerAddress(string serverAddress)
        {
            Server.text = serverAddress;
        }

        /// <summary>
        /// Maximum cups of the last non-Bronze tier shown; only the CupsCount listener reads it.
        /// </summary>
        private uint m_cupsMaxCount;

        /// <summary>
        /// Its length of five is the cutoff between the star dropdown and the numeric cups input.
        /// </summary>
        private static readonly string[] s_cups = new string[] { "★", "★★", "★★★", "★★★★", "★★★★★"};
    }
}
