/*
 * Entry point for sharing to QQ or WeChat: it picks an icon and localized text, then routes to
 * QQSharing or WeChatSharing according to the enum it is given. ShareApp and ShareTeamInvitation
 * load an icon texture, send a structured message and dispose the texture reference after the
 * send. ShareTeamInvitation also attaches a join-team payload built from the current lobby team.
 * SharePhoto forwards a screenshot to the chosen scene and then destroys that texture.
 */
using Brivabex.App;
using Brivabex.Protocol.Messages;
using Brivabex.Utils;
using Dvm;
using System;
using UnityEngine;

namespace Brivabex.Platforms
{
	class Sharing
	{
		public static readonly Sharing Instance = new Sharing ();

        public enum StructurePlatform
        {
            QQ,
            WeChat
        }

        public void ShareApp(StructurePlatform platform)
		{
            // Loaded for each call and released once the message has been handed to the platform
            // sender.
            var textureRef = AppRuntime.AssetDepot.Load<Texture2D>("UI/Icons/ShareIcon_App.png");

            switch (platform)
            {
                case StructurePlatform.QQ:
                    // Only icon, title and description are given, so QQ uses the Invite tag and
                    // empty game and platform data.
                    QQSharing.Instance.ShareStructure(textureRef.Asset,
                        AppRuntime.StringTable["Sharing.Tencent.ShareApp.Title"],
                        AppRuntime.StringTable["Sharing.Tencent.ShareApp.Description"]);
                    break;
                case StructurePlatform.WeChat:
                    WeChatSharing.Instance.ShareStructure(textureRef.Asset,
                        AppRuntime.StringTable["Sharing.Tencent.ShareApp.Title"],
                        AppRuntime.StringTable["Sharing.Tencent.ShareApp.Description"]);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("platform", platform, null);
            }
            
			DisposableObject.SafeDispose(ref textureRef);
		}

		public void ShareTeamInvitation (StructurePlatform platform)
		{
			// The user must currently be in a lobby team; reading LobbyTeamUid from a null team
			// would throw.
			var team = AppRuntime.User.Entity.Battle.CurrentLobbyTeam;
			// The serialized join request travels with the message, as gameData in the QQ URL and
			// as the fourth argument for WeChat.
			var content = new JoinLobbyTeamContent (team.LobbyTeamUid).ToString ();

			Debug.Log(content);
            
            var textureRef = AppRuntime.AssetDepot.Load<Texture2D>("UI/Icons/ShareIcon_Invite.png");

            // Keys include the team uid's Type, so each team type has its own title and
            // description entry in the string table.
            var title = AppRuntime.StringTable[string.Format("Sharing.Tencent.ShareTeamInvite.{0}.Title", team.LobbyTeamUid.Type)];
            var desc =  AppRuntime.StringTable[string.Format("Sharing.Tencent.ShareTeamInvite.{0}.Description", team.LobbyTeamUid.Type)];
            
            switch (platform)
            {
                case StructurePlatform.QQ:
                    // The named argument skips adTag, which keeps its default of Invite.
                    QQSharing.Instance.ShareStructure(textureRef.Asset,
                        title,
                        desc,
                        gameData: content);
                    break;
                case StructurePlatform.WeChat:
                    WeChatSharing.Instance.ShareStructure(textureRef.Asset,
                        title,
                        desc,
                        WeChatSharing.MediaTagName.Invite,
                        content);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("platform", platform, null);
            }
            
            DisposableObject.SafeDispose(ref textureRef);
		}

        public enum PicturePlatform
        {
            QQSession,
            QZone,
            WeChatSession,
            WeChatTimeline
        }
        
        /// <summary>
        /// Each picture target maps to one sender and one scene, for example WeChatTimeline goes to
        /// WeChatSharing with the Timeline scene.
        /// </summary>
        public void SharePhoto(Texture2D screenshot, PicturePlatform platform)
        {
            switch (platform)
            {
                case PicturePlatform.QQSession:
                    QQSharing.Instance.SharePhoto(screenshot, QQSharing.QQScene.Session);
                    break;
                case PicturePlatform.QZone:
                    QQSharing.Instance.SharePhoto(screenshot, QQSharing.QQScene.QZone);
                    break;
                case PicturePlatform.WeChatSession:
                    WeChatSharing.Instance.SharePhoto(screenshot, WeChatSharing.WeChatScene.Session);
                    break;
                case PicturePlatform.WeChatTimeline:
                    WeChatSharing.Instance.SharePhoto(screenshot, WeChatSharing.WeChatScene.Timeline);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("platform", platform, null);
            }
            
            // The screenshot is destroyed here, so callers hand over ownership and must not use
            // the texture after this call.
            Texture2D.Destroy(screenshot);
        }
	}


}
