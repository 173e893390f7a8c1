/*
 * Event recording an attempt to complete a lobby match, with result codes for a missing match, a
 * repeat completion or a failed battle room creation.
 */
using Brivabex.Protocol.EventSourcing;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class LobbyMatchCompletedEvent : Event
    {
        public enum Result
        {
            Ok,
            MatchNotExist,
            AlreadyCompleted,
            CreateBattleRoomFailure,
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public Result R;

        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public ulong MatchId;

        /// <summary>
        /// Nullable and marked optional, so an event can carry no battle room id.
        /// </summary>
        [ProtoSharp.ProtoField(3, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
        public ulong? BattleRoomId;
    }
}
