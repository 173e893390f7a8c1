/*
 * Acts on a scanned or supplied code string. Text starting with "http" is opened in the browser.
 * Other text is parsed as QRCodeContent, and only team-join content leads to action, through a
 * chain that may ask the user to confirm, leave the current lobby team and then join the new one.
 * A parse failure shows an error message box.
 */
using System.Collections;
using Brivabex.App;
using Brivabex.Protocol.Messages;
using Brivabex.UI;
using Brivabex.Users;
using Brivabex.Utils;
using UnityEngine;

namespace Brivabex.Main
{
    class QrCodeParseDirector : CoroutineDirector
    {
        string m_code;
        bool m_autoAcceptInvitation;
        public static QrCodeParseDirector Create(string code, bool autoAcceptInvitation = true)
        {
            var instance = GameDirector.Create<QrCodeParseDirector>();
            instance.m_code = code;
            instance.m_autoAcceptInvitation = autoAcceptInvitation;
            return instance;
        }

        void Start()
        {
            CreateMainCoroutine(CodeParse());
        }

        private IEnumerator CodeParse()
        {
            // Also matches "https"; such codes never reach the parser.
            if (m_code.StartsWith("http"))
            {
                Application.OpenURL(m_code);
                yield break;
            }

            QRCodeContent content;
            if (QRCodeContent.TryParse(m_code, out content))
            {
                // Parsed content of any other type is ignored without a message.
                if (content is JoinLobbyTeamContent)
                    yield return CreateCoroutine(JoinLobbyTeam((JoinLobbyTeamContent)content));
            }
            else
            {
                yield return MessageBox.Show(AppRuntime.StringTable["QRScanWindow.ErrorTips"]);
            }
        }

        IEnumerator JoinLobbyTeam(JoinLobbyTeamContent content)
        {
            var currentTeam = AppRuntime.User.Entity.Battle.CurrentLobbyTeam;
            // Scanning the team the user already belongs to only reopens its room, without joining
            // again.
            if (currentTeam != null && currentTeam.LobbyTeamUid == content.LobbyTeamUid)
            {
                yield return TeamRoomProxyDirector.Create(false);
                yield break;
            }

            var acceptInvitation = true;
            if (!m_autoAcceptInvitation)
                yield return MessageBox.ShowOkCancel(AppRuntime.StringTable["CallBackCodeParseDirector.AcceptTeamInvitation"], i => acceptInvitation = i == 0);

            if (acceptInvitation)
            {
                if (currentTeam != null)
                {
                    // A leader is not moved: they are told they are in another team, and their own
                    // room is reopened.
                    if (currentTeam.LeaderUserId == AppRuntime.User.Entity.UserId)
                    {
                        yield return MessageBox.Show(AppRuntime.StringTable["LobbyTeamJoinedEvent.Result.InOtherLobbyTeam"]);
                        yield return TeamRoomProxyDirector.Create(false);
                    }
                    else
                    {
                        // A member leaves first, and a failed leave shows the reason. The join
                        // runs only if the user has no team afterwards.
                        var lr = AppRuntime.User.LeaveLobbyTeam();
                        yield return lr;
                        var lre = (LobbyTeamLeftEvent)lr.ResponseMessage;
                        if (lre.R != LobbyTeamLeftEvent.Result.Ok)
                            yield return MessageBox.Show(AppRuntime.StringTable[$"LobbyTeamLeftEvent.Result.{lre.R}"]);

                        if (AppRuntime.User.Entity.Battle.CurrentLobbyTeam == null)
                            yield return CreateCoroutine(JoinLobbyTeam(content.LobbyTeamUid));
                    }
                }
                else
                    yield return CreateCoroutine(JoinLobbyTeam(content.LobbyTeamUid));
            }
        }

        IEnumerator JoinLobbyTeam(Protocol.LobbyTeams.LobbyTeamUid lobbyTeamUid)
        {
           
            var msg = new JoinLobbyTeam { InvitationType = TeamInvitationType.LobbyTeam, LobbyTeamUid = lobbyTeamUid };
            // The local check runs first. The request goes to the server only when the check
            // passes, and the server's response replaces the local result, so both kinds of
            // failure pass through the same branches below.
            var e = AppRuntime.User.Entity.Battle.JoinLobbyTeam(msg);
            if (e.R == LobbyTeamJoinedEvent.Result.Ok)
            {
                var req = AppRuntime.User.JoinLobbyTeam(msg);
                yield return req;
                e = (LobbyTeamJoinedEvent)req.ResponseMessage;
            }
            if (e.R == LobbyTeamJoinedEvent.Result.Ok)
            {
                yield return TeamRoomProxyDirector.Create(true);
            }
            else if (e.R == LobbyTeamJoinedEvent.Result.LevelNotEnough)
            {
                // The tip is filled with the lobby's unlock level and its localized name, keyed by
                // "LobbyType." plus the lobby id.
                var lobby = Protocol.DataConfig.User.Lobby.Lobbies.FindElement(lobbyTeamUid.Type);
                var lobbyName = AppRuntime.StringTable["LobbyType." + lobby.Id];
                TipsBox.Show(string.Format(AppRuntime.StringTable["LobbyTeamJoinedEvent.Result.LevelNotEnough"], lobby.UnlockLevel, lobbyName));
            }
            else if (AppRuntime.User.Entity.Battle.CurrentLobbyTeam != null)
            {
                yield return TeamRoomProxyDirector.Create(true);
            }
            else
            {
                yield return MessageBox.Show(AppRuntime.StringTable[$"LobbyTeamJoinedEvent.Result.{e.R}"]);
            }
         

        }
    }
}
