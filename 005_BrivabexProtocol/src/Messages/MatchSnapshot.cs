/*
 * Gameplay snapshot holding lobby game results, each tied to a battle room id, a lobby id, a
 * GameResult and a time. FreestyleMatchSnapshot and LadderTournamentSnapshot derive from it.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class MatchSnapshot : UserSnapshot.GameplaySnapshot
    {
        /// <summary>
        /// Initialized empty so the list can be used before anything is added.
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public List<LobbyGameResult> LobbyGameResults = new List<LobbyGameResult>();

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class LobbyGameResult
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public ulong BattleRoomId;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public LobbyUid LobbyUid;

            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public GameResult GameResult;

            [ProtoSharp.ProtoField(4)]
            [FastBuff.FbField(4)]
            public long Time;
        }
    }
}
