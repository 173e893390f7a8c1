/*
 * Defines the result events for session, chat, battle, lobby team, notification and rune actions.
 * Each is a class deriving from Event and marked for two serializers by paired
 * ProtoMessage/FbMessage and ProtoField/FbField attributes, and each field carries the same number
 * in both attributes. Every class but one leads with a required field 1 holding a nested Result
 * enum whose first member is Ok, so Ok has the value 0. Payload fields follow and are mostly
 * optional. Some events nest others: reward, rune and notification events carry currency, item or
 * lobby status events as sub-messages. Each class keeps its own static s_metaInfo, which starts as
 * null, and returns it through the overridden Meta property, so Meta yields null until something
 * assigns that field.
 */
using System;
using Brivabex.Protocol.EventSourcing;
using static Dvm.Message;
using Brivabex.Protocol.Chat;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.LobbyTeams;
namespace Brivabex.Protocol.Messages
{
#region UserInitializedEvent
/// <summary>
/// Carries nothing but the outcome, so R can hold only Ok (0) or AlreadyInitialized (1).
/// </summary>
[ProtoMessage]
[FbMessage]
public class UserInitializedEvent : Event
{
    /// <summary>
    /// Required field 1; since Ok is the first member and therefore 0, a freshly constructed event
    /// reports Ok until R is set.
    /// </summary>
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        AlreadyInitialized,
    }
    /// <summary>
    /// Declared per class, so all UserInitializedEvent instances share this one value and it is
    /// separate from every other event's s_metaInfo; it is null until assigned outside this class.
    /// </summary>
    public static MetaInfo s_metaInfo = null;
    /// <summary>
    /// Returns the class-wide static rather than anything stored on the instance, so assigning
    /// s_metaInfo changes what Meta returns for all existing and future instances.
    /// </summary>
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion UserInitializedEvent

#region ChannelLogoutedEvent
[ProtoMessage]
[FbMessage]
public class ChannelLogoutedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        InvalidGuid,
        AlreadyLogout,
        NoOnlineTimeout,
    }
    /// <summary>
    /// Optional fields use nullable value types, so each of OnlineTime, TotalOnlineTime and
    /// FriendCount can be left null independently of the others and of R.
    /// </summary>
    [ProtoField(2, Rule = ProtoFieldRule.Optional)] [FbField(2, Rule = FbFieldRule.Optional)] public Int64? OnlineTime;

    [ProtoField(3, Rule = ProtoFieldRule.Optional)] [FbField(3, Rule = FbFieldRule.Optional)] public Int64? TotalOnlineTime;

    [ProtoField(4, Rule = ProtoFieldRule.Optional)] [FbField(4, Rule = FbFieldRule.Optional)] public UInt32? FriendCount;
    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion ChannelLogoutedEvent

#region SessionTokenValidatedEvent
[ProtoMessage]
[FbMessage]
public class SessionTokenValidatedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        InvalidSessionToken,
    }
    /// <summary>
    /// Optional and nullable, so it can be absent even when R is Ok; readers should test HasValue
    /// before using it.
    /// </summary>
    [ProtoField(2, Rule = ProtoFieldRule.Optional)] [FbField(2, Rule = FbFieldRule.Optional)] public Int64? TotalOnlineTime;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion SessionTokenValidatedEvent

#region WorldChatRoomJoinedEvent
[ProtoMessage]
[FbMessage]
public class WorldChatRoomJoinedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        QueryChatRoomFailure,
        JoinChatRoomFailure,
        AlreadyJoined,
    }
    /// <summary>
    /// The room is described twice, as a ChatRoomUid object and as a numeric ChatRoomId, and both
    /// are optional and set independently, so either, both or neither may be present.
    /// </summary>
    [ProtoField(2, Rule = ProtoFieldRule.Optional)] [FbField(2, Rule = FbFieldRule.Optional)] public ChatRoomUid ChatRoomUid;

    [ProtoField(3, Rule = ProtoFieldRule.Optional)] [FbField(3, Rule = FbFieldRule.Optional)] public UInt64? ChatRoomId;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion WorldChatRoomJoinedEvent

#region BattlePlayerLikedEvent
[ProtoMessage]
[FbMessage]
public class BattlePlayerLikedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        BattleNotFind,
        CanNotLikeSelf,
        BattleNotComplete,
        PlayerNotFind,
        AleadyLiked,
    }
    /// <summary>
    /// Optional UserId, nullable so it can stay empty for any of the five non-Ok results as well as
    /// for Ok.
    /// </summary>
    [ProtoField(2, Rule = ProtoFieldRule.Optional)] [FbField(2, Rule = FbFieldRule.Optional)] public UInt64? UserId;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion BattlePlayerLikedEvent

#region BattleTutorialProgressChangedEvent
[ProtoMessage]
[FbMessage]
public class BattleTutorialProgressChangedEvent : Event
{
    /// <summary>
    /// The only event in this set without a Result: field 1 is the progress value itself and is
    /// required.
    /// </summary>
    [ProtoField(1)] [FbField(1)] public BattleTutorialProgress TutorialProgress;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion BattleTutorialProgressChangedEvent

#region BestPlayerRewardAcquiredEvent
[ProtoMessage]
[FbMessage]
public class BestPlayerRewardAcquiredEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        RoundNotComplete,
        AlreadyAcquiredReward,
        NotPlayBestPlayer,
        NotInTopThree,
        QueryWorldRankingFailure,
        /// <summary>
        /// AlreadyAcquired is pinned to 6, the same value it would take implicitly after
        /// QueryWorldRankingFailure (5); the explicit value keeps it at 6 even if members are
        /// inserted above it, while AlreadyAcquiredReward stays at its implicit 2.
        /// </summary>
        AlreadyAcquired = 6,
    }
    [ProtoField(2, Rule = ProtoFieldRule.Optional)] [FbField(2, Rule = FbFieldRule.Optional)] public RankingsUid RankingId;

    /// <summary>
    /// Arrays of nested events, so a single reward message can report several currency increases
    /// and several item increases alongside the optional ranking.
    /// </summary>
    [ProtoField(3, Rule = ProtoFieldRule.Optional)] [FbField(3, Rule = FbFieldRule.Optional)] public CurrencyIncreasedEvent[] CurrenciesIncreased;

    [ProtoField(4, Rule = ProtoFieldRule.Optional)] [FbField(4, Rule = FbFieldRule.Optional)] public ItemIncreasedEvent[] ItemsIncreased;

    [ProtoField(5, Rule = ProtoFieldRule.Optional)] [FbField(5, Rule = FbFieldRule.Optional)] public PlayerRanking PlayerRanking;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion BestPlayerRewardAcquiredEvent

#region LobbyTeamLaunchedEvent
[ProtoMessage]
[FbMessage]
public class LobbyTeamLaunchedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        InOtherLobbyTeam,
        LevelNotEnough,
        SeasonNotStarted,
        TutorialNotCompleted,
        CreateLobbyTeamFailure,
    }
    /// <summary>
    /// Fields 2 to 4 are required in the schema, unlike the two ids in fields 5 and 6, which are
    /// optional and nullable.
    /// </summary>
    [ProtoField(2)] [FbField(2)] public LobbyType LobbyTeamType;

    [ProtoField(3)] [FbField(3)] public BattleTeamPref BattleTeamPref;

    [ProtoField(4)] [FbField(4)] public BattleCharacterPref BattleCharacterPref;

    /// <summary>
    /// LobbyTeamId and ChatRoomId are independent nullable ids, so one can be set without the
    /// other.
    /// </summary>
    [ProtoField(5, Rule = ProtoFieldRule.Optional)] [FbField(5, Rule = FbFieldRule.Optional)] public UInt64? LobbyTeamId;

    [ProtoField(6, Rule = ProtoFieldRule.Optional)] [FbField(6, Rule = FbFieldRule.Optional)] public UInt64? ChatRoomId;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyTeamLaunchedEvent

#region LobbyTeamDismissedEvent
[ProtoMessage]
[FbMessage]
public class LobbyTeamDismissedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        TeamNotExist,
        NotTeamLeader,
        AlreadyRemoved,
        RemoveLobbyTeamFailure,
    }
    /// <summary>
    /// Dismissal reports only its outcome; the R values range from Ok (0) to RemoveLobbyTeamFailure
    /// (4).
    /// </summary>
    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyTeamDismissedEvent

#region LobbyTeamMemberInvitedEvent
[ProtoMessage]
[FbMessage]
public class LobbyTeamMemberInvitedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        TeamNotExist,
        NotTeamLeader,
        AlreadyAdded,
        AddLobbyUserInvitationFailure,
        NoEmptyTeamSlot,
        TeamRemoved,
    }
    /// <summary>
    /// Every payload field here is required, including PositionOrder, so an invitation message
    /// always carries a user, both prefs and a position whatever R holds.
    /// </summary>
    [ProtoField(2)] [FbField(2)] public UInt64 UserId;

    [ProtoField(3)] [FbField(3)] public BattleTeamPref BattleTeamPref;

    [ProtoField(4)] [FbField(4)] public BattleCharacterPref BattleCharacterPref;

    [ProtoField(5)] [FbField(5)] public UInt32 PositionOrder;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyTeamMemberInvitedEvent

#region LobbyTeamMemberKickedEvent
[ProtoMessage]
[FbMessage]
public class LobbyTeamMemberKickedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        TeamNotExist,
        NotTeamLeader,
        CanNotKickLeader,
        TeamMemberNotExist,
        RemoveLobbyMemberFailure,
    }
    /// <summary>
    /// Required even when R is not Ok, so the kicked user's id is present for every outcome.
    /// </summary>
    [ProtoField(2)] [FbField(2)] public UInt64 UserId;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyTeamMemberKickedEvent

#region LobbyTeamJoinedEvent
[ProtoMessage]
[FbMessage]
public class LobbyTeamJoinedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        AlreadyJoined,
        InOtherLobbyTeam,
        BattleNotCompleted,
        SeasonNotStarted,
        LevelNotEnough,
        AcceptLobbyUserInvitationFailure,
        RemoveLobbyUserInvitationFailure,
        AcceptLobbyWorldInvitationFailure,
        TutorialNotCompleted,
        NoEmptyTeamSlot,
        WorldInvitationNotExist,
        UserInvitationNotExist,
        TeamRemoved,
    }
    /// <summary>
    /// Tags jump from 2 to 4 and from 7 to 9; fields are matched by these numbers rather than by
    /// declaration order, so 3 and 8 are simply not used by this class.
    /// </summary>
    [ProtoField(2)] [FbField(2)] public LobbyTeamUid LobbyTeamUid;

    [ProtoField(4)] [FbField(4)] public TeamInvitationType InvitationType;

    /// <summary>
    /// InvitationType, InvitationSequence and AcceptInvitation are required and sit beside the team
    /// uid.
    /// </summary>
    [ProtoField(5)] [FbField(5)] public UInt64 InvitationSequence;

    [ProtoField(6)] [FbField(6)] public bool AcceptInvitation;

    /// <summary>
    /// LeaderUserId and ChatRoomId are the only optional fields here, both nullable.
    /// </summary>
    [ProtoField(7, Rule = ProtoFieldRule.Optional)] [FbField(7, Rule = FbFieldRule.Optional)] public UInt64? LeaderUserId;

    [ProtoField(9, Rule = ProtoFieldRule.Optional)] [FbField(9, Rule = FbFieldRule.Optional)] public UInt64? ChatRoomId;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyTeamJoinedEvent

#region LobbyTeamLeftEvent
[ProtoMessage]
[FbMessage]
public class LobbyTeamLeftEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        TeamNotExist,
        LeaderCanNotLeave,
        RemoveLobbyTeamMemberFailure,
    }
    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyTeamLeftEvent

#region LobbyTeamStatusUpdatedEvent
[ProtoMessage]
[FbMessage]
public class LobbyTeamStatusUpdatedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        TeamNotExist,
        TeamMemberNotExist,
        QueryTeamStatusFailure,
        /// <summary>
        /// UserKicked is pinned to 4, which equals its implicit position after
        /// QueryTeamStatusFailure (3), so it keeps that value if members are added before it.
        /// </summary>
        UserKicked = 4,
    }
    /// <summary>
    /// The status and slot types are nested inside LobbyTeamSnapshot; TeamStatus is required while
    /// the member slot array is optional.
    /// </summary>
    [ProtoField(2)] [FbField(2)] public LobbyTeamSnapshot.TeamStatus TeamStatus;

    [ProtoField(3, Rule = ProtoFieldRule.Optional)] [FbField(3, Rule = FbFieldRule.Optional)] public LobbyTeamSnapshot.TeamSlot[] TeamMembers;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyTeamStatusUpdatedEvent

#region LobbyTeamMemberPrefsExchangedEvent
[ProtoMessage]
[FbMessage]
public class LobbyTeamMemberPrefsExchangedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        TeamNotExist,
        NotTeamLeader,
        TeamSlotNotExist,
        ChangeTeamMemberPrefsFailure,
        /// <summary>
        /// UserKicked is pinned to 5, matching its implicit position after
        /// ChangeTeamMemberPrefsFailure (4); this enum's numbering is separate from
        /// LobbyTeamStatusUpdatedEvent's, where UserKicked is 4.
        /// </summary>
        UserKicked = 5,
    }
    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyTeamMemberPrefsExchangedEvent

#region UserInvitationWithdrewEvent
[ProtoMessage]
[FbMessage]
public class UserInvitationWithdrewEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        TeamNotExist,
        NotTeamLeader,
        CanNotKickLeader,
        TeamMemberAlreadyAdded,
        UserInvitationNotExist,
        RemoveLobbyUserInvitationFailure,
    }
    [ProtoField(2)] [FbField(2)] public UInt64 UserId;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion UserInvitationWithdrewEvent

#region LobbyApplicationStatusChangedEvent
[ProtoMessage]
[FbMessage]
public class LobbyApplicationStatusChangedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        BattleNotExist,
    }
    [ProtoField(2)] [FbField(2)] public LobbyUid LobbyUid;

    [ProtoField(3)] [FbField(3)] public UInt64 ApplicationId;

    [ProtoField(4)] [FbField(4)] public bool IsApplicationMatched;

    [ProtoField(5)] [FbField(5)] public bool IsApplicationRemoved;

    /// <summary>
    /// Both lack counts are optional nullable UInt32 values, so each can be absent independently of
    /// the required application flags in fields 4 and 5.
    /// </summary>
    [ProtoField(6, Rule = ProtoFieldRule.Optional)] [FbField(6, Rule = FbFieldRule.Optional)] public UInt32? CatLackCount;

    [ProtoField(7, Rule = ProtoFieldRule.Optional)] [FbField(7, Rule = FbFieldRule.Optional)] public UInt32? MouseLackCount;

    /// <summary>
    /// BattleRoomId is optional here, whereas LobbyBattleStatusChangedEvent below carries it as a
    /// required field.
    /// </summary>
    [ProtoField(8, Rule = ProtoFieldRule.Optional)] [FbField(8, Rule = FbFieldRule.Optional)] public UInt64? BattleRoomId;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyApplicationStatusChangedEvent

#region LobbyTeamStatusChangedEvent
[ProtoMessage]
[FbMessage]
public class LobbyTeamStatusChangedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        TeamNotExist,
    }
    [ProtoField(2)] [FbField(2)] public LobbyTeamUid LobbyTeamUid;

    /// <summary>
    /// Required flag, so the message states whether the team was removed even when R is
    /// TeamNotExist.
    /// </summary>
    [ProtoField(3)] [FbField(3)] public bool IsTeamRemoved;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyTeamStatusChangedEvent

#region LobbyBattleStatusChangedEvent
[ProtoMessage]
[FbMessage]
public class LobbyBattleStatusChangedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        BattleNotExist,
    }
    [ProtoField(2)] [FbField(2)] public LobbyUid LobbyUid;

    [ProtoField(3)] [FbField(3)] public UInt64 ApplicationId;

    [ProtoField(4)] [FbField(4)] public UInt64 BattleRoomId;

    [ProtoField(5)] [FbField(5)] public UInt64 ChatRoomId;

    /// <summary>
    /// All nine fields, including the string connection data, are required; the strings are
    /// reference types and rely on being filled before the event is written.
    /// </summary>
    [ProtoField(6)] [FbField(6)] public String LoginToken;

    [ProtoField(7)] [FbField(7)] public String SceneName;

    [ProtoField(8)] [FbField(8)] public String ServerAddress;

    /// <summary>
    /// UInt16 limits the port to the range 0 to 65535.
    /// </summary>
    [ProtoField(9)] [FbField(9)] public UInt16 ServerPort;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion LobbyBattleStatusChangedEvent

#region NotificationsFetchedEvent
[ProtoMessage]
[FbMessage]
public class NotificationsFetchedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        /// <summary>
        /// Ok is the only Result member, so R always holds 0 unless an undefined value is cast in.
        /// </summary>
        Ok,
    }
    /// <summary>
    /// StartNotificationSequence is required, whereas the notification array that follows is
    /// optional.
    /// </summary>
    [ProtoField(2)] [FbField(2)] public UInt64 StartNotificationSequence;

    [ProtoField(3, Rule = ProtoFieldRule.Optional)] [FbField(3, Rule = FbFieldRule.Optional)] public NotificationQueueSnapshot.Notification[] Notifications;

    /// <summary>
    /// Embeds three status events declared in this file under tags 11 to 13, each optional, so a
    /// single fetch can carry any combination of lobby application, battle and team status changes.
    /// </summary>
    [ProtoField(11, Rule = ProtoFieldRule.Optional)] [FbField(11, Rule = FbFieldRule.Optional)] public LobbyApplicationStatusChangedEvent LobbyApplicationStatusChanged;

    [ProtoField(12, Rule = ProtoFieldRule.Optional)] [FbField(12, Rule = FbFieldRule.Optional)] public LobbyBattleStatusChangedEvent LobbyBattleStatusChanged;

    [ProtoField(13, Rule = ProtoFieldRule.Optional)] [FbField(13, Rule = FbFieldRule.Optional)] public LobbyTeamStatusChangedEvent LobbyTeamStatusChanged;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion NotificationsFetchedEvent

#region RunePageBoughtEvent
[ProtoMessage]
[FbMessage]
public class RunePageBoughtEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        AlreadyBought,
        DiamondNotEnough,
        MaxCount,
    }
    /// <summary>
    /// NewPageIndex is nullable, so it can stay empty for AlreadyBought, DiamondNotEnough or
    /// MaxCount.
    /// </summary>
    [ProtoField(2, Rule = ProtoFieldRule.Optional)] [FbField(2, Rule = FbFieldRule.Optional)] public UInt32? NewPageIndex;

    /// <summary>
    /// A nested CurrencyDecreasedEvent reports the spend as a sub-message instead of copying
    /// currency fields into this class.
    /// </summary>
    [ProtoField(3, Rule = ProtoFieldRule.Optional)] [FbField(3, Rule = FbFieldRule.Optional)] public CurrencyDecreasedEvent CurrencyDecreased;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion RunePageBoughtEvent

#region RuneUnlockedEvent
[ProtoMessage]
[FbMessage]
public class RuneUnlockedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        InvalidTemplateId,
        LevelNotEnough,
        GoldNotEnough,
        AlreadyUnlock,
    }
    /// <summary>
    /// String is a reference type, so the optional TemplateId is left as null when unset rather
    /// than needing a nullable wrapper.
    /// </summary>
    [ProtoField(2, Rule = ProtoFieldRule.Optional)] [FbField(2, Rule = FbFieldRule.Optional)] public String TemplateId;

    /// <summary>
    /// The same nested CurrencyDecreasedEvent pattern as RunePageBoughtEvent, here reporting the
    /// cost of unlocking.
    /// </summary>
    [ProtoField(3, Rule = ProtoFieldRule.Optional)] [FbField(3, Rule = FbFieldRule.Optional)] public CurrencyDecreasedEvent CurrencyDecreased;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion RuneUnlockedEvent

#region RuneUpgradedEvent
[ProtoMessage]
[FbMessage]
public class RuneUpgradedEvent : Event
{
    [ProtoField(1)] [FbField(1)] public Result R;
    public enum Result
    {
        Ok,
        InvalidTemplateId,
        GoldNotEnough,
        MaxLevel,
    }
    /// <summary>
    /// RuneUpgradedEvent reuses the TemplateId and CurrencyDecreased layout of RuneUnlockedEvent
    /// but shifts CurrencyDecreased to tag 4 to make room for Level at tag 3.
    /// </summary>
    [ProtoField(2, Rule = ProtoFieldRule.Optional)] [FbField(2, Rule = FbFieldRule.Optional)] public String TemplateId;

    [ProtoField(3, Rule = ProtoFieldRule.Optional)] [FbField(3, Rule = FbFieldRule.Optional)] public UInt32 Level;

    [ProtoField(4, Rule = ProtoFieldRule.Optional)] [FbField(4, Rule = FbFieldRule.Optional)] public CurrencyDecreasedEvent CurrencyDecreased;

    public static MetaInfo s_metaInfo = null;
    protected override MetaInfo Meta { get { return s_metaInfo; } }
}
#endregion RuneUpgradedEvent
}
