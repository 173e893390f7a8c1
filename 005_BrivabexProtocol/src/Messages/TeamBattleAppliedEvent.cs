/*
 * Reports an attempt to apply a team for a battle: a result code naming the check that failed,
 * plus the lobby uid and application id when they exist.
 */
using Dvm;
using Brivabex.Protocol.EventSourcing;
using System;
using Brivabex.Protocol.Lobbies;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage, FbMessage]
    public class TeamBattleAppliedEvent : Event
    {
        /// <summary>
        /// Ok is 0 and the eleven failure codes run from 1 to 11 without gaps.
        /// </summary>
        public enum Result : Int32
        {
            Ok = 0,
            LobbyTeamNotExist = 1,
            InOtherApplication = 2,
            BattleNotCompleted = 3,
            InvalidTeamStatus = 4,
            NotTeamLeader = 5,
            DifferentBattleTeamPrefs = 6,
            CreateLobbyApplicationFailure = 7,
            TeamMemberBattleNotComplete = 8,
            SeasonNotStarted = 9,
            TeamMemberTutorialNotComplete = 10,
            TeamRemoved = 11,
        }

        [ProtoField(1), FbField(1)]
        public Result R;
        /// <summary>
        /// LobbyUid is a reference and ApplicationId is nullable, so both can stay empty when R is
        /// not Ok.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public LobbyUid LobbyUid;
        [ProtoField(3, Rule = ProtoFieldRule.Optional), FbField(3, Rule = FbFieldRule.Optional)]
        public UInt64? ApplicationId;

        protected override MetaInfo Meta => s_metaInfo;

        public static MetaInfo s_metaInfo = null;
    }
}
