// Msdk: a plain stand-in for the mobile sign-in and sharing SDK, written from the client's calls. No sign-in
// service is reached: this machine has one local account per channel (QQ, WeChat, guest), each kept in PlayerPrefs
// so it stays the same between runs. A successful login is kept too, so that a later start logs in again with it
// (ePlatform_None); with none kept, that login fails and the client offers its channel choices. A wake-up (the QQ
// app handing the game a message, e.g. a shared team code) is set by the host (SetWakeup) and raised once the SDK
// is initialized; one for another account than the kept login asks the client to choose the account. Nothing is
// shared to the outside: the share calls log what they would send. The web view is not available and reports
// itself closed at once. Nothing here bills or checks a licence.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Msdk
{
    public enum ePlatform
    {
        ePlatform_None = 0,
        ePlatform_Weixin = 1,
        ePlatform_QQ = 2,
        ePlatform_Guest = 5,

        // Other names the client uses for the same platforms.
        WechatPlatform = ePlatform_Weixin,
        QQPlatform = ePlatform_QQ,
    }

    /// <summary>Values match the client's own QQSharing.QQScene, which is cast to this type.</summary>
    public enum eQQScene
    {
        QQScene_QZone = 1,
        QQScene_Session = 2,
    }

    /// <summary>Values match the client's own WeChatSharing.WeChatScene, which is cast to this type.</summary>
    public enum eWechatScene
    {
        WechatScene_Session = 0,
        WechatScene_Timeline = 1,
    }

    public enum eMSDK_SCREENDIR
    {
        eMSDK_SCREENDIR_PORTRAIT = 1,
    }

    /// <summary>Result flags the stand-in reports.</summary>
    internal static class eFlag
    {
        public const int Succ = 0;
        public const int NotLoggedIn = -1;
        public const int NeedSelectAccount = 3003;
        public const int Webview_Closed = 6001;
    }

    public class LoginRet
    {
        public int flag = eFlag.NotLoggedIn;
        public string desc = string.Empty;
        public int platform;
        public string open_id = string.Empty;
        internal string accessToken = string.Empty;

        /// <summary>The same open id, under the other name the client reads.</summary>
        public string _open_id => open_id;

        public string GetAccessToken() => accessToken;

        public override string ToString() =>
            string.Format("LoginRet flag={0} desc={1} platform={2} open_id={3}", flag, desc, platform, open_id);
    }

    public class KVPair
    {
        public string key;
        public string value;
    }

    public class WakeupRet
    {
        public int flag;
        public int platform;
        public string messageExt = string.Empty;
        public List<KVPair> extInfo = new List<KVPair>();

        public override string ToString() =>
            string.Format("WakeupRet flag={0} platform={1} messageExt={2}", flag, platform, messageExt);
    }

    public class WebviewRet
    {
        public int flag;

        public override string ToString() => string.Format("WebviewRet flag={0}", flag);
    }

    public class MsdkEvent
    {
        public static readonly MsdkEvent Instance = new MsdkEvent();

        public event Action<LoginRet> LoginEvent;
        public event Action<WakeupRet> WakeupEvent;
        public event Action<WebviewRet> WebviewEvent;

        internal void RaiseLogin(LoginRet ret) => LoginEvent?.Invoke(ret);
        internal void RaiseWakeup(WakeupRet ret) => WakeupEvent?.Invoke(ret);
        internal void RaiseWebview(WebviewRet ret) => WebviewEvent?.Invoke(ret);
    }

    public class WGPlatform
    {
        const string LoginKey = "Msdk.Login";

        public static readonly WGPlatform Instance = new WGPlatform();

        static bool s_pcDebug;
        static WakeupRet s_wakeup;
        static string s_wakeupOpenId;
        LoginRet m_record = new LoginRet();
        int m_permission;

        public static void SetPCDebug(bool enabled) => s_pcDebug = enabled;

        /// <summary>
        /// Host: the message the QQ app hands the game when it starts it, raised once the SDK is initialized;
        /// openId names the QQ account it comes from (null: the account of this machine).
        /// </summary>
        public static void SetWakeup(string message, string openId = null)
        {
            s_wakeupOpenId = openId;
            s_wakeup = message == null ? null : new WakeupRet
            {
                platform = (int)ePlatform.ePlatform_QQ,
                messageExt = message,
                extInfo = { new KVPair { key = "gamedata", value = Uri.EscapeDataString(message) } },
            };
        }

        public void Init()
        {
            if (s_wakeup == null)
                return;
            var ret = s_wakeup;
            s_wakeup = null;
            var kept = KeptLogin();
            if (s_wakeupOpenId != null && kept != null && kept.open_id != s_wakeupOpenId)
                ret.flag = eFlag.NeedSelectAccount;
            // Raised on the next frame, once the client has subscribed and before it logs in.
            Answer(() => MsdkEvent.Instance.RaiseWakeup(ret), 0f);
        }

        public void WGSetPermission(int permission) => m_permission = permission;

        /// <summary>
        /// Answers through MsdkEvent.LoginEvent half a second of game time later, as the SDK answers from
        /// its own login flow frames after the call. None logs in again with the kept login and fails when
        /// there is none; QQ, WeChat and Guest sign in that channel's local account, which is kept.
        /// </summary>
        public void WGLogin(ePlatform platform)
        {
            LoginRet ret;
            switch (platform)
            {
                case ePlatform.ePlatform_None:
                    ret = KeptLogin() ?? new LoginRet { desc = "no login is kept on this machine" };
                    break;
                case ePlatform.ePlatform_QQ:
                case ePlatform.ePlatform_Weixin:
                case ePlatform.ePlatform_Guest:
                    ret = new LoginRet { flag = eFlag.Succ, platform = (int)platform, open_id = LocalOpenId(platform) };
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(platform), platform, null);
            }
            SignIn(ret);
        }

        void SignIn(LoginRet ret)
        {
            if (ret.flag == eFlag.Succ)
            {
                ret.accessToken = Guid.NewGuid().ToString("N");
                m_record = ret;
                PlayerPrefs.SetString(LoginKey, ret.platform + ":" + ret.open_id);
                PlayerPrefs.Save();
            }
            if (s_pcDebug)
                Debug.Log("[Msdk] " + ret);
            Answer(() => MsdkEvent.Instance.RaiseLogin(ret));
        }

        static void Answer(Action raise, float delay = LoginAnswerDelaySeconds)
        {
            var due = Time.time + delay;
            Action answer = null;
            answer = () =>
            {
                if (Time.time < due)
                    return;
                PlayerLoop.Updating -= answer;
                raise();
            };
            PlayerLoop.Updating += answer;
        }

        const float LoginAnswerDelaySeconds = 0.5f;

        /// <summary>The local account of a channel, made on first use and kept.</summary>
        static string LocalOpenId(ePlatform platform)
        {
            var key = "Msdk.OpenId." + platform;
            var id = PlayerPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                id = Guid.NewGuid().ToString("N").ToUpperInvariant();
                PlayerPrefs.SetString(key, id);
                PlayerPrefs.Save();
            }
            return id;
        }

        static LoginRet KeptLogin()
        {
            var kept = PlayerPrefs.GetString(LoginKey, string.Empty).Split(':');
            return kept.Length == 2 ? new LoginRet { flag = eFlag.Succ, platform = int.Parse(kept[0]), open_id = kept[1] } : null;
        }

        /// <summary>The last successful login, or a record with a non-zero flag when logged out.</summary>
        public LoginRet WGGetLoginRecord() => m_record;

        public void WGLogout()
        {
            m_record = new LoginRet();
            PlayerPrefs.SetString(LoginKey, string.Empty);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// After a wake-up for another account: signs in that account (useNewAccount) or the kept one, answering
        /// through MsdkEvent.LoginEvent; false when there is no such account.
        /// </summary>
        public bool WGSwitchUser(bool useNewAccount)
        {
            var ret = useNewAccount
                ? (s_wakeupOpenId == null ? null : new LoginRet { flag = eFlag.Succ, platform = (int)ePlatform.ePlatform_QQ, open_id = s_wakeupOpenId })
                : KeptLogin();
            if (ret == null)
                return false;
            SignIn(ret);
            return true;
        }

        public bool WGIsPlatformInstalled(ePlatform platform) => true;

        public void WGOpenUrl(string url, eMSDK_SCREENDIR screenDir)
        {
            // No web view and no outside address is opened; the view reports itself closed.
            MsdkEvent.Instance.RaiseWebview(new WebviewRet { flag = eFlag.Webview_Closed });
        }

        public void WGSendToWeixin(string title, string desc, string mediaTagName, byte[] thumbImgData, int thumbImgDataLen, string messageExt)
            => Shared(ePlatform.ePlatform_Weixin, title + ": " + desc + " (" + messageExt + ")");

        public void WGSendToWeixinWithPhotoPath(eWechatScene scene, string mediaTagName, string imgPath, string messageExt, string mediaAction)
            => Shared(ePlatform.ePlatform_Weixin, "the picture " + imgPath + " (" + messageExt + ")");

        public void WGSendToQQ(eQQScene scene, string title, string desc, string url, string imgUrl, int imgUrlLen)
            => Shared(ePlatform.ePlatform_QQ, title + ": " + desc + " (" + url + ")");

        public void WGSendToQQWithPhoto(eQQScene scene, string imgFilePath)
            => Shared(ePlatform.ePlatform_QQ, "the picture " + imgFilePath);

        static void Shared(ePlatform platform, string what) =>
            Debug.Log("[Msdk] shared to " + platform + " on this machine only: " + what);
    }
}
