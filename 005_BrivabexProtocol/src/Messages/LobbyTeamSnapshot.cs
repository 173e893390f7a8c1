/*
 * Snapshot of a lobby team: its id, chat room, leader, list of slots, status, creation time and an
 * optional world invitation chat room id. Each slot holds team and character preferences, a
 * position order, and the user who occupies it with that user's status. The slot status enum and
 * the team status enum each declare two aliases that share values with earlier members.
 */
using System.Collections.Generic;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.LobbyTeams;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class LobbyTeamSnapshot : Snapshot
    {
        public enum TeamSlotStatus
        {
            Empty,
            Member,
            UserInvitation,
            /// <summary>
            /// Invited equals UserInvitation and Joined equals Member, so each pair carries the
            /// same value and compares equal.
            /// </summary>
            Invited = UserInvitation,
            Joined = Member,
        }

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class TeamSlot
        {
            [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
            public BattleTeamPref BattleTeamPref;

            [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
            public BattleCharacterPref BattleCharacterPref;

            [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
            public uint PositionOrder;

            [ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
            public TeamSlotStatus Status;

            [ProtoSharp.ProtoField(5), FastBuff.FbField(5)]
            public ulong UserId;

            /// <summary>
            /// Sets the occupant and its status in one call, so the two fields are always updated
            /// together.
            /// </summary>
            public void SetUser(ulong userId, TeamSlotStatus status)
            {
                UserId = userId;
                Status = status;
            }

            public void ResetUser()
            {
                UserId = default;
                Status = TeamSlotStatus.Empty;
            }

            /// <summary>
            /// MemberwiseClone makes a shallow copy of every field of the slot.
            /// </summary>
            public TeamSlot Clone() => (TeamSlot) MemberwiseClone();
        }

        public enum TeamStatus
        {
            Created,
            Removed,
            /// <summary>
            /// Exist shares its value with Created, and NotExist shares its value with Removed.
            /// </summary>
            Exist = Created,
            NotExist = Removed,
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
        public LobbyTeamUid LobbyTeamUid;

        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public ulong ChatRoomId;

        [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
        public ulong LeaderUserId;

        [ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
        public List<TeamSlot> Slots = new List<TeamSlot>();

        [ProtoSharp.ProtoField(5), FastBuff.FbField(5)]
        public TeamStatus Status;

        [ProtoSharp.ProtoField(6), FastBuff.FbField(6)]
        public long CreateTime;
        
        [ProtoSharp.ProtoField(7, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(7, Rule = FastBuff.FbFieldRule.Optional)]
        public ulong? WorldInvitationChatRoomId;
    }
}
