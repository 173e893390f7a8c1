/*
 * Abstract base for a team lobby room popup. Initialize looks up child UI parts by path, shows the
 * start button to a leader or member tips to others, and turns team status values into tip text
 * and start-button state. Most button handlers forward to public events that an outside controller
 * subscribes to. The share handler opens a share window and wires its world, QR, QQ and WeChat
 * actions. A 0.1-second repeating invoke counts down the world-invite cooldown on the share
 * window's button. Subclasses provide player item setup, player updates and drag state.
 */
using System;
using System.Collections.Generic;
using Brivabex;
using Brivabex.App;
using Brivabex.Chat;
using Brivabex.Main;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Lobbies;
using Brivabex.UI;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Brivabex.Utils;
using Dvm;

namespace Brivabex.Main
{
    abstract class BaseTeamRoomWindow : PopupWindow
    {
        /// <summary>
        /// Raised by Event_OnClickLeaveRoom: OnClickDismiss only for the leader, OnClickLeave only
        /// for a member.
        /// </summary>
        public event System.Action OnClickDismiss;
        public event System.Action OnClickLeave;
        public event System.Action OnClickStart;
        /// <summary>
        /// Receives true when voice has just been turned on, meaning the Disable overlay is now
        /// hidden.
        /// </summary>
        public event System.Action<bool> OnClickGVoiceButton;
        /// <summary>
        /// Raised only through the world-invite action that Event_OnClickShareInvite wires up for a
        /// leader.
        /// </summary>
        public event System.Action OnClickWolrdInvite;

        /// <summary>
        /// Instantiated as a child of this window in Initialize, so ChatButton is null before that
        /// call.
        /// </summary>
        [SerializeField]
        ChatButtonWidget m_chatButtonWidgetPrefab;

        public ChatButtonWidget ChatButton
        {
            get { return m_chatButton; }
        }

        ChatButtonWidget m_chatButton;
        /// <summary>
        /// Set in Initialize; ResetStatus uses its Id to build the DifferentTeam string key.
        /// </summary>
        protected LobbyTemplate Lobby { get; private set; }
        Text m_tips;
        Button m_startButton;
        Button m_inviteButton;
        Text m_inviteButtonText;
        GameObject m_gVoiceDisable;
        GameObject m_memberTips;
        QRCodeEncodeController m_encodeController;
        GameObject m_inviteCodeRoot;
        RawImage m_codeImage;
        MessageBox m_messageBox;
        /// <summary>
        /// Server time of the last world invitation; a non-null value means the cooldown countdown
        /// may still be running.
        /// </summary>
        DateTime? m_invitationSendTime;
        bool m_isTeamLeader;
        Transform m_shareButton;

        public bool IsInitialized { get; protected set; }

        /// <summary>
        /// These are plain delegate fields, not events, so any holder can replace or invoke them;
        /// this base class never invokes them.
        /// </summary>
        public System.Action<TeamRoomPlayerItem> OnClickInvitePlayer;
        public System.Action<IPlayer> OnClickKickPlayer;
        public System.Action<string> OnCharacterChange;
        public System.Action<TeamRoomPlayerItem, TeamRoomPlayerItem> OnExchangePlayer;

        /// <summary>
        /// The setter keeps the start button and member tips mutually exclusive. It needs
        /// m_startButton and m_memberTips, which is why Initialize assigns IsLeader only after its
        /// lookups.
        /// </summary>
        protected bool IsLeader
        {
            get { return m_isTeamLeader; }
            private set
            {
                m_isTeamLeader = value;
                this.m_startButton.gameObject.SetActive(value);
                this.m_memberTips.SetActive(!value);
            }
        }

        public bool ShowTips { get; set; }

        /// <summary>
        /// Every path passed to transform.Find with GetComponent must exist in the prefab, or the
        /// call on the null result throws. Calling this twice subscribes OnEncodeFinish again and
        /// instantiates a second chat button.
        /// </summary>
        public virtual void Initialize(LobbyTemplate lobby, bool isLeader)
        {
            Lobby = lobby;

            m_tips = transform.Find("Tips").GetComponent<Text>();
            m_startButton = transform.Find("StartButton").GetComponent<Button>();
            m_memberTips = transform.Find("MemberTips").gameObject;
            m_gVoiceDisable = transform.Find("GVoiceButton/Disable").gameObject;
            m_encodeController = transform.Find("QRCodeEncodeController").GetComponent<QRCodeEncodeController>();
            m_encodeController.onQREncodeFinished += OnEncodeFinish;
            m_inviteCodeRoot = transform.Find("InviteCodeRoot").gameObject;
            m_codeImage = m_inviteCodeRoot.transform.Find("Code").GetComponent<RawImage>();
            m_chatButton = Instantiate(m_chatButtonWidgetPrefab, transform);
            this.IsLeader = isLeader;

            // Used only as the anchor for ShareWindow.ShareInvite; no component is fetched, so a
            // missing child leaves this null instead of throwing here.
            m_shareButton = transform.Find("ShareInviteButton");
        }

        public abstract void InitializeItems();
        public abstract void UpdatePlayers(List<TeamRoomDirector.MemberData> members);
        public abstract bool IsDragging { get; }

        /// <summary>
        /// Always turns the Disable overlay on, showing voice as off whatever its current state,
        /// and raises no event.
        /// </summary>
        public void RefreshGVoiceButtonStatus()
        {
            this.m_gVoiceDisable.SetActive(true);
        }

        protected override void OnDispose()
        {
            // Disposes any microphone-permission box still open before the window itself is torn
            // down.
            DisposableObject.SafeDispose(ref m_messageBox);
            base.OnDispose();
        }

        /// <summary>
        /// NotLeader leaves the tips and button untouched. CanStart hides the tips and enables
        /// start. Every other status shows its localized tip.
        /// </summary>
        public void ResetStatus(TeamRoomDirector.TeamStatus status)
        {
            if (status == TeamRoomDirector.TeamStatus.NotLeader)
            {
                return;
            }

            if (status == TeamRoomDirector.TeamStatus.CanStart)
            {
                m_tips.gameObject.SetActive(false);
                m_startButton.interactable = true;
            }
            else
            {
                if (status == TeamRoomDirector.TeamStatus.DifferentTeam)
                {
                    // For example, status DifferentTeam with a Lobby Id of 3 looks up
                    // "TeamRoomWindow.Status.DifferentTeam.3", so each lobby needs its own string
                    // entry.
                    var tmp = string.Format("TeamRoomWindow.Status.{0}.{1}", status, Lobby.Id);
                    m_tips.text = AppRuntime.StringTable[tmp];
                }
                else
                {
                    m_tips.text = AppRuntime.StringTable[string.Format("TeamRoomWindow.Status.{0}", status)];
                }
                m_tips.gameObject.SetActive(true);
                // The two max-member statuses show their tip but still leave start clickable;
                // every other non-CanStart status disables it.
                m_startButton.interactable = status == TeamRoomDirector.TeamStatus.LadderTournamentMaxMember
                                             || status == TeamRoomDirector.TeamStatus.FreestyleMaxMember;
            }
        }

        /// <summary>
        /// Ignored for non-leaders. Each non-null call starts another repeating invoke by method
        /// name, and the single CancelInvoke in RefreshInviteButtonStatus stops all of them.
        /// </summary>
        public void ResetInvitationSendTime(DateTime? invitationSendTime)
        {
            if (IsLeader)
            {
                m_invitationSendTime = invitationSendTime;
                if (m_invitationSendTime != null)
                    InvokeRepeating("RefreshInviteButtonStatus", 0, 0.1f);
            }
        }

        /// <summary>
        /// Returns early until a share window has supplied m_inviteButton, so the repeating invoke
        /// keeps ticking without showing anything until then.
        /// </summary>
        void RefreshInviteButtonStatus()
        {
            if (m_inviteButton == null)
            {
                return;
            }
            if (m_invitationSendTime != null)
            {
                // Subtracting a nullable DateTime yields a nullable TimeSpan; .Value is safe here
                // because m_invitationSendTime was just checked.
                var timeSpanSinceLastSend = Protocol.Utils.ServerTimeHelper.UtcNow - m_invitationSendTime;
                if (timeSpanSinceLastSend.Value.TotalMilliseconds < Protocol.DataConfig.User.Chat.WorldInvitationCooldownDuration)
                {
                    m_inviteButton.interactable = false;
                    // The cooldown is in milliseconds. For example, with 60000 ms configured and
                    // 12300 ms elapsed, (60000 - 12300) / 1000 = 47.7, which rounds up to 48
                    // seconds.
                    var second = Mathf.CeilToInt((Protocol.DataConfig.User.Chat.WorldInvitationCooldownDuration - (float)timeSpanSinceLastSend.Value.TotalMilliseconds) / 1000);
                    m_inviteButtonText.text = string.Format(AppRuntime.StringTable["TeamRoomWindow.WorldInviteCd"], second);
                    return;
                }
                // Once the cooldown has passed, the time is cleared and polling stops, and control
                // falls through to restore the default label and enable the button.
                m_invitationSendTime = null;
                CancelInvoke("RefreshInviteButtonStatus");
            }
            m_inviteButtonText.text = AppRuntime.StringTable["TeamRoomWindow.WorldInvite"];
            m_inviteButton.interactable = true;
        }

        /// <summary>
        /// Encoder callback registered in Initialize; the code image becomes visible only when a
        /// texture arrives here.
        /// </summary>
        void OnEncodeFinish(Texture2D code)
        {
            m_codeImage.texture = code;
            m_codeImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// A leader dismisses the room and a member leaves it; nothing happens if the matching
        /// event has no subscriber.
        /// </summary>
        public void Event_OnClickLeaveRoom()
        {
            if (IsLeader && OnClickDismiss != null)
            {
                OnClickDismiss();
            }
            else if (!IsLeader && OnClickLeave != null)
            {
                OnClickLeave();
            }
        }

        public void Event_OnClickStartMatch()
        {
            if (OnClickStart != null)
            {
                OnClickStart();
            }
        }

        public void Event_OnClickGVoiceButton()
        {
            // Without microphone permission, an OK box replaces any earlier one and the voice
            // state is not toggled.
            if (!AndroidHelper.CheckPermission(AndroidHelper.Permission.Microphone))
            {
                DisposableObject.SafeDispose(ref m_messageBox);
                m_messageBox = MessageBox.Show(AppRuntime.StringTable["PermissionDenied.Microphone"], PopupBox.Button.Ok, null);
                return;
            }

            // Flips the overlay first, so the event receives the new on/off state.
            this.m_gVoiceDisable.SetActive(!m_gVoiceDisable.activeSelf);
            if (OnClickGVoiceButton != null)
            {
                OnClickGVoiceButton(!m_gVoiceDisable.activeSelf);
            }
        }

        public void Event_OnClickShareInvite()
        {
            // Each click creates a new share window. For a leader, m_inviteButton is rebound to
            // this window's button, so the cooldown poll updates it. The default label set here is
            // overwritten on the next tick if the cooldown is still running.
            var shareWindow = ShareWindow.ShareInvite(m_shareButton, false, m_isTeamLeader);
            if (m_isTeamLeader)
            {
                shareWindow.ShareToWordChat = OnClickWorldInvite;
                m_inviteButton = shareWindow.WoldInviteButton;
                m_inviteButtonText = m_inviteButton.transform.Find("Text").GetComponent<Text>();
                m_inviteButtonText.text = AppRuntime.StringTable["TeamRoomWindow.WorldInvite"];
            }
            shareWindow.ShareToQrCode = OnClickOpenQRcode;
            shareWindow.ShareToQQ = () =>
            {
                Platforms.Sharing.Instance.ShareTeamInvitation(Platforms.Sharing.StructurePlatform.QQ);
            };
            shareWindow.ShareToWeChat = () =>
            {
                Platforms.Sharing.Instance.ShareTeamInvitation(Platforms.Sharing.StructurePlatform.WeChat);
            };
        }

        void OnClickWorldInvite()
        {
            if (OnClickWolrdInvite != null)
            {
                OnClickWolrdInvite();
            }
        }

        void OnClickOpenQRcode()
        {
            // Encodes only while the code image is hidden, so the QR texture is made once and then
            // reused. It becomes visible only in OnEncodeFinish.
            if (!m_codeImage.gameObject.activeSelf)
            {
                var team = AppRuntime.User.Entity.Battle.CurrentLobbyTeam;
                // The QR content is the join-team message for the user's current lobby team uid,
                // rendered as a string.
                var strCodeContent = new JoinLobbyTeamContent(team.LobbyTeamUid).ToString();
                Debug.Log(strCodeContent);
                int ret = m_encodeController.Encode(strCodeContent);
                // A nonzero result is logged and a failure tip is shown, but the invite-code root
                // below is still made visible.
                if (ret != 0)
                {
                    this.LogError("BaseTeamRoomWindow.OnClickOpenQRcode encode qr error: {0}", ret);
                    TipsBox.Show(AppRuntime.StringTable["ShareWindow.ShareFailure"]);
                }
            }
            m_inviteCodeRoot.SetActive(true);
        }

        public void Event_OnClickCloseQRCode()
        {
            m_inviteCodeRoot.SetActive(false);
        }
    }
}
