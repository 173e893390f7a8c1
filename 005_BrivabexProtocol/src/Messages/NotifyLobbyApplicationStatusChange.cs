/*
 * A lobby application notification whose Result names the kind of change: application created,
 * application removed, battle room created or battle room started. It identifies the lobby and the
 * application, and may also carry lack counts and a battle room id.
 */
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// 大厅申请状态发生变化时的通知
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class NotifyLobbyApplicationStatusChange : Message
    {
        public enum Result
        {
            ApplicationCreated,
            
            ApplicationRemoved,

            BattleRoomCreated,
            
            BattleRoomStarted,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public LobbyUid LobbyUid;

        [ProtoField(3)]
        [FbField(3)]
        public ulong ApplicationId;

        /// <summary>
        /// These three optional fields are nullable, so an unset one stays null rather than reading
        /// as 0. Check HasValue before reading Value, which throws InvalidOperationException on
        /// null.
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Optional)]
        public uint? CatLackCount;

        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Optional)]
        public uint? MouseLackCount;

        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public ulong? BattleRoomId;
        
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
