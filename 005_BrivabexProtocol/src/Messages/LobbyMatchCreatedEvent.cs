/*
 * Event recording the creation of a lobby match from a set of application ids, listing its human
 * and AI players and the battle settings. The result is either Ok or NoGameplayAvailable. The
 * gameplay, room size, flags and scene are nullable and optional, so an event can leave any of
 * them out.
 */
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.EventSourcing;
using Event = Brivabex.Protocol.EventSourcing.Event;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class LobbyMatchCreatedEvent : Event
    {
        public enum Result
        {
            Ok,
            NoGameplayAvailable,
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public Result R;

        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public ulong[] Applications;

        [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
        public BattleRoomSnapshot.HumanPlayer[] HumanPlayers;

        /// <summary>
        /// Unlike HumanPlayers, the AI player array is optional, so it may be absent.
        /// </summary>
        [ProtoSharp.ProtoField(4, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(4, Rule = FastBuff.FbFieldRule.Optional)]
        public BattleRoomSnapshot.AIPlayer[] AIPlayers;

        [ProtoSharp.ProtoField(5), FastBuff.FbField(5)]
        public ulong MatchId;

        [ProtoSharp.ProtoField(6, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(6, Rule = FastBuff.FbFieldRule.Optional)]
        public BattleGameplay? BattleGameplay;

        [ProtoSharp.ProtoField(7, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(7, Rule = FastBuff.FbFieldRule.Optional)]
        public BattleRoomSize? BattleRoomSize;

        [ProtoSharp.ProtoField(8, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(8, Rule = FastBuff.FbFieldRule.Optional)]
        public BattleFlags? BattleFlags;

        [ProtoSharp.ProtoField(9, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(9, Rule = FastBuff.FbFieldRule.Optional)]
        public string Scene;
    }
}
