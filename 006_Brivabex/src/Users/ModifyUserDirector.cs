/*
 * Drives a developer window for changing a logged-in user's data on the server. Awake wires each
 * window button to a handler and fills the server field from the login prefab. It then subscribes
 * to the platform channel's login and starts that login. When the channel reports a login, the
 * director connects to the chosen server and refreshes the mission dropdown. Each button handler
 * first checks IsLogin and then runs a coroutine that sends one request and shows a tip box. The
 * item and mission handlers first apply the change to the local entity and send it to the server
 * only when that local step succeeds.
 */
using System;
using System.Collections;
using Brivabex.App;
using Brivabex.Platforms;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using Brivabex.Bundles;
using Brivabex.Login;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using UnityObject = UnityEngine.Object;

namespace Brivabex.Users
{
    [EntryDirector]
    public class ModifyUserDirector : CoroutineDirector
    {
        protected override void Awake()
        {
            base.Awake();
            // The cast throws InvalidCastException if this director is attached to any other
            // window type.
            m_wnd = (ModifyUserWindow)Window;
            m_wnd.OnClickUnlockCharacters += OnClickUnlockCharacters;
            m_wnd.OnClickResetTutorial+= OnClickResetTutorial;
            m_wnd.OnClickCompleteCatTutorial += OnClickCompleteCatTutorial;
            m_wnd.OnClickCompleteMouseTutorial += OnClickCompleteMouseTutorial;
            m_wnd.OnClickComplete3v3Tutorial += OnClickComplete3v3Tutorial;
            m_wnd.OnClickIncreaseResources += OnClickIncreaseResources;
            m_wnd.OnClickIncreaseItem += OnClickIncreaseItem;
            m_wnd.OnClickSetLadderTier += OnClickSetLadderTier;
            m_wnd.OnClickSetSignInDate += OnClickSetSignInDate;
            m_wnd.OnClickSetEverydayMission += OnClickSetEverydayMission;
            m_wnd.OnClickResetEverydayMission += OnClickResetEverydayMission;
            m_wnd.OnClickUnlockRunes += OnClickUnlockRunes;


            // The prefab reference is released as soon as a random server address has been copied
            // into the editable field.
            using (AssetRef<LoginDirector> director = AppRuntime.AssetDepot.Load<LoginDirector>("Prefabs/Directors/LoginDirector.prefab"))
            {
                m_wnd.Server.text = director.Asset.GetRandomServerAddress();
            }

            IChannel channel = AppRuntime.Platform.Channel;
            // The handler is subscribed before Login is called, so the callback is caught even if
            // the channel raises it during that call.
            channel.OnLogin += OnLogin;
            AppRuntime.Platform.Channel.Login();
        }

        protected override void OnDispose()
        {
            IChannel channel = AppRuntime.Platform.Channel;
            // Removes the handler so the shared channel no longer calls back into this disposed
            // director.
            channel.OnLogin -= OnLogin;

            base.OnDispose();
        }

        private void OnLogin(string uid, string token)
        {
            CreateCoroutine(OnLoginComplete(uid, token));
        }

        private void OnClickUnlockCharacters()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnUnlockCharacters());
            }
        }

        private void OnClickResetTutorial()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnResetTutorial());
            }
        }

        private void OnClickCompleteCatTutorial()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnCompleteTutorial(true));
            }
        }

        private void OnClickCompleteMouseTutorial()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnCompleteTutorial(false));
            }
        }

        private void OnClickComplete3v3Tutorial()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnComplete3v3Tutorial());
            }
        }

        private void OnClickIncreaseResources()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnIncreaseResources());
            }
        }

        private void OnClickIncreaseItem()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnIncreaseItems());
            }
        }

        private void OnClickSetLadderTier(string cupsCount)
        {
            if (IsLogin)
            {
                CreateCoroutine(OnSetLadderTier(cupsCount));
            }
        }

        private void OnClickSetSignInDate()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnSetSignInDate());
            }
        }

        private void OnClickSetEverydayMission()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnSetEverydayMission());
            }
        }

        private void OnClickResetEverydayMission()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnDevResetEverydayMission());
            }
        }

        private void OnClickUnlockRunes()
        {
            if (IsLogin)
            {
                CreateCoroutine(OnUnlockRunes());
            }
        }

        private IEnumerator OnLoginComplete(string uid, string token)
        {
            IEnumerator login = LoginDirector.LoginServer(m_wnd.Server.text, uid, token);
            // Waits for the server login to finish before refreshing the mission counts for the
            // group currently shown in the dropdown.
            yield return CreateCoroutine(login);
            m_wnd.UpdateMissionCountDropDown(m_wnd.MissionGroupId.captionText.text);
        }

        private IEnumerator OnUnlockCharacters()
        {
            IRequest request = AppRuntime.User.UnlockAllCharacters();
            yield return request;
            yield return TipsBox.Show("UnlockCharacters Ok.");
        }

        private IEnumerator OnResetTutorial()
        {
            // All three arguments are false here. The single-tutorial handlers below pass true in
            // one slot and null in the others.
            IRequest request = AppRuntime.User.ResetBattleTutorialProgress(false, false, false);
            yield return request;
            yield return TipsBox.Show("ResetTutorial Ok.");
        }

        private IEnumerator OnCompleteTutorial(bool isCat)
        {
            // Cat passes true in the first slot and mouse in the second. The 3v3 handler uses the
            // third slot.
            IRequest request = isCat ? AppRuntime.User.ResetBattleTutorialProgress(true, null, null) :
                AppRuntime.User.ResetBattleTutorialProgress(null, true, null);
            yield return request;
            yield return TipsBox.Show("CompleteTutorial Ok.");
        }

        private IEnumerator OnComplete3v3Tutorial()
        {
            IRequest request = AppRuntime.User.ResetBattleTutorialProgress(null, null, true);
            yield return request;
            yield return TipsBox.Show("Complete3v3Tutorial Ok.");
        }

        private IEnumerator OnIncreaseResources()
        {
            uint? gold = null;
            // An empty field becomes null and is sent as such. Text such as 500 becomes 500u,
            // while non-numeric or negative text throws from Convert.ToUInt32 and ends the
            // coroutine before anything is sent.
            if (!string.IsNullOrEmpty(m_wnd.Gold.text))
            {
                gold = Convert.ToUInt32(m_wnd.Gold.text);
            }

            uint? diamond = null;
            if (!string.IsNullOrEmpty(m_wnd.Diamond.text))
            {
                diamond = Convert.ToUInt32(m_wnd.Diamond.text);
            }

            uint? exp = null;
            if (!string.IsNullOrEmpty(m_wnd.Exp.text))
            {
                exp = Convert.ToUInt32(m_wnd.Exp.text);
            }

            IRequest request = AppRuntime.User.IncreaseResources(gold, diamond, exp);
            yield return request;
            yield return TipsBox.Show("IncreaseResources Ok.");
        }
   
        private IEnumerator OnIncreaseItems()
        {
            string itemId   = m_wnd.ItemId.captionText.text;
            // An empty or non-numeric count throws a FormatException here.
            uint   count    = Convert.ToUInt32(m_wnd.ItemCount.text);

            var msg = new IncreaseDevItems
            {
                ItemId = itemId,
                Count = count
            };

            // The change is applied to the local package first. The server request is sent only if
            // that succeeds, and its response then replaces e, so the tip shows the server's
            // result.
            DevItemsIncreasedEvent e = AppRuntime.User.Entity.Package.IncreaseDevItems(msg);
            if (e.R == DevItemsIncreasedEvent.Result.Ok)
            {
                IRequest request = AppRuntime.User.IncreaseDevItems(msg);
                yield return request;
                e = (DevItemsIncreasedEvent)request.ResponseMessage;
            }

            if (e.R == DevItemsIncreasedEvent.Result.Ok)
            {
                yield return TipsBox.Show("IncreaseItems Ok.");
            }
            else
            {
                yield return TipsBox.Show(e.R.ToString());
            }
        }

        private IEnumerator OnSetLadderTier(string cupsCount)
        {
            string tier = m_wnd.Tier.captionText.text;

            // Empty input is rejected with a tip before any conversion or request.
            if (string.IsNullOrEmpty(cupsCount))
            {
                yield return TipsBox.Show("InvalidCupsCount.");
                yield break;
            }

            var msg = new SetLadderTier
            {
                Cups = Convert.ToUInt32(cupsCount),
                Tier = (LadderTier)Enum.Parse(typeof(LadderTier), tier)
            };
            IRequest request = AppRuntime.User.SetLadderTier(msg);
            yield return request;

            LadderTierSetEvent e = (LadderTierSetEvent)request.ResponseMessage;
            if (e.R == LadderTierSetEvent.Result.Ok)
            {
                yield return TipsBox.Show("SetLadderTier Ok.");
            }
            else
            {
                yield return TipsBox.Show(e.R.ToString());
            }
        }

        private IEnumerator OnSetSignInDate()
        {
            string month = m_wnd.SignInMonth.text;
            string day = m_wnd.SignInDay.text;

            // The current year is joined with the two fields, so month 3 and day 15 give
            // year.3.15. That text is parsed with the current culture, and an invalid result shows
            // a tip and stops.
            string dateText = string.Format("{0}.{1}.{2}", DateTime.Now.Year, month, day);
            DateTime dateTime;
            if (!DateTime.TryParse(dateText, out dateTime))
            {
                yield return TipsBox.Show("Invalid SignInDate.");
                yield break;
            }

            // SpecifyKind only relabels the parsed local midnight as UTC without shifting it, so
            // the timestamp is taken from midnight of that date as UTC.
            long date = ServerTimeHelper.ToTimestamp(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc));

            var msg = new SetSignInDay
            {
                Date = date
            };
            IRequest request = AppRuntime.User.SetSignInDay(msg);
            yield return request;

            SignInDaySetEvent e = (SignInDaySetEvent)request.ResponseMessage;
            if (e.R == SignInDaySetEvent.Result.Ok)
            {
                yield return TipsBox.Show("Set SignInDate Ok.");
            }
            else
            {
                yield return TipsBox.Show(e.R.ToString());
            }
        }

        private IEnumerator OnSetEverydayMission()
        {
            var mission = new Protocol.Messages.MissionSnapshot.Mission
            {
                GroupId = m_wnd.MissionGroupId.captionText.text,
                Level = AppRuntime.User.Entity.Player.Level,
                Slot = Convert.ToUInt32(m_wnd.MissionSlot.captionText.text),
                Count = Convert.ToUInt32(m_wnd.MissionCount.captionText.text),
            };

            var msg = new SetEveryDayMission
                {
                    Mission = mission,
                };

            // Applied to the local missions first. The request is sent only when that succeeds,
            // and its response result then decides which tip is shown.
            EveryDayMissionSetEvent e = AppRuntime.User.Entity.Missions.SetEveryDayMission(msg);

            if (e.R == EveryDayMissionSetEvent.Result.Ok)
            {
                IRequest request = AppRuntime.User.SetEveryDayMission(msg);
                yield return request;
                e = (EveryDayMissionSetEvent)request.ResponseMessage;
            }

            if (e.R == EveryDayMissionSetEvent.Result.Ok)
            {
                yield return TipsBox.Show("Set everyday mission Ok.");
            }
            else
            {
                yield return TipsBox.Show(e.R.ToString());
            }

        }

        private IEnumerator OnDevResetEverydayMission()
        {
             IRequest request = AppRuntime.User.DevResetEveryDayMission(new DevResetEveryDayMission());
             yield return request;
             yield return TipsBox.Show("DevReset EveryDay Mission Ok.");
        }

        private IEnumerator OnUnlockRunes()
        {
            IRequest request = AppRuntime.User.DevUnlockAllRunes(new DevUnlockAllRunes());
            yield return request;
            yield return TipsBox.Show("Dev Unlock Runes Ok.");
        }

        /// <summary>
        /// Reading this property has a side effect: when no user exists it shows the login tip,
        /// without waiting for it, and returns false.
        /// </summary>
        private bool IsLogin
        {
            get
            {
                if(AppRuntime.User == null)
                {
                    TipsBox.Show("Please Login.");
                    return false;
                }
                return true;
            }
        }

        private ModifyUserWindow m_wnd;
    }
}
