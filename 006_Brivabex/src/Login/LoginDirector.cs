using System.Collections;
using Brivabex.App;

namespace Brivabex.Login {
    using UnityEngine;
    using Brivabex.Platforms;
    using Brivabex.Bundles;
    using Dvm;
    using Brivabex.Protocol.Messages;
    using Brivabex.UI;
    using static Brivabex.Protocol.DataConfig;
    using Brivabex.Protocol;
    using Brivabex.Utils;
    using Brivabex.Battle;
    using Brivabex.Storyboards;
    using Brivabex.Protocol.Characters;
    using Brivabex.Protocol.Battle;
    using Brivabex.Guide;
    using Brivabex.Main;
    using Brivabex.Protocol.Utils;

    public class LoginDirector : CoroutineDirector {
        [SerializeField]
        private string[] m_serverAddresses;

        private LoginWindow m_window;
        private Main.BlackCurtainWindow m_blackCurtainWindow;

        private ChannelLoginWindow m_channelLoginWindow;

        private bool m_channelLoginSuccess;

        protected override void Awake() {
            base.Awake();

            m_window = (LoginWindow) Window;
            m_window.Version = AppRuntime.VersionText;
            m_blackCurtainWindow = Main.BlackCurtainWindow.Show();

            IChannel channel = AppRuntime.Platform.Channel;
            channel.OnLogin += OnLoginComplete;
            channel.Login();
        }

        protected override void OnDispose() {
            if(AppRuntime.Platform != null) {
                IChannel channel = AppRuntime.Platform.Channel;
                channel.OnLogin -= OnLoginComplete;
            }
            base.OnDispose();
        }

        void OnLoginComplete(string uid, string token) {
            if(!m_channelLoginSuccess) {
                m_channelLoginSuccess = true;
                CreateMainCoroutine(CoMain(uid, token));
            }
        }

        IEnumerator CoMain(string uid, string token) {
            yield return CreateCoroutine(new AskForPermission(AndroidHelper.Permission.ReadWriteExternalStorage, AppRuntime.StringTable["PermissionDenied.ReadWriteExternalStorage.Login"]));

            yield return CreateCoroutine(GameApp.Instance.AppDirector.WaitForVersionUpdate());

            do {
                string address = GetRandomServerAddress();
                yield return CreateCoroutine(LoginServer(address, uid, token));
            } while(AppRuntime.User == null);
            
            yield return CreateCoroutine(AppRuntime.User.ChatRooms.Initialize());

            bool catGuideStarted = AppRuntime.User.Entity.Battle.TutorialProgress.IsStarted(CharacterRole.Cat, BattleGameplay.Cheese);
            bool mouseGuideStarted = AppRuntime.User.Entity.Battle.TutorialProgress.IsStarted(CharacterRole.Mouse, BattleGameplay.Cheese);
            bool catGuideCompleted = AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(CharacterRole.Cat, BattleGameplay.Cheese);
            bool mouseGuideCompleted = AppRuntime.User.Entity.Battle.TutorialProgress.IsCompleted(CharacterRole.Mouse, BattleGameplay.Cheese);
            
            if (AppRuntime.ClientConfig.EnableGuide) {
                if(!catGuideStarted && !mouseGuideStarted) {
                    m_window.Visible = false;
                    m_blackCurtainWindow.Visible = false;
                    yield return GameDirector.Create<StoryboardRootDirector>();
                    m_window.Visible = true;
                    m_blackCurtainWindow.Visible = true;
                }
                if (!catGuideCompleted && !mouseGuideCompleted) {
                    yield return GuideRootDirector.CreateCheeseNormal(false, true, "StartGuide.Cheese");
                }
            } else {
                if (!catGuideCompleted || !mouseGuideCompleted) {
                    yield return AppRuntime.User.ResetBattleTutorialProgress(true, true, true);
                }
            }

            if (string.IsNullOrEmpty(AppRuntime.User.Entity.Player.DisplayName)) {
                using(InputBox inputBox = InputBox.ShowOk(AppRuntime.StringTable["ChangePlayerName.Title"], 
                    AppRuntime.User.Entity.Player.DisplayName, 
                    AppRuntime.StringTable["ChangePlayerName.Placeholder"], 
                    OnChangePlayerName, 
                    InputBox.ContentType.PlayerName, 
                    false, false)) {
                    inputBox.WithCloseButton = false;
                    // 等待用户输入名字
                    while (string.IsNullOrEmpty(AppRuntime.User.Entity.Player.DisplayName)) {
                        yield return null;
                    }
                }
            }

            // 登录过游戏的渠道发送玩家设备信息数据给服务器
            Msdk.LoginRet ret = Msdk.WGPlatform.Instance.WGGetLoginRecord();
            int account_type = 99;
            if (ret.platform == 2 || ret.platform == 4) {
                account_type = 1;
            } else if (ret.platform == 1) {
                account_type = 2;
            }
            int worldId = (int)DataConfig.User.ZoneId;
            string openId = ret.open_id;
            string roleId = AppRuntime.User.Entity.UserId.ToString();
            Tp2Sdk.Tp2UserLogin(account_type, worldId, openId, roleId);
            
            yield return AppRuntime.User.UpdateContacts(true, true, true, true);

            yield return CreateCoroutine(CompleteLastBattle());

            if(AppRuntime.User.Entity.Battle.CurrentLobbyTeam != null) {
                yield return CreateCoroutine(UpdateTeamStatus());
            }

            // 如果有带来的外部消息（例如QQ或微信中点击二维码），显示它。否则就显示房间界面。
            if(!string.IsNullOrEmpty(GameApp.Instance.PStatus.TencentChannel.ExternalMessage)) {
                while(GameApp.Instance.PStatus.TencentChannel.DiffAccount) {
                    yield return null;
                }
                string message = GameApp.Instance.PStatus.TencentChannel.ExternalMessage;
                GameApp.Instance.PStatus.TencentChannel.ExternalMessage = null;
                Main.BlackCurtainWindow.SafeDispose(ref m_blackCurtainWindow);
                yield return QrCodeParseDirector.Create(message);
            }
            if (!AppRuntime.User.Entity.Player.IsSignIn(ServerTimeHelper.ToServerResetTime(ServerTimeHelper.UtcNow).Date)) {
                yield return GameDirector.Create<Main.SignInDirector>();
            }
#if !UNITY_IOS
            if ((bool)m_blackCurtainWindow) {
                yield return CreateCoroutine(Main.BlackCurtainWindow.Close());
            }
#endif
            m_window.Dispose();
            yield return GameDirector.Create<Brivabex.Main.MainDirector>();

        }


        public static IEnumerator LoginServer(string serverAddress, string uid, string token) {
            Brivabex.Users.User user = Brivabex.Users.User.Create(Brivabex.Users.Server.Parse(serverAddress));
            try {
                LoginCredentials loginCredentials = new LoginCredentials() {
                    Platform = AppRuntime.Platform.Id,
                    Channel = AppRuntime.Platform.Channel.Id,
                    Uid = uid,
                    Token = token
                };
                string deviceId = SystemInfo.deviceUniqueIdentifier;
                var request = user.Login(loginCredentials, deviceId, Application.version, AppRuntime.LocalManifestVersion);
                yield return request;
                LoginUserAck ack = request.ResponseMessage as LoginUserAck;
                if (ack != null) {
                    if (ack.R != LoginUserAck.Result.Ok) {
                        string message = AppRuntime.StringTable[string.Format("LoginUserAck.Result.{0}", ack.R)];

                        // 版本号错误，提示用户重启游戏以更新游戏内容
                        // 数据格式错误，服务器重启更新，应该重开刷新一下
                        if (ack.R == LoginUserAck.Result.VersionError ||
                            ack.R == LoginUserAck.Result.DataFormatError) {
                            yield return ResetDirector.Create(message, PopupBox.Button.Ok);
                        }
                        else {
                            yield return MessageBox.Show(message, PopupBox.Button.Ok);
                        }
                    }
                    else {
                        AppRuntime.User = user;
                        user = null;
                    }
                }
            }
            finally {
                if(user != null) user.Dispose();
            }
        }

        bool OnChangePlayerName(int buttonIndex, 
            string content) {
            CreateCoroutine(OnChangePlayerName(content));
            return false;
        }
        IEnumerator OnChangePlayerName(string inputName) {
            var req = new ChangePlayerName() {
                NewName = inputName
            };
            var ack = AppRuntime.User.Entity.Player.ChangePlayerName(req, null);
            if (ack.R == PlayerNameChangedEvent.Result.Ok) {
                var request = AppRuntime.User.ChangePlayerName(req);
                yield return request;
                ack = (PlayerNameChangedEvent)request.ResponseMessage;
                if (ack.R == PlayerNameChangedEvent.Result.Ok) {
                    yield break;
                }
            }
            else {
                string ackValue = string.Format("PlayerNameChangedEvent.Result.{0}", ack.R);
                TipsBox.Show(AppRuntime.StringTable[ackValue]);
            }
        }

        IEnumerator UpdateTeamStatus() {
            // 到了这里房间应该已经可用了
            yield return AppRuntime.User.UpdateLobbyTeamStatus();
            var currentTeam = AppRuntime.User.Entity.Battle.CurrentLobbyTeam;
            if(currentTeam != null) {
                if(currentTeam.Members.Length > 1) {
                    Main.BlackCurtainWindow.SafeDispose(ref m_blackCurtainWindow);
                    if(string.IsNullOrEmpty(GameApp.Instance.PStatus.TencentChannel.ExternalMessage)) {
                        // 房主离线超过一定时间房间会被系统解散
                        yield return Main.TeamRoomProxyDirector.Create(false);
                    } else {
                        QRCodeType type;
                        if(QRCodeContent.TryParseType(GameApp.Instance.PStatus.TencentChannel.ExternalMessage, out type)) {
                            if(type == QRCodeType.EnterTeamRoom) {
                                while(GameApp.Instance.PStatus.TencentChannel.DiffAccount) {
                                    yield return null;
                                }
                                string message = GameApp.Instance.PStatus.TencentChannel.ExternalMessage;
                                GameApp.Instance.PStatus.TencentChannel.ExternalMessage = null;
                                yield return QrCodeParseDirector.Create(message);
                            }
                        }
                    }
                } else {
                    if(currentTeam.LeaderUserId == AppRuntime.User.Entity.UserId) {
                        var request = AppRuntime.User.DismissLobbyTeam();
                        yield return request;
                        var response = (LobbyTeamDismissedEvent)request.ResponseMessage;
                        if(response.R != LobbyTeamDismissedEvent.Result.Ok) {
                            string message = AppRuntime.StringTable["LobbyTeamDismissedEvent.Result." + response.R.ToString()];
                            yield return MessageBox.Show(
                                message, 
                                PopupBox.Button.Ok);
                        }
                        AppRuntime.User.ChatRooms.Remove(currentTeam.ChatRoomUid);
                    }
                }
            }
        }

        IEnumerator CompleteLastBattle() { 
            while(Battle != null) {
                switch(Battle.Status) {
                    case BattleSnapshot.BattleStatus.BattleNotReady:
                        yield return AppRuntime.User.AbortLobbyBattle();
                        break;
                    case BattleSnapshot.BattleStatus.Ready: {
                            StartLobbyBattle msg = new StartLobbyBattle();
                            var req = AppRuntime.User.StartLobbyBattle(msg);
                            yield return req;
                            var res = (LobbyBattleStartedEvent)req.ResponseMessage;
                            if(res.R == LobbyBattleStartedEvent.Result.BattleAbnormal ||
                                res.R == LobbyBattleStartedEvent.Result.BattleOverdue) {
                                yield return AppRuntime.User.AbortLobbyBattle(true);
                            }else if(res.R != LobbyBattleStartedEvent.Result.Ok) {
                                // 有些错误不能立刻反应过来，暂停一下，避免死循环
                                yield return new WaitForSeconds(1.0f);
                            }
                        }
                        break;
                    case BattleSnapshot.BattleStatus.Started:
                        yield return AppRuntime.User.CompleteLobbyBattle();
                        if (Battle != null) {
                            Main.BlackCurtainWindow.SafeDispose(ref m_blackCurtainWindow);
                            yield return BattleRootDirector.CreateNetwork(
                                string.Format("{0}:{1}", Battle.ServerAddress, Battle.ServerPort),
                                AppRuntime.User.Entity.UserId, 
                                Battle.LoginToken, 
                                Battle.SceneName);
                        }
                        break;
                    default:
                        break;
                }
            }
            var battle = AppRuntime.User.Entity.Battle.CurrentBattle ?? AppRuntime.User.Entity.Battle.LastCompleteBattle;
            if (battle != null && battle.ChatRoomUid != null) {
                AppRuntime.User.ChatRooms.Remove(battle.ChatRoomUid);
            }
            if (AppRuntime.User.Entity.Battle.InBattleView) {
                yield return AppRuntime.User.ChangeInBattleView(false);
            }
        }

        #region data
        /// <summary>
        /// 随机返回一个服务器端地址
        /// </summary>
        public string GetRandomServerAddress() {
            if(m_serverAddresses == null || m_serverAddresses.Length == 0) {
                throw new System.InvalidOperationException("No server address specified");
            }
            int index = UnityEngine.Random.Range(0, m_serverAddresses.Length);
            return m_serverAddresses[index];
        }
        #endregion

        BattleSnapshot.Battle Battle {
            get { return AppRuntime.User.Entity.Battle.CurrentBattle; }
        }
    }
}
