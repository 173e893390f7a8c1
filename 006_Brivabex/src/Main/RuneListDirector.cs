/*
 * Controls the rune list window, which has two modes. Initialize(page, slot) lists the runes of
 * that slot's type, marks those already placed on the page, and rewrites the slot when one is
 * picked. Initialize() lists all cat and mouse runes side by side for management only. Both modes
 * send unlock and upgrade clicks to confirmation boxes that start coroutines. Each coroutine first
 * runs the operation on the local rune entity, sends the request only if that succeeds, and
 * refreshes the window entry after the server replies Ok. A successful page update sets
 * RuneChanged and disposes the window, which ends the director through the OnDisposing handler
 * wired in Awake.
 */
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using Brivabex.Users;
using Brivabex.UI;
using Brivabex.Utils;
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Brivabex.Main
{
    class RuneListDirector : CoroutineDirector
    {
        RuneListWindow m_window;
        uint m_currentPageIndex;

        /// <summary>
        /// Read by the opener after this director finishes; set only by a successful page update.
        /// </summary>
        public bool RuneChanged { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            m_window = (RuneListWindow)Window;
            m_window.OnDisposing += End;
        }

        public void Initialize(uint pageIndex, uint slotIndex)
        {
            m_currentPageIndex = pageIndex;
            Protocol.Users.RuneType type = DataConfig.User.Runes.RunePage.FindSlot(slotIndex).RuneType;
            // Takes every configured template of the slot's type, owned or not.
            var ownRunes = DataConfig.User.Runes.RuneList.GetElements()
                .Where(rune => rune.Type == type).Select(rune => rune.Id);
            var currentRunes = AppRuntime.User.Entity.Rune.RunePages.ElementAt((int)pageIndex).RunePageSlots;
            foreach (string rune in ownRunes)
            {
                m_window.AddRune(rune);
                // A rune counts as selected if any slot on the page holds it, whatever that slot's
                // index.
                m_window.SetRuneSelected(rune, currentRunes.Any(s => s.RuneTemplateId == rune));
            }
            // The lambda captures slotIndex, so every pick rewrites the slot that opened this
            // list.
            m_window.OnSelect += (id) => CreateCoroutine(UpdateRunePage(slotIndex, id));
            m_window.OnClickUnlock += OnClickUnlock;
            m_window.OnClickUpgrade += OnClickUpgrade;
        }

        /// <summary>
        /// This mode subscribes no OnSelect handler, so picking a rune changes no page and
        /// RuneChanged stays false.
        /// </summary>
        public void Initialize()
        {
            var catRunes = DataConfig.User.Runes.RuneList.GetElements()
                .Where(rune => rune.Type == RuneType.Cat).Select(rune => rune.Id).ToArray();
            var mouseRunes = DataConfig.User.Runes.RuneList.GetElements()
                .Where(rune => rune.Type == RuneType.Mouse).Select(rune => rune.Id).ToArray();
            // Cat runes fill the even positions and mouse runes the odd ones, with string.Empty
            // where one list is shorter. With 3 cat and 1 mouse rune the array is [c0, m0, c1, "",
            // c2, ""].
            int maxCount = Mathf.Max(catRunes.Length, mouseRunes.Length);

            string[] allRunes = new string[maxCount * 2];
            for (int i = 0; i < maxCount; ++i)
            {
                allRunes[i * 2] = i < catRunes.Length ? catRunes[i] : string.Empty;
                allRunes[i * 2 + 1] = i < mouseRunes.Length ? mouseRunes[i] : string.Empty;
            }

            foreach (string rune in allRunes)
            {
                m_window.AddRune(rune);
            }

            m_window.OnClickUnlock += OnClickUnlock;
            m_window.OnClickUpgrade += OnClickUpgrade;
        }

        private void OnClickUnlock(string id)
        {
            // FindElement's result is used without a null check, so id must name a configured
            // template.
            RuneTemplate template = DataConfig.User.Runes.RuneList.FindElement(id);
            string cost = StringHelpers.GetCostText(template.UnlockGold, null);
            string name = AppRuntime.StringTable["Runes.Name:" + id];
            MessageBox.ShowOkCancel(
                string.Format(AppRuntime.StringTable["RuneListWindow.UnlockTips"], cost, name), 
                index =>
                {
                    if (index == 0) { CreateCoroutine(UnlockRune(id)); }
                },
                AppRuntime.StringTable["RuneListWindow.UnlockTitle"]);
        }

        private void OnClickUpgrade(string id)
        {
            RuneSnapshot.Rune rune = AppRuntime.User.Entity.Rune.FindRune(id);
            // The cost is the gold for leaving the current level.
            string cost = StringHelpers.GetCostText(rune.Template.UpgradeLevelGold(rune.Level), null);
            string name = AppRuntime.StringTable["Runes.Name:" + id];
            var values = new System.Collections.Generic.List<object>();
            // The current-level values are added first, then the next-level ones, so the Improve
            // format's placeholders index them in that order.
            BaseRuneItem.GetRuneValue(values, rune.Template, rune.Level);
            BaseRuneItem.GetRuneValue(values, rune.Template, rune.Level + 1);
            string improveText = CmFormatProvider.Format(AppRuntime.StringTable["Runes.Improve:" + id], values.ToArray());
            MessageBox.ShowOkCancel(
                string.Format(AppRuntime.StringTable["RuneListWindow.UpgradeTips"], cost, name, improveText), 
                index =>
            {
                if (index == 0) { CreateCoroutine(UpgradeRune(id)); }
            },
                AppRuntime.StringTable["RuneListWindow.UpgradeTitle"]);
        }

        IEnumerator UnlockRune(string id)
        {
            Protocol.Messages.UnlockRune req = new Protocol.Messages.UnlockRune { TemplateId = id };
            // The local entity result gates the server request in the same way as the page
            // purchase. The final tip shows either the local failure or the server's reply.
            Protocol.Messages.RuneUnlockedEvent response = AppRuntime.User.Entity.Rune.UnlockRune(req);
            if (response.R == Protocol.Messages.RuneUnlockedEvent.Result.Ok)
            {
                IRequest reqest = AppRuntime.User.UnlockRune(req);
                yield return reqest;
                response = (Protocol.Messages.RuneUnlockedEvent)reqest.ResponseMessage;
                if (response.R == Protocol.Messages.RuneUnlockedEvent.Result.Ok)
                {
                    m_window.ResetRune(id);
                }
            }
            TipsBox.Show(AppRuntime.StringTable["RuneUnlockedEvent.Result." + response.R]);
        }

        IEnumerator UpgradeRune(string id)
        {
            Protocol.Messages.UpgradeRune req = new Protocol.Messages.UpgradeRune { TemplateId = id };
            // Follows the same local-check-then-send pattern as UnlockRune, using the upgrade
            // message types.
            Protocol.Messages.RuneUpgradedEvent response = AppRuntime.User.Entity.Rune.UpgradeRune(req);
            if (response.R == Protocol.Messages.RuneUpgradedEvent.Result.Ok)
            {
                IRequest reqest = AppRuntime.User.UpgradeRune(req);
                yield return reqest;
                response = (Protocol.Messages.RuneUpgradedEvent)reqest.ResponseMessage;
                if (response.R == Protocol.Messages.RuneUpgradedEvent.Result.Ok)
                {
                    m_window.ResetRune(id);
                }
            }
            TipsBox.Show(AppRuntime.StringTable["RuneUpgradedEvent.Result." + response.R]);
        }

        IEnumerator UpdateRunePage(uint index, string id)
        {
            // Copies every slot except the target index, then appends the new one, so each index
            // appears at most once. Slots {0:a, 1:b} with index 1 and id c become {0:a, 1:c}.
            RuneSnapshot.RunePageSlot finalSlot = new RuneSnapshot.RunePageSlot { Index = index, RuneTemplateId = id };
            var originalSlots = AppRuntime.User.Entity.Rune.RunePages.ElementAt((int)m_currentPageIndex).RunePageSlots;
            var finalSlots = new System.Collections.Generic.List<RuneSnapshot.RunePageSlot>();
            foreach (RuneSnapshot.RunePageSlot slot in originalSlots)
            {
                if (slot.Index != index) { finalSlots.Add(slot); }
            }
            finalSlots.Add(finalSlot);

            Protocol.Messages.UpdateRunePage req = new Protocol.Messages.UpdateRunePage
            {
                RunePageIndex = m_currentPageIndex,
                RunePageSlots = finalSlots.ToArray()
            };
            // The whole page is sent, not just the changed slot, and only after the local entity
            // accepts it.
            Protocol.Messages.RunePageUpdatedEvent response = AppRuntime.User.Entity.Rune.UpdateRunePage(req);
            if (response.R == Protocol.Messages.RunePageUpdatedEvent.Result.Ok)
            {
                IRequest reqest = AppRuntime.User.UpdateRunePage(req);
                yield return reqest;
                response = (Protocol.Messages.RunePageUpdatedEvent)reqest.ResponseMessage;
                if (response.R == Protocol.Messages.RunePageUpdatedEvent.Result.Ok)
                {
                    m_window.ResetRune(id);
                }
            }

            // On failure, the message box is awaited and the list stays open. On success the
            // window is disposed, which ends this director.
            if (response.R != Protocol.Messages.RunePageUpdatedEvent.Result.Ok)
            {
                yield return MessageBox.Show(AppRuntime.StringTable["RunePageUpdatedEvent.Result." + response.R]);
            }
            else
            {
                RuneChanged = true;
                m_window.Dispose();
            }
        }
    }
}
