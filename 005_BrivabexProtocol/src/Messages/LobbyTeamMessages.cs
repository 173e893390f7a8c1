/*
 * Defines the lobby-team messages in two groups. Request classes derive from Dvm.Message: creating
 * or removing a team, adding or removing members, changing member preferences, handling user and
 * world invitations, applying as a team, and querying a team's status. Event classes derive from
 * EventSourcing.Event and record an outcome in a nested Result enum at tag 1. Every field carries
 * a ProtoSharp attribute and a FastBuff attribute with the same number, so one class serves both
 * serializers. Each class answers its Meta override from its own static s_metaInfo, which starts
 * null and holds whatever is later assigned to it.
 */
using System;
using System.Collections.Generic;

using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Carries a team type, team and character preferences and a leader id. LobbyTeamCreatedEvent
    /// repeats these same fields, each numbered one higher.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CreateLobbyTeam : Dvm.Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public Brivabex.Protocol.Lobbies.LobbyType LobbyTeamType;
        [ProtoField(2)]
        [FbField(2)]
        public Brivabex.Protocol.Lobbies.BattleTeamPref BattleTeamPref;
        [ProtoField(3)]
        [FbField(3)]
        public Brivabex.Protocol.Lobbies.BattleCharacterPref BattleCharacterPref;
        [ProtoField(4)]
        [FbField(4)]
        public UInt64 LeaderUserId;
        /// <summary>
        /// Nullable and marked Optional in both attributes, so null is a legal value here; the same
        /// holds for ChatRoomId below.
        /// </summary>
        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Optional)]
        public UInt64? LobbyTeamId;
        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public UInt64? ChatRoomId;

        /// <summary>
        /// Returns the shared static s_metaInfo instead of building metadata per instance, so every
        /// instance of this class sees one object. Every class in this file repeats the same
        /// pattern with its own static field.
        /// </summary>
        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        /// <summary>
        /// Starts null, so Meta yields null until this public field is assigned from outside the
        /// class.
        /// </summary>
        public static MetaInfo s_metaInfo = null;
    }

    /// <summary>
    /// Declares no fields, so its payload is only what Dvm.Message itself carries.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class RemoveLobbyTeam : Dvm.Message
    {
        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class AddLobbyTeamMember : Dvm.Message
    {
        /// <summary>
        /// Tags here start at 2, as in RemoveLobbyTeamMember and AddLobbyWorldInvitation, and no
        /// field in these classes uses tag 1.
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public UInt64 MemberUserId;
        [ProtoField(3)]
        [FbField(3)]
        public Brivabex.Protocol.Lobbies.BattleTeamPref BattleTeamPref;
        [ProtoField(4)]
        [FbField(4)]
        public Brivabex.Protocol.Lobbies.BattleCharacterPref BattleCharacterPref;
        [ProtoField(5)]
        [FbField(5)]
        public UInt32 PositionOrder;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class RemoveLobbyTeamMember : Dvm.Message
    {
        [ProtoField(2)]
        [FbField(2)]
        public UInt64 MemberUserId;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    /// <summary>
    /// Has the same four fields as AddLobbyTeamMember but numbered from 1, so matching fields do
    /// not share tags. For example, MemberUserId is tag 1 here and tag 2 there.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class AddLobbyUserInvitation : Dvm.Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public UInt64 MemberUserId;
        [ProtoField(2)]
        [FbField(2)]
        public Brivabex.Protocol.Lobbies.BattleTeamPref BattleTeamPref;
        [ProtoField(3)]
        [FbField(3)]
        public Brivabex.Protocol.Lobbies.BattleCharacterPref BattleCharacterPref;
        [ProtoField(4)]
        [FbField(4)]
        public UInt32 PositionOrder;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class RemoveLobbyUserInvitation : Dvm.Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public UInt64 MemberUserId;
        /// <summary>
        /// Optional and nullable; IsRejected below reports whether it holds a value.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public UInt64? InvitationSequence;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        /// <summary>
        /// True exactly when InvitationSequence is set: a sequence of 5 gives true and null gives
        /// false. It carries no field attribute and is computed from InvitationSequence each time
        /// it is read.
        /// </summary>
        public bool IsRejected => InvitationSequence.HasValue;
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class ChangeLobbyTeamMemberPrefs : Dvm.Message
    {
        /// <summary>
        /// Not marked Optional; each slot names its own member through UserId, so one message can
        /// change several members at once.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public TeamSlot[] Members;

        /// <summary>
        /// A nested slot type, separate from LobbyTeamSnapshot.TeamSlot.
        /// LobbyTeamMemberPrefsChangedEvent and QueryLobbyTeamStatusAck use that other type
        /// instead.
        /// </summary>
        [ProtoMessage]
        [FbMessage]
        public class TeamSlot
        {
            [ProtoField(1)]
            [FbField(1)]
            public Brivabex.Protocol.Lobbies.BattleTeamPref BattleTeamPref;
            [ProtoField(2)]
            [FbField(2)]
            public Brivabex.Protocol.Lobbies.BattleCharacterPref BattleCharacterPref;
            [ProtoField(3)]
            [FbField(3)]
            public UInt32 PositionOrder;
            [ProtoField(4)]
            [FbField(4)]
            public UInt64 UserId;
        }
        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class AcceptLobbyUserInvitation : Dvm.Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public UInt64 MemberUserId;
        /// <summary>
        /// Not nullable here, unlike in RemoveLobbyUserInvitation, so a value is always present,
        /// and it is 0 if never set.
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public UInt64 InvitationSequence;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class AddLobbyWorldInvitation : Dvm.Message
    {
        /// <summary>
        /// LobbyWorldInvitationAddedEvent carries this id again at tag 3 and has
        /// InvalidWorldChatRoomId among its outcomes.
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public UInt64 WorldChatRoomId;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class RemoveLobbyWorldInvitation : Dvm.Message
    {
        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class AcceptLobbyWorldInvitation : Dvm.Message
    {
        [ProtoField(1)]
        [FbField(1)]
        public UInt64 MemberUserId;
        [ProtoField(2)]
        [FbField(2)]
        public TeamInvitationType InvitationType;
        [ProtoField(3)]
        [FbField(3)]
        public UInt64 InvitationSequence;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class CreateTeamApplication : Dvm.Message
    {
        /// <summary>
        /// Nullable and Optional. No team preference, position or member id travels with this
        /// request.
        /// </summary>
        [ProtoField(1, Rule = ProtoFieldRule.Optional)]
        [FbField(1, Rule = FbFieldRule.Optional)]
        public Brivabex.Protocol.Lobbies.BattleCharacterPref? BattleCharacterPref;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyTeamCreatedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Implicit values run from Ok = 0 to NoEmptyTeamSlot = 5, so inserting a member anywhere
        /// but the end renumbers every member after it.
        /// </summary>
        public enum Result
        {
            Ok,
            AlreadyCreated,
            CreateLobbyTeamFailure,
            InitializeLobbyTeamFailure,
            CreateChatRoomFailure,
            NoEmptyTeamSlot,
        }
        /// <summary>
        /// The fields after this outcome code mirror CreateLobbyTeam with tags shifted by one; for
        /// example, LeaderUserId is tag 4 there and tag 5 here.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        [ProtoField(2)]
        [FbField(2)]
        public Brivabex.Protocol.Lobbies.LobbyType LobbyTeamType;
        [ProtoField(3)]
        [FbField(3)]
        public Brivabex.Protocol.Lobbies.BattleTeamPref BattleTeamPref;
        [ProtoField(4)]
        [FbField(4)]
        public Brivabex.Protocol.Lobbies.BattleCharacterPref BattleCharacterPref;
        [ProtoField(5)]
        [FbField(5)]
        public UInt64 LeaderUserId;
        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public UInt64? LobbyTeamId;
        [ProtoField(7, Rule = ProtoFieldRule.Optional)]
        [FbField(7, Rule = FbFieldRule.Optional)]
        public UInt64? ChatRoomId;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyTeamRemovedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Ok is 0 and AlreadyRemoved is 1 by implicit numbering.
        /// </summary>
        public enum Result
        {
            Ok,
            AlreadyRemoved,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyTeamMemberAddedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok,
            NoEmptyTeamSlot,
            AlreadyAdded,
            TeamRemoved,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        /// <summary>
        /// Tag 2 is unused. MemberUserId through PositionOrder occupy tags 3 to 6, one above their
        /// tags in AddLobbyTeamMember.
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public UInt64 MemberUserId;
        [ProtoField(4)]
        [FbField(4)]
        public Brivabex.Protocol.Lobbies.BattleTeamPref BattleTeamPref;
        [ProtoField(5)]
        [FbField(5)]
        public Brivabex.Protocol.Lobbies.BattleCharacterPref BattleCharacterPref;
        [ProtoField(6)]
        [FbField(6)]
        public UInt32 PositionOrder;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyTeamMemberRemovedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Ok = 0, LeaderCanNotRemove = 1, TeamMemberNotExist = 2; only the order of the members
        /// fixes these values.
        /// </summary>
        public enum Result
        {
            Ok,
            LeaderCanNotRemove,
            TeamMemberNotExist,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        /// <summary>
        /// Tag 2 is unused here as well, so MemberUserId sits at 3 rather than at 2 as in
        /// RemoveLobbyTeamMember.
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public UInt64 MemberUserId;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyUserInvitationAddedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Has the same members in the same order as LobbyTeamMemberAddedEvent.Result, so equal
        /// names share equal numeric values.
        /// </summary>
        public enum Result
        {
            Ok,
            NoEmptyTeamSlot,
            AlreadyAdded,
            TeamRemoved,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        /// <summary>
        /// Tags 3 to 6 sit two above their counterparts in AddLobbyUserInvitation, where
        /// MemberUserId is tag 1.
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public UInt64 MemberUserId;
        [ProtoField(4)]
        [FbField(4)]
        public Brivabex.Protocol.Lobbies.BattleTeamPref BattleTeamPref;
        [ProtoField(5)]
        [FbField(5)]
        public Brivabex.Protocol.Lobbies.BattleCharacterPref BattleCharacterPref;
        [ProtoField(6)]
        [FbField(6)]
        public UInt32 PositionOrder;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyUserInvitationRemovedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// TeamMemberAlreadyAdded is 1 here, and also 1 in LobbyUserInvitationAcceptedEvent.Result,
        /// because it is listed second in both.
        /// </summary>
        public enum Result
        {
            Ok,
            TeamMemberAlreadyAdded,
            UserInvitationNotExist,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        [ProtoField(3)]
        [FbField(3)]
        public UInt64 MemberUserId;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyTeamMemberPrefsChangedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        public enum Result
        {
            Ok,
            TeamSlotNotExist,
            TeamRemoved,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        /// <summary>
        /// Optional, so the list may be null. Its element type is LobbyTeamSnapshot.TeamSlot, not
        /// the nested slot of ChangeLobbyTeamMemberPrefs.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public List<LobbyTeamSnapshot.TeamSlot> ChangedTeamSlots;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyUserInvitationAcceptedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Ok = 0 through TeamRemoved = 3. TeamRemoved appears here but not in
        /// LobbyUserInvitationRemovedEvent.Result.
        /// </summary>
        public enum Result
        {
            Ok,
            TeamMemberAlreadyAdded,
            UserInvitationNotExist,
            TeamRemoved,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        [ProtoField(2)]
        [FbField(2)]
        public UInt64 MemberUserId;
        /// <summary>
        /// The leader and chat room ids are nullable and Optional, so an event can carry
        /// MemberUserId with either of them null.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public UInt64? LeaderUserId;
        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Optional)]
        public UInt64? ChatRoomId;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyWorldInvitationAddedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// InvalidWorldChatRoomId is 1 and TeamRemoved is 2 by implicit numbering.
        /// </summary>
        public enum Result
        {
            Ok,
            InvalidWorldChatRoomId,
            TeamRemoved,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        [ProtoField(3)]
        [FbField(3)]
        public UInt64 WorldChatRoomId;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyWorldInvitationRemovedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Ok is 0 and WorldInvitationNotExist is 1.
        /// </summary>
        public enum Result
        {
            Ok,
            WorldInvitationNotExist,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyWorldInvitationAcceptedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Five outcomes, Ok = 0 through TeamRemoved = 4. NoEmptyTeamSlot is 2 here but 1 in
        /// LobbyTeamMemberAddedEvent.Result, so equal names do not imply equal values across these
        /// enums.
        /// </summary>
        public enum Result
        {
            Ok,
            TeamMemberAlreadyAdded,
            NoEmptyTeamSlot,
            WorldInvitationNotExist,
            TeamRemoved,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        [ProtoField(2)]
        [FbField(2)]
        public UInt64 MemberUserId;
        /// <summary>
        /// The team preference, character preference and position are nullable and Optional here.
        /// AddLobbyTeamMember and the added events carry the same data as plain non-nullable
        /// values.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public Brivabex.Protocol.Lobbies.BattleTeamPref? BattleTeamPref;
        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Optional)]
        public Brivabex.Protocol.Lobbies.BattleCharacterPref? BattleCharacterPref;
        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Optional)]
        public UInt32? PositionOrder;
        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public UInt64? LeaderUserId;
        [ProtoField(7, Rule = ProtoFieldRule.Optional)]
        [FbField(7, Rule = FbFieldRule.Optional)]
        public UInt64? ChatRoomId;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class TeamApplicationCreatedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values are written out explicitly from 0 to 6, so, unlike the other Result enums here,
        /// these numbers stay fixed if members are reordered.
        /// </summary>
        public enum Result
        {
            Ok = 0,
            CreateLobbyApplicationFailure = 1,
            ValidateTeamMemberFailure = 2,
            TeamMemberBattleNotComplete = 3,
            TeamMemberTutorialNotComplete = 4,
            SelectLobbyFailure = 5,
            TeamRemoved = 6,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        /// <summary>
        /// Marked Optional, but its type carries no question mark, so it can hold null only if
        /// LobbyUid is a reference type.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public Brivabex.Protocol.Lobbies.LobbyUid LobbyUid;
        /// <summary>
        /// Nullable and Optional, so the event can carry R and LobbyUid with no application id.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public UInt64? ApplicationId;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyTeamInvitationsExpiredEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// The event holds only this outcome code beyond what EventSourcing.Event carries; it names
        /// no invitation or member.
        /// </summary>
        public enum Result
        {
            Ok,
            InvitationNotExist,
        }
        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class QueryLobbyTeamStatus : Dvm.Message
    {
        /// <summary>
        /// Uses LobbyTeamUid from the LobbyTeams namespace. This is the only request here with a
        /// team identifier field.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public Brivabex.Protocol.LobbyTeams.LobbyTeamUid LobbyTeamUid;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }

    [ProtoMessage]
    [FbMessage]
    public class QueryLobbyTeamStatusAck : Dvm.Message
    {
        /// <summary>
        /// Ok is 0 and TeamNotExist is 1 by implicit numbering.
        /// </summary>
        public enum Result
        {
            Ok,
            TeamNotExist,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        /// <summary>
        /// Same type as QueryLobbyTeamStatus.LobbyTeamUid, but at tag 2 rather than 1 because R
        /// takes tag 1.
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        public Brivabex.Protocol.LobbyTeams.LobbyTeamUid LobbyTeamUid;
        /// <summary>
        /// Uses the TeamStatus type nested in LobbyTeamSnapshot; it is not marked Optional.
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public LobbyTeamSnapshot.TeamStatus TeamStatus;
        /// <summary>
        /// An array of LobbyTeamSnapshot.TeamSlot, the same element type that
        /// LobbyTeamMemberPrefsChangedEvent holds in a List.
        /// </summary>
        [ProtoField(4)]
        [FbField(4)]
        public LobbyTeamSnapshot.TeamSlot[] TeamSlots;

        protected override MetaInfo Meta
        {
            get
            {
                return s_metaInfo;
            }
        }
        public static MetaInfo s_metaInfo = null;
    }
}
