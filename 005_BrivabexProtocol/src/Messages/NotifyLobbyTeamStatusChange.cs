/*
 * A lobby team notification naming the team by LobbyTeamUid, with a Result of Ok, TeamNotExist or
 * TeamMemberNotExist. It carries nothing else about the team.
 */
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.LobbyTeams;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// 大厅组队状态发生变化时的通知（用户信息客户端也有缓存，所以通知的时候我们不携带更新的用户信息）
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class NotifyLobbyTeamStatusChange : Message
    {
        /// <summary>
        /// Members are numbered implicitly from 0 to 2 in declaration order.
        /// </summary>
        public enum Result
        {
            Ok,
            
            TeamNotExist,
            
            TeamMemberNotExist,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        
        [ProtoField(2)]
        [FbField(2)]
        public LobbyTeamUid LobbyTeamUid;
        
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
