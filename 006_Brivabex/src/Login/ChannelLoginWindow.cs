/*
 * Login window that shows only the button group for one channel and passes button clicks on to
 * callbacks set by the caller. Create loads the prefab and starts a coroutine. The coroutine makes
 * sure the UI sprite atlas is registered with the app director, waits one frame if it had to load
 * the atlas, and then activates the child named after the channel id. Each Event_ handler does
 * nothing while its callback is unset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Brivabex.Bundles;
using Brivabex.UI;
using UnityEngine.U2D;

namespace Brivabex.Login
{
    class ChannelLoginWindow : Brivabex.UI.Window
    {
        public Action OnClickQQLogin;
        public Action OnClickWXLogin;
        public Action OnClickGuestLogin;
        public Action OnClickGiantLogin;

        public static ChannelLoginWindow Create(string channelId)
        {
            var window = Brivabex.UI.Window.Load<ChannelLoginWindow>("Prefabs/UI/ChannelLoginWindow.prefab");
            window.StartCoroutine(window.ShowButton(channelId));
            return window;
        }

        IEnumerator ShowButton(string channelId)
        {
            if (!App.GameApp.Instance.AppDirector.ContainsPreloadedAtlas("UI"))
            {
                var uiAtlas = App.AppRuntime.AssetDepot.Load<SpriteAtlas>("SpriteAtlases/UI.spriteatlas");
                App.GameApp.Instance.AppDirector.AddPreloadedAtlas(uiAtlas);
                yield return null;
            }

            // The channel id must match a child path of the window. Otherwise Find returns null
            // and the next line cannot activate anything.
            var channelRoot = transform.Find(channelId);
            channelRoot.gameObject.SetActive(true);
        }

        public void Event_OnClickQQLogin()
        {
            if (OnClickQQLogin != null)
            {
                OnClickQQLogin();
            }
            
        }

        public void Event_OnClickWxLogin()
        {
            if (OnClickWXLogin != null)
            {
                OnClickWXLogin();
            }
        }

        public void Event_OnClickGuestLogin()
        {
            // While the runtime disables guest login, the guest button shows a localized tip
            // instead of calling the callback.
            if (!App.AppRuntime.GuestLoginEnabled)
            {
                Brivabex.UI.TipsBox.Show(App.AppRuntime.StringTable["ChannelLoginWindow.GuestTips"]);
                return;
            }
            if (OnClickGuestLogin != null)
            {
                OnClickGuestLogin();
            }
        }

        public void Event_OnClickGiantLogin()
        {
            if (OnClickGiantLogin != null)
            {
                OnClickGiantLogin();
            }
        }
    }
}
