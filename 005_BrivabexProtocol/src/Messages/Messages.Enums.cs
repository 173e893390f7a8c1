/*
 * Declares the protocol's plain enums. The serializers in this document write enum fields by
 * casting them to int and read them back by casting the decoded int, so the numeric values, not
 * the names, are what travel and must stay stable. Several enums also declare aliases that share a
 * value with another member.
 */
using Brivabex.Protocol;

namespace Brivabex.Protocol.Messages
{
#region Constants

public enum IconType
{
    System = 0,
    User = 1,
    Channel = 2,
    Default = 3,
}
/// <summary>
/// From ChunkUploaded on, each failure is its stage value plus one, e.g. PreliminaryAudit 8,
/// PreliminaryAuditFailure 9.
/// </summary>
public enum IconStatus
{
    Initial = 0,
    ManifestCreated = 1,
    ChunkUploaded = 2,
    ChunkUploadFailure = 3,
    ThumbnailGenerated = 4,
    ThumbnailGenerationFailure = 5,
    CdnPrefetched = 6,
    CdnPrefetchFailure = 7,
    PreliminaryAudit = 8,
    PreliminaryAuditFailure = 9,
    FinalAudit = 10,
    FinalAuditFailure = 11,
    /// <summary>
    /// Ok is an alias for FinalAudit, so both names are 10 and a completed icon cannot be told
    /// apart from one that has passed final audit.
    /// </summary>
    Ok = FinalAudit,
}
#endregion Constants

#region ObjectStorageType

/// <summary>
/// Byte-backed, so values must stay within 0 to 255.
/// </summary>
public enum ObjectStorageType : byte
{
    Icon = 0,
}
#endregion ObjectStorageType

#region Permissions

public enum ChatSenderType
{
    User = 0,
    System = 1,
}
public enum ChatContentType
{
    Text = 0,
    TeamInvitation = 1,
    TeamInvitationReceipt = 2,
    ContactFollower = 3,
    TeamInvitationExpire = 4,
    LikePlayer = 5,
    /// <summary>
    /// Each alias below shares the number of an earlier member, so LobbyTeamInvitation and
    /// InvitationInvalid are both 4, and ToString on an aliased value may return any one of its
    /// names.
    /// </summary>
    Follow = ContactFollower,
    Invitation = TeamInvitation,
    InvitationAccepted = TeamInvitationReceipt,
    InvitationInvalid = TeamInvitationExpire,
    Like = LikePlayer,
    LobbyTeamInvitation = TeamInvitationExpire,
}
public enum TeamInvitationType
{
    User = 0,
    World = 1,
    Direct = 2,
    LobbyTeam = 3,
}

#endregion Permissions

#region Platforms

public enum PlatformId
{
    Windows = 0,
    Android = 1,
    Ios = 2,
    OSX = 3,
    Apple = 4,
    MacOs = 5,
}
#endregion Platforms

#region Genders

public enum Gender
{
    /// <summary>
    /// None (0) and Unknown (3) are separate values, so code testing for one does not match the
    /// other.
    /// </summary>
    None = 0,
    Male = 1,
    Female = 2,
    Unknown = 3,
}

#endregion Genders
}

namespace Brivabex.Protocol.Rankings
{
#region Constants
public enum WorldRankingType
{
    LadderCups = 0,
    ChampionCount = 1,
    BestPlayer = 2,
    PaperPlayerScore = 3,
    Popularity = 4,
    Tier = 5,
    TodayMvp = 6,
}
/// <summary>
/// Numbers do not follow period length; Hourly is 3.
/// </summary>
public enum WorldRankingTime
{
    AllTime = 0,
    Daily = 1,
    Weekly = 2,
    Hourly = 3,
    Today = 4,
    Total = 5,
}
#endregion Constants
}

namespace Brivabex.Protocol.Lobbies {
#region Lobbies
/// <summary>
/// Values are explicit and out of declaration order, so keep each number when adding members.
/// </summary>
public enum LobbyType
{
    /// <summary>
    /// Only five distinct values exist: 1, 2, 11, 21 and 22; every other name maps to one of them,
    /// e.g. Cheese, CheeseLadder and TournamentRandomPair are all 11, so a switch over this enum
    /// cannot list two aliases as separate cases.
    /// </summary>
    LadderTournament = 11,
    FreestyleMatch_Cheese = 1,
    FreestyleMatch_Sym3v3 = 2,
    LadderMatch = FreestyleMatch_Sym3v3,
    FreestyleMatch = FreestyleMatch_Cheese,
    TournamentFreestyle = FreestyleMatch_Sym3v3,
    TournamentRandomPair = LadderTournament,
    Cheese = LadderTournament,
    CheeseLadder = LadderTournament,
    SpecialBattle = FreestyleMatch_Cheese,
    CheeseNormal = FreestyleMatch_Cheese,
    Competitive3v3 = FreestyleMatch_Sym3v3,
    RuneBattle = 21,
    RuneSurvival = 22,
    Sym3v3 = FreestyleMatch_Sym3v3,
}
#endregion Lobbies
}

namespace Brivabex.Protocol.Users
{

#region Players

public enum RuneType
{
    Normal = 0,
    Special = 1,
    Cat = 2,
    Mouse = 3,
}
public enum MissionDifficulty
{
    Easy = 0,
    Normal = 1,
    Hard = 2,
}
public enum MissionCounterType
{
    PlayLadderCount = 0,
    Cups = 1,
    GamePoint = 2,
    LadderWinCount = 3,
    MouseLadderCount = 4,
    CatLadderCount = 5,
    WithFriendLadderCount = 6,
    Treasure = 7,
    TopOneCount = 8,
    WinnerCount = 9,
    TopTwoCount = 10,
}
/// <summary>
/// The tens digit is the tier group and the ones digit the step, e.g. Diamond3 = 43; values rise
/// with rank.
/// </summary>
public enum LadderTier
{
    /// <summary>
    /// Bronze has steps 0 and 1 and Silver only step 1, yet ordering still holds, so numeric
    /// comparison ranks tiers, e.g. Gold2 (22) is below Platinum1 (31).
    /// </summary>
    Bronze0 = 0,
    Bronze1 = 1,
    Silver1 = 11,
    Gold1 = 21,
    Gold2 = 22,
    Platinum1 = 31,
    Platinum2 = 32,
    Diamond1 = 41,
    Diamond2 = 42,
    Diamond3 = 43,
    Master1 = 51,
    Master2 = 52,
    Master3 = 53,
    King1 = 61,
    King2 = 62,
    King3 = 63,
    God1 = 71,
    God2 = 72,
    God3 = 73,
    /// <summary>
    /// Bronze, Default, Level0 and None are all 0, the same as Bronze0, and Level1 equals Bronze1.
    /// </summary>
    Bronze = Bronze0,
    Default = Bronze0,
    Level0 = Bronze0,
    Level1 = Bronze1,
    None = Bronze0,
}
#endregion Players

#region Authentication
/// <summary>
/// Exposes only a read-only Success flag; nothing in this document implements it.
/// </summary>
public interface IForbiddenWordsResult
{
    bool Success
    {
        get;
    }
}
#endregion Authentication
}
