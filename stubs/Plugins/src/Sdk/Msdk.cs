// Msdk: a plain stand-in for the mobile sign-in and sharing SDK, written from the client's calls. No sign-in
// service is reached: this machine has one local guest account, which every login request signs in (its id is
// kept in PlayerPrefs so it stays the same between runs). The QQ and WeChat apps are not installed here, so
// logins through them fail with a "not installed" flag and the share calls are never reached; the web view
// is not available and reports itself closed at once. Nothing here bills or checks a licence.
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
        public const int QQ_NotInstall = 1001;
        public const int WX_NotInstall = 2000;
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
        const string GuestIdKey = "Msdk.GuestOpenId";

        public static readonly WGPlatform Instance = new WGPlatform();

        static bool s_pcDebug;
        LoginRet m_record = new LoginRet();
        int m_permission;

        public static void SetPCDebug(bool enabled) => s_pcDebug = enabled;

        public void Init() { }

        public void WGSetPermission(int permission) => m_permission = permission;

        /// <summary>
        /// Answers through MsdkEvent.LoginEvent half a second of game time later, as the SDK answers from
        /// its own login flow frames after the call. None (log in again with what the device has) and
        /// Guest sign in the local guest account; QQ and WeChat fail because their apps are missing.
        /// </summary>
        public void WGLogin(ePlatform platform)
        {
            LoginRet ret;
            switch (platform)
            {
                case ePlatform.ePlatform_None:
                case ePlatform.ePlatform_Guest:
                    ret = new LoginRet
                    {
                        flag = eFlag.Succ,
                        platform = (int)ePlatform.ePlatform_Guest,
                        open_id = GuestOpenId(),
                        accessToken = Guid.NewGuid().ToString("N"),
                    };
                    m_record = ret;
                    break;
                case ePlatform.ePlatform_QQ:
                    ret = new LoginRet { flag = eFlag.QQ_NotInstall, desc = "QQ is not installed", platform = (int)platform };
                    break;
                case ePlatform.ePlatform_Weixin:
                    ret = new LoginRet { flag = eFlag.WX_NotInstall, desc = "WeChat is not installed", platform = (int)platform };
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(platform), platform, null);
            }
            if (s_pcDebug)
                Debug.Log("[Msdk] " + ret);
            var due = Time.time + LoginAnswerDelaySeconds;
            Action answer = null;
            answer = () =>
            {
                if (Time.time < due)
                    return;
                PlayerLoop.Updating -= answer;
                MsdkEvent.Instance.RaiseLogin(ret);
            };
            PlayerLoop.Updating += answer;
        }

        const float LoginAnswerDelaySeconds = 0.5f;

        static string GuestOpenId()
        {
            var id = PlayerPrefs.GetString(GuestIdKey, string.Empty);
            if (string.IsNullOrEmpty(id))
            {
                id = "G_" + Guid.NewGuid().ToString("N").ToUpperInvariant();
                PlayerPrefs.SetString(GuestIdKey, id);
                PlayerPrefs.Save();
            }
            return id;
        }

        /// <summary>The last successful login, or a record with a non-zero flag when logged out.</summary>
        public LoginRet WGGetLoginRecord() => m_record;

        public void WGLogout() => m_record = new LoginRet();

        /// <summary>
        /// Switching to the account that woke the app: no other app hands an account to this machine, so
        /// switching to a new account fails and keeping the current one succeeds.
        /// </summary>
        public bool WGSwitchUser(bool useNewAccount) => !useNewAccount && m_record.flag == eFlag.Succ;

        public bool WGIsPlatformInstalled(ePlatform platform) =>
            platform == ePlatform.ePlatform_Guest;

        public void WGOpenUrl(string url, eMSDK_SCREENDIR screenDir)
        {
            // No web view and no outside address is opened; the view reports itself closed.
            MsdkEvent.Instance.RaiseWebview(new WebviewRet { flag = eFlag.Webview_Closed });
        }

        public void WGSendToWeixin(string title, string desc, string mediaTagName, byte[] thumbImgData, int thumbImgDataLen, string messageExt)
            => NotInstalled(ePlatform.ePlatform_Weixin);

        public void WGSendToWeixinWithPhotoPath(eWechatScene scene, string mediaTagName, string imgPath, string messageExt, string mediaAction)
            => NotInstalled(ePlatform.ePlatform_Weixin);

        public void WGSendToQQ(eQQScene scene, string title, string desc, string url, string imgUrl, int imgUrlLen)
            => NotInstalled(ePlatform.ePlatform_QQ);

        public void WGSendToQQWithPhoto(eQQScene scene, string imgFilePath)
            => NotInstalled(ePlatform.ePlatform_QQ);

        static void NotInstalled(ePlatform platform) =>
            Debug.LogWarning("[Msdk] nothing is shared: " + platform + " is not installed on this machine");
    }
}
