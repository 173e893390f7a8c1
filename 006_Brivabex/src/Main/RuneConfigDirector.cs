/*
 * Runs the rune configuration popup. Initialize must run first: it caches the window, subscribes
 * to red point changes, and turns each window click into a coroutine. OnDispose removes the red
 * point subscription. Each handler wraps its modal step in a UIHelpers.EffectToggle that is given
 * the window's EffectEnable setter. Buying a page goes from a confirmation box to BuyNewPage,
 * which checks the local rune entity, then sends the request and adds the page to the window when
 * the server replies Ok.
 */
using Brivabex.App;
using Brivabex.Protocol;
using Brivabex.Protocol.Users;
using Brivabex.Users;
using Brivabex.UI;
using Brivabex.Utils;
using System.Collections;

namespace Brivabex.Main
{
    class RuneConfigDirector : CoroutineDirector
    {
        public RuneConfigDirector()
        {
        }

        private RuneConfigWindow m_window;
        private MainDirector.RedPointData m_redPointData;

        public void Initialize(MainDirector.RedPointData redPoint)
        {
            m_redPointData = redPoint;
            // This subscription is removed again in OnDispose.
            m_redPointData.OnRedPointChange += OnRedPointChange;

            m_window = (RuneConfigWindow)Window;
            m_window.OnClickNewPage += () => CreateCoroutine(OnClickNewPage());
            m_window.OnClickRune += (index) => CreateCoroutine(OnClickRune(index));
            m_window.OnClickRules += () => CreateCoroutine(OnClickRules());
            m_window.OnClickRuneManage += () => CreateCoroutine(OnClickRuneManage());
            // Closing the window ends this director.
            m_window.OnDisposing += End;
            // Sets the initial red point state from the "Runes" key; later changes arrive through
            // OnRedPointChange, which filters on the same key.
            m_window.ResetRedPoint(m_redPointData.Get("Runes"));
        }

        protected override void OnDispose()
        {
            m_redPointData.OnRedPointChange -= OnRedPointChange;
            base.OnDispose();
        }

        IEnumerator OnClickNewPage()
        {
            // The cost is looked up by the current page count, which is also the index the new
            // page will get: with 2 pages, the cost is for index 2.
            uint? dimondCost = DataConfig.User.Runes.RunePage.NewRunePageCost((uint)AppRuntime.User.Entity.Rune.RunePagesCount);
            string cost = StringHelpers.GetCostText(null, dimondCost);
            using (new UIHelpers.EffectToggle(b => m_window.EffectEnable = b))
            {
                yield return MessageBox.ShowOkCancel(
                    string.Format(AppRuntime.StringTable["RuneConfigWindow.BuyRunePageCost"], cost),
                    index =>
                    {
                        // Only result index 0 starts the purchase; any other result closes the box
                        // with no request.
                        if (index == 0) { CreateCoroutine(BuyNewPage()); }
                    },
                    AppRuntime.StringTable["RuneConfigWindow.BuyRunePage"]);
            }
        }

        IEnumerator OnClickRune(uint index)
        {
            RuneListDirector director = GameDirector.Create<RuneListDirector>();
            using (new UIHelpers.EffectToggle(b => m_window.EffectEnable = b))
            {
                // PageIndex is an int cast to uint here, so the window must have a real page
                // selected.
                director.Initialize((uint)m_window.PageIndex, index);
                yield return director;
                // The slots are redrawn from the user's rune data after the list director
                // finishes, whether or not anything changed.
                m_window.ResetPage();
            }
            if (director.RuneChanged)
            {
                m_window.ShowRunePageEffect();
            }
        }

        IEnumerator OnClickRules()
        {
            using (new UIHelpers.EffectToggle(b => m_window.EffectEnable = b))
            {
                yield return RulesWindow.Create(
                    AppRuntime.StringTable["RuneConfigWindow.RulesTitle"],
                    AppRuntime.StringTable["RuneConfigWindow.RulesContent"]);
            }
        }

        IEnumerator OnClickRuneManage()
        {
            using (new UIHelpers.EffectToggle(b => m_window.EffectEnable = b))
            {
                RuneListDirector director = GameDirector.Create<RuneListDirector>();
                director.Initialize();
                yield return director;
            }
        }

        void OnRedPointChange(string key, bool value)
        {
            if (key == "Runes") { m_window.ResetRedPoint(value); }
        }

        IEnumerator BuyNewPage()
        {
            // Pages are numbered from 0, so the current count is the index of the page being
            // bought.
            uint pageCount = (uint)AppRuntime.User.Entity.Rune.RunePagesCount;
            Protocol.Messages.BuyRunePage req = new Protocol.Messages.BuyRunePage
            {
                NewPageIndex = pageCount
            };
            Protocol.Messages.RunePageBoughtEvent response = AppRuntime.User.Entity.Rune.BuyRunePage(req);
            // The entity's own BuyRunePage result is checked first; the server request is sent and
            // awaited only when that result is Ok.
            if (response.R == Protocol.Messages.RunePageBoughtEvent.Result.Ok)
            {
                IRequest reqest = AppRuntime.User.BuyRunePage(req);
                yield return reqest;
                response = (Protocol.Messages.RunePageBoughtEvent)reqest.ResponseMessage;
                if (response.R == Protocol.Messages.RunePageBoughtEvent.Result.Ok)
                {
                    // pageCount was captured before the request, so the window adds the page under
                    // the index that was requested.
                    m_window.NewRunePage(pageCount);
                }
            }
            // The tip is shown on success and on failure alike, keyed by whichever result came
            // last: the local result if it failed, otherwise the server reply.
            TipsBox.Show(AppRuntime.StringTable["RunePageBoughtEvent.Result." + response.R]);
        }
    }
}
