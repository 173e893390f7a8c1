/*
 * Builds the monthly sign-in calendar and handles the sign button. Start creates one SignInData
 * per day of the current server month and pairs each continuous-sign milestone with its reward. It
 * hands both to the window along with the streak count and whether today is already signed. Sign
 * checks the request against the local player first, then sends it and reports the server's answer
 * back to the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using Brivabex.UI;

namespace Brivabex.Main
{
    class SignInDirector : CoroutineDirector
    {
        public class SignInData
        {
            public readonly DateTime Time;
            public readonly RewardConfig Config;
            public readonly bool Passed;
            public readonly bool Signed;
            public readonly bool Today;

            public SignInData(DateTime time, RewardConfig config, bool passed, bool signed, bool today)
            {
                Time = time;
                Config = config;
                Passed = passed;
                Signed = signed;
                Today = today;
            }
        }

        SignInWindow m_window;

        void Start()
        {
            m_window = (SignInWindow)Window;

            var dataList = new List<SignInData>();

            var config = DataConfig.User.SignIn.FindCurrentSegment();
            // Dates are taken in server reset time, so both the month and today come from the
            // server's day rather than the device clock.
            var now = ServerTimeHelper.ToServerResetTime(ServerTimeHelper.UtcNow);
            var firstDay = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
            // One entry per calendar day, e.g. 30 entries for a 30-day month; a day with no
            // configured reward stops the whole build with an exception.
            for (int i = 0, c = DateTime.DaysInMonth(firstDay.Year, firstDay.Month); i < c; i++)
            {
                var date = firstDay.AddDays(i);
                var reward = config.FindEveryDayReward(date);
                if (reward == null)
                {
                    throw new ArgumentNullException("Reward " + date);
                }
                var signed = AppRuntime.User.Entity.Player.IsSignIn(date);
                // A day counts as passed when it is signed or earlier than today. E.g. on the 15th
                // an unsigned 10th is passed but not signed, while today stays unpassed until it
                // is signed.
                var passed = signed || date.Day < now.Day;
                var isToday = now.Day == date.Day;
                var data = new SignInData(date, reward, passed, signed, isToday);
                dataList.Add(data);
            }

            // Yields a reward array parallel to config.ContinuousSigns, with one FindElement
            // lookup by RewardId per milestone.
            var continousSigns = config.ContinuousSigns
                .Select((config1) => new {config = config1, reward = config.Rewards.FindElement(config1.RewardId)})
                .Select((a) => a.reward).ToArray();

            m_window.Initialize(config.ContinuousSigns, continousSigns, dataList, AppRuntime.User.Entity.Player.ContinuousSignCount, AppRuntime.User.Entity.Player.IsSignIn(now.Date));
            m_window.OnClickSign += () => { CreateCoroutine(Sign()); };
            m_window.OnDisposing += End;
        }

        IEnumerator Sign()
        {
            var request = new SignIn();
            // The local player model checks the request first; only an Ok result sends it to the
            // server, and any other result ends the coroutine without a message.
            var result = AppRuntime.User.Entity.Player.SignIn(request);
            if (result.R == SignedInEvent.Result.Ok)
            {
                var sign = AppRuntime.User.SignIn(request);
                yield return sign;
                var response = (SignedInEvent) sign.ResponseMessage;
                if (response.R == SignedInEvent.Result.Ok)
                {
                    m_window.SignSuccess(response.ContinuousSignInCount.Value);
                }
                else
                {
                    // A server rejection shows the string table entry named after the result value
                    // and waits for the box to close.
                    yield return MessageBox.Show(AppRuntime.StringTable["SignedInEvent.Result." + response.R], PopupBox.Button.Ok);
                }
            }
        }
    }
}
