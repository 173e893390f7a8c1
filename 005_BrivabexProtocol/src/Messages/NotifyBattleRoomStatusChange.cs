/*
 * A battle room status notification. It carries the lobby and application ids, the battle and chat
 * room ids, a login token, a scene name, and a server address and port. Its attributes are written
 * fully qualified rather than imported, with the same nine field numbers in both sets.
 */
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// 战斗房间状态发生变化时的通知
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class NotifyBattleRoomStatusChange : Message
    {
        public enum Result
        {
            Ok,
        }

        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public Result R;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public LobbyUid LobbyUid;

        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public ulong ApplicationId;

        [ProtoSharp.ProtoField(4)]
        [FastBuff.FbField(4)]
        public ulong BattleRoomId;

        [ProtoSharp.ProtoField(5)]
        [FastBuff.FbField(5)]
        public ulong ChatRoomId;

        [ProtoSharp.ProtoField(6)]
        [FastBuff.FbField(6)]
        public string LoginToken;

        [ProtoSharp.ProtoField(7)]
        [FastBuff.FbField(7)]
        public string SceneName;

        [ProtoSharp.ProtoField(8)]
        [FastBuff.FbField(8)]
        public string ServerAddress;
        
        /// <summary>
        /// ushort covers the full 0–65535 range, so any TCP or UDP port number fits without
        /// conversion.
        /// </summary>
        [ProtoSharp.ProtoField(9)]
        [FastBuff.FbField(9)]
        public ushort ServerPort;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
