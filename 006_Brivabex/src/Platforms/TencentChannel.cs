/*
 * Login channel backed by the Tencent MSDK, with QQ, WeChat and guest logins, logout and account
 * switching on wake-up. State that must outlive a channel instance, the external message and a
 * pending account mismatch, lives in PersistentData held by GameApp.Instance.PStatus, and the SDK
 * is set up only while that is still null. Login subscribes LoginComplete and either lets the user
 * settle a pending mismatch or starts an SDK login. Failed logins open ChannelLoginWindow, whose
 * buttons start a login for one platform. DisposeUnmanaged removes the event subscriptions.
 */
using Brivabex.App;
using Brivabex.Login;
using Dvm;
using Msdk;
using System;
using System.Linq;
using UnityEngine;
using Brivabex.UI;

namespace Brivabex.Platforms
{
	class TencentChannel :DisposableObject, IChannel
	{
	    /// <summary>
	    /// Kept in GameApp's persistent status rather than in this object, so a wake-up message and
	    /// the mismatch flag survive when a new channel is created.
	    /// </summary>
	    public class PersistentData
        {
			public String ExternalMessage;
			public bool DiffAccount;
        }
		public TencentChannel()
		{
		    // InitializationCompleted means PData is set, and the PData setter throws when set
		    // twice, so SDK setup and PData creation happen only once.
		    if (!InitializationCompleted)
		    {
		        WGPlatform.SetPCDebug(true);
		        WGPlatform.Instance.Init ();
		        WGPlatform.Instance.WGSetPermission (0xFFFFFF);

		        BuglyAgent.ConfigAutoReportLogLevel (LogSeverity.LogError);
		        PData = new PersistentData();
		    }

			// Added for each instance and removed in DisposeUnmanaged.
			MsdkEvent.Instance.WakeupEvent += WakeupEvent;
		}

	    public Action<string, string> OnLogin { get; set; }

		private ChannelLoginWindow m_window;

	    protected override void DisposeUnmanaged()
		{
		    SafeDispose(ref m_messageBox);
		    
			MsdkEvent.Instance.LoginEvent -= LoginComplete ;
			MsdkEvent.Instance.WebviewEvent -= WebviewEvent;
		    MsdkEvent.Instance.WakeupEvent -= WakeupEvent;
			
			base.DisposeUnmanaged();
		}

		public void Login()
		{
			MsdkEvent.Instance.LoginEvent += LoginComplete;
            
		    // A mismatch reported earlier by WakeupEvent is settled here instead of starting a
		    // normal login; if WGSwitchUser fails, the user is logged out and offered the login
		    // window.
		    if (PData.DiffAccount)
		    {
		        var diffAccount = DiffAccountWindow.Create();
                
		        diffAccount.OnClick += (newAccount) =>
		            {
		                PData.DiffAccount = false;
                        
		                if (!WGPlatform.Instance.WGSwitchUser(newAccount))
		                {
		                    WGPlatform.Instance.WGLogout();
		                    ShowChannelLoginWindow();
		                }
		            };
		    }
            else
            {
                WGPlatform.Instance.WGLogin (ePlatform.ePlatform_None);
            }
		}

        private void LoginComplete(LoginRet ret)
        {
			Debug.Log(ret.ToString());

			// A nonzero flag is a failure; flag 2000 also shows the message under that string key,
			// disposing any earlier box first, and every failure shows the login window again.
			if (ret.flag != 0)
			{
			    if (ret.flag == 2000)
			    {
			        SafeDispose(ref m_messageBox);
			        m_messageBox = MessageBox.Show(AppRuntime.StringTable["MSDK.LoginEvent.WX_NotInstall"]);
			    }

				ShowChannelLoginWindow();
			}
            else
			{
				SafeDispose(ref m_window);

				if (OnLogin != null)
				{
					string accessType = string.Empty;
					// The platform becomes an id prefix, for example a QQ login with open_id "abc"
					// reports "qq_abc"; the value 4 also maps to "qq_" and any unmapped platform
					// throws.
					if (ret.platform == (int)ePlatform.ePlatform_QQ || ret.platform == 4)
						accessType = "qq_";
					else if (ret.platform == (int)ePlatform.ePlatform_Weixin)
						accessType = "wx_";
					else if (ret.platform == (int)ePlatform.ePlatform_Guest)
						accessType = "ge_";
					else
						throw new ArgumentException(ret.platform.ToString());
                    
					OnLogin(accessType + ret.open_id, ret.GetAccessToken());
					// Set only after OnLogin has run; WakeupEvent checks it to decide whether a
					// wake-up must reset the running game.
					m_loginComplete = true;
				}
			}
        }

		private void ShowChannelLoginWindow()
		{
			// Unity's bool conversion for the window is false once it is destroyed, so a window is
			// created only if none is alive and its handlers are attached once per window.
			if (!m_window)
			{
				m_window = ChannelLoginWindow.Create (Id);

				m_window.OnClickQQLogin += () =>
				{
					WGPlatform.Instance.WGLogin (ePlatform.ePlatform_QQ);
				};
				m_window.OnClickWXLogin += () =>
				{
					WGPlatform.Instance.WGLogin (ePlatform.ePlatform_Weixin);
				};
				m_window.OnClickGuestLogin += () =>
				{
					WGPlatform.Instance.WGLogin (ePlatform.ePlatform_Guest);
				};
			}
		}

        public bool HasUserCenter()
        {
            return false;
        }

        public void UserCenter()
        {
			throw new NotSupportedException ("No UserCenter supported");
        }

		public bool HasLogout()
		{
		    return true;
		}
		
		/// <summary>
		/// Logs out of the SDK and then resets the whole app, so the next login starts fresh.
		/// </summary>
		public void Logout()
		{
		    WGPlatform.Instance.WGLogout();
		    GameApp.Instance.Reset();
		}

        public string Id{get{return "Tencent";}}

		public bool InitializationCompleted{get{return PData!=null;}}

	    /// <summary>
	    /// Setting this a second time throws InvalidOperationException, which keeps one
	    /// PersistentData for each app run.
	    /// </summary>
	    private PersistentData PData 
	    {
	        get
	        {
	            return GameApp.Instance.PStatus.TencentChannel;
	        }
	        set
	        {
	            if (GameApp.Instance.PStatus.TencentChannel != null)
	            {
	                throw new InvalidOperationException("Can't set PStatus.TencentChannel more times");
	            }
	            GameApp.Instance.PStatus.TencentChannel = value;
	        }
	    }

		/// <summary>
		/// Does nothing when no community URL is configured; WebviewEvent stays subscribed until it
		/// sees flag 6001.
		/// </summary>
		public void OpenWebView(){
			if(!string.IsNullOrEmpty( AppRuntime.ClientConfig.CommunityUrl)){
				MsdkEvent.Instance.WebviewEvent += WebviewEvent;
				WGPlatform.Instance.WGOpenUrl(AppRuntime.ClientConfig.CommunityUrl, eMSDK_SCREENDIR.eMSDK_SCREENDIR_PORTRAIT); 
			}
		}

		private void WebviewEvent(WebviewRet ret)
		{
			// Flag 0 mutes music and sound effects; flag 6001 turns them back on and unsubscribes;
			// other flags are only logged.
			if (ret.flag == 0)
			{
				AppRuntime.AudioControl.RuntimeMusicEnabled = false;
				AppRuntime.AudioControl.RuntimeSfxEnabled = false;
			}
			else if (ret.flag == 6001)
			{
				AppRuntime.AudioControl.RuntimeMusicEnabled = true;
				AppRuntime.AudioControl.RuntimeSfxEnabled = true;
				MsdkEvent.Instance.WebviewEvent -= WebviewEvent;
			}
			else
				Debug.LogErrorFormat("Unknown WebviewRet Flag {0}", ret.flag);
		}

	    private void WakeupEvent(WakeupRet ret)
	    {
			Debug.Log(ret.ToString());
            
            if (ret.platform == (int)ePlatform.ePlatform_QQ)
            {
                // QQ wake-ups carry the payload in the "gamedata" entry, which is URL-unescaped;
                // First throws InvalidOperationException if that entry is missing.
                var encodedDatas = ret.extInfo.First(p => p.key.Equals("gamedata")).value; 
				PData.ExternalMessage = Uri.UnescapeDataString(encodedDatas);
            }
            else
            {
				PData.ExternalMessage = ret.messageExt;
            }

		    // Flag 3003 records the mismatch; after a completed login the choice window appears at
		    // once, otherwise the next Login shows it, and here a failed switch resets the app
		    // instead of showing the login window.
		    if (ret.flag == 3003)
		    {
				PData.DiffAccount = true;
				if (m_loginComplete)
				{
				    var diffAccount = DiffAccountWindow.Create();
                
				    diffAccount.OnClick += (newAccount) =>
				        {
				            PData.DiffAccount = false;
                        
				            if (!WGPlatform.Instance.WGSwitchUser(newAccount))
				            {
				                WGPlatform.Instance.WGLogout();
				                GameApp.Instance.Reset();
				            }
				        };
				}
		    }
		    else if (ret.flag == 3001)
		    {
		        // Flag 3001 logs out and resets the app only when a login has already completed.
		        if (m_loginComplete)
				{
					WGPlatform.Instance.WGLogout();
		            GameApp.Instance.Reset();
		        }
		    }
	    }
	    
	    /// <summary>
	    /// Stays false until LoginComplete reports a successful login to OnLogin.
	    /// </summary>
	    private bool m_loginComplete;
	    /// <summary>
	    /// The current error message box, disposed before a new one is shown and in
	    /// DisposeUnmanaged.
	    /// </summary>
	    private MessageBox m_messageBox;
	}
}
