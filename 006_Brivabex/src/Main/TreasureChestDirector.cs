/*
 * Drives the treasure chest window: it fills it from the user's treasure slots and diamond count,
 * turns the window's unlock events into coroutines, and refreshes the price of chests being opened
 * once per second. Starting and completing an unlock each check the request against the local
 * package first. The server is asked only when that check returns Ok, and its reply then decides
 * what the UI shows. A slot's diamond price is derived from its remaining open time, and the
 * director ends when the window disposes.
 */
using System.Linq;
using System.Collections;
using Brivabex.Protocol.Messages;
using Brivabex.App;
using Brivabex.Users;
using Brivabex.UI;
using Brivabex.Protocol.Utils;
using System.Collections.Generic;
using DG.Tweening;

namespace Brivabex.Main
{
    class TreasureChestDirector : App.CoroutineDirector
    {
        private TreasureChestWindow m_window;

        public static TreasureChestDirector Create()
        {
            var director = App.GameDirector.Create<TreasureChestDirector>();
            return director;
        }

        private void Start()
        {
            var player = App.AppRuntime.User.Entity.Player;

            // The director's Window must be a TreasureChestWindow; any other type makes this cast
            // throw.
            m_window = (TreasureChestWindow)Window;
            m_window.Initialize(App.AppRuntime.User.Entity.Package.TreasureSlots, (uint)player.Diamonds);

            m_window.OnStartUnlockTreasure += (index) => CreateCoroutine(StartUnlockTreasure(index));
            m_window.OnUnlockCompleteTreasure += (index, useDiamonds) => CreateCoroutine(UnlockCompleteTreasure(index, useDiamonds));
            m_window.OnUnlockIncompleteTreasure += UnlockIncompleteTreasure;
            // Ends the director when the window is disposed.
            m_window.OnDisposing += End;

            // Runs UpdateTreasureSlots at once and then every second; it is invoked by name, so
            // renaming that method stops the refresh without a compile error.
            InvokeRepeating("UpdateTreasureSlots", 0, 1.0f);
        }

        private IEnumerator StartUnlockTreasure(uint index)
        {
            // Local check first; only an Ok result leads to a server request.
            var response = App.AppRuntime.User.Entity.Package.StartOpenTreasure(new StartOpenTreasure
            {
                SlotIndex = index
            });

            if (response.R == TreasureOpenStartedEvent.Result.Ok)
            {
                var request = App.AppRuntime.User.StartOpenTreasure(index);
                yield return request;
                // The server reply replaces the local result, so a server refusal falls into the
                // error branches below.
                response = (TreasureOpenStartedEvent)request.ResponseMessage;
            }

            if (response.R == TreasureOpenStartedEvent.Result.Ok)
            {
                m_window.RefreshUI(App.AppRuntime.User.Entity.Package.TreasureSlots);
            }
            else if (response.R == TreasureOpenStartedEvent.Result.LackCases)
            {
                // LackCases offers to pay instead: the tips window shows the localized reason with
                // the diamond price for the slot.
                var message = App.AppRuntime.StringTable[string.Format("TreasureOpenStartedEvent.Result.{0}", response.R)];
                var diamonds = CalculateOpenTreasureDiamonds(index);
                m_window.ShowTipsWindow(message, true, diamonds.ToString());
            }
            else
            {
                // Other results show a message looked up by the result's name, such as
                // TreasureOpenStartedEvent.Result. followed by the enum value, and wait for Ok.
                var message = App.AppRuntime.StringTable[string.Format("TreasureOpenStartedEvent.Result.{0}", response.R)];
                yield return MessageBox.Show(message, PopupBox.Button.Ok);
            }
        }

        private void UnlockIncompleteTreasure(uint index)
        {
            // Tapping a chest that is still opening offers to finish it for the price of the time
            // left.
            m_window.ShowUseDiamondsPanel(CalculateOpenTreasureDiamonds(index));
        }
            
        private IEnumerator UnlockCompleteTreasure(uint index, bool useDiamonds)
        {
            // Local check with the same slot and diamond choice; only an Ok result reaches the
            // server.
            var response = App.AppRuntime.User.Entity.Package.CompleteOpenTreasure(new CompleteOpenTreasure
            {
                SlotIndex = index,
                UseDiamonds = useDiamonds
            }, true, true);

            if (response.R == TreasureOpenCompletedEvent.Result.Ok)
            {
                var request = App.AppRuntime.User.CompleteOpenTreasure(index, useDiamonds);
                yield return request;
                response = (TreasureOpenCompletedEvent)request.ResponseMessage;
            }

            if (response.R == TreasureOpenCompletedEvent.Result.Ok)
            {
                m_window.RefreshUI(App.AppRuntime.User.Entity.Package.TreasureSlots);
                // The rewards shown come from the item events in the server reply, not from the
                // local check.
                m_window.OpenTreasureWindow(response.ItemsIncreased.ItemsIncreased);
            }
            else
            {
                var message = App.AppRuntime.StringTable[string.Format("TreasureOpenCompletedEvent.Result.{0}", response.R)];
                yield return MessageBox.Show(message, PopupBox.Button.Ok);
            }
        }

        private void UpdateTreasureSlots()
        {
            // Only slots with an open in progress are updated each second; idle slots keep the
            // price shown at start.
            var startedSlots = App.AppRuntime.User.Entity.Package.TreasureSlots.Where(s => s.IsOpenStarted);
            foreach (var slot in startedSlots)
            {
                m_window.UpdateSlot(slot, slot.Index, CalculateOpenTreasureDiamonds(slot.Index));
            }
        }

        private uint CalculateOpenTreasureDiamonds(uint index)
        {
            // First throws if no slot has this index, so callers must pass an existing slot index.
            var slot = App.AppRuntime.User.Entity.Package.TreasureSlots.First(s => s.Index == index);
            // Time is in milliseconds: a running open uses completion time minus server now,
            // otherwise the full template time, for example 30 minutes gives 30 * 60000 = 1800000.
            var remainTime = slot.IsOpenStarted ?
                (slot.CompleteOpenTime.Value - ServerTimeHelper.TimestampNow) :
                slot.TreasureTemplate.OpenMinutes * 60000;
            var diamonds = Protocol.DataConfig.UserItems.CalculateOpenTreasureDiamonds(remainTime);
            return diamonds;
        }
    }
}
