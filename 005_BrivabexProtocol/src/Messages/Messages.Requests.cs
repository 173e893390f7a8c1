/*
 * Declares the client request messages as plain data classes that derive from Dvm.Message and hold
 * only public fields, with no logic beyond handing back their metadata. Every class carries both
 * ProtoMessage and FbMessage, and every field carries a ProtoField and an FbField with the same
 * number, so one object can be encoded by either serializer. Each class keeps its own static
 * s_metaInfo, starts it at null, and returns it from the overridden Meta property, so Meta stays
 * null until code outside these classes assigns the field. Where an Optional field uses a `?`
 * type, null stands for a value that was not given.
 */
using System;

namespace Brivabex.Protocol.Messages
{
    using Lobbies;
    using FastBuff;
    using ProtoSharp;
    using PathFinding;
    using Physics;
    using Users;
    using Characters;
    using Chat;

    /// <summary>
    /// Holds one required string and does no check on it, so any rule on length or content has to
    /// be applied wherever the message is handled.
    /// </summary>
    [ProtoMessage, FbMessage]
    public class ChangePlayerName : Dvm.Message
    {
        /// <summary>
        /// Static, so all instances of this class share one value; it is null here, and since Meta
        /// returns it directly, reading Meta before it is assigned yields null.
        /// </summary>
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// The number is the field's key in both encodings; on every field in this file the
        /// ProtoField and FbField numbers are equal, so change them together if at all.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public string NewName;

        /// <summary>
        /// Each subclass overrides Meta to return its own static field, so messages of different
        /// classes report different metadata while sharing the Dvm.Message base type.
        /// </summary>
        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ChangeUserIcon : Dvm.Message
    {
        /// <summary>
        /// Icon is chosen here by a 64-bit number, unlike ChangeSystemIconId further down, which
        /// takes a string id.
        /// </summary>
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public UInt64 NewIconId;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ApplySinglePlayerBattle : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public LobbyType LobbyType;

        /// <summary>
        /// All three fields are required here, whereas ApplyTeamBattle carries only an optional
        /// BattleCharacterPref and no lobby or team choice.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public BattleTeamPref BattleTeamPref;

        [ProtoField(3), FbField(3)]
        public BattleCharacterPref BattleCharacterPref;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class AbortLobbyBattle : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// A bool field holds false unless set, so a request built without touching it does not
        /// force the abort.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public bool ForceAbort;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class StartLobbyBattle : Dvm.Message
    {
        /// <summary>
        /// Has no fields: the message class itself is the whole request, the same as
        /// CompleteLobbyBattle, UnlockAllCharacters, DevResetEveryDayMission and SignIn.
        /// </summary>
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class CompleteLobbyBattle : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class SaveBattleLayout : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Layout travels as one string with no structure imposed by this class.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public string Layout;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class SaveBattleTutorialProgress : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public uint TutorialChapterId;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ChannelLogin : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// UserId, ClientGuid and IsRelogin are the required fields of this login; the other six
        /// are marked Optional and may be left unset.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public UInt64 UserId;

        [ProtoField(2, ProtoFieldRule.Optional), FbField(2, FbFieldRule.Optional)]
        public string SessionToken;

        [ProtoField(3, ProtoFieldRule.Optional), FbField(3, FbFieldRule.Optional)]
        public DeviceInfo DeviceInfo;

        [ProtoField(4), FbField(4)]
        public string ClientGuid;

        [ProtoField(5, ProtoFieldRule.Optional), FbField(5, FbFieldRule.Optional)]
        public LoginCredentials LoginCredentials;

        [ProtoField(6, ProtoFieldRule.Optional), FbField(6, FbFieldRule.Optional)]
        public string DisplayName;

        /// <summary>
        /// Nullable here so an unsent gender is distinct from every real value, unlike
        /// ChangeGender, where Gender is required and non-nullable.
        /// </summary>
        [ProtoField(7, ProtoFieldRule.Optional), FbField(7, FbFieldRule.Optional)]
        public Gender? Gender;

        [ProtoField(8, ProtoFieldRule.Optional), FbField(8, FbFieldRule.Optional)]
        public string ChannelIconUrl;

        /// <summary>
        /// Required bool, false unless set, so a first login needs no extra step.
        /// </summary>
        [ProtoField(9), FbField(9)]
        public bool IsRelogin;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class BuyCharacter : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public string CharacterTemplateId;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class UnlockAllCharacters : Dvm.Message, IDevelopmentMessage
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ResetBattleTutorialProgress : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Each of the three flags is a bool?, so it has three states: null when not given, or an
        /// explicit true or false.
        /// </summary>
        [ProtoField(1, ProtoFieldRule.Optional), FbField(1, FbFieldRule.Optional)]
        public bool? CompleteCat;

        [ProtoField(2, ProtoFieldRule.Optional), FbField(2, FbFieldRule.Optional)]
        public bool? CompleteMouse;

        [ProtoField(3, ProtoFieldRule.Optional), FbField(3, FbFieldRule.Optional)]
        public bool? Complete3v3;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class IncreaseResources : Dvm.Message, IDevelopmentMessage
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Each amount is a uint?, so null (not given) differs from an explicit 0, and none of them
        /// can be negative.
        /// </summary>
        [ProtoField(1, ProtoFieldRule.Optional), FbField(1, FbFieldRule.Optional)]
        public uint? Gold;

        [ProtoField(2, ProtoFieldRule.Optional), FbField(2, FbFieldRule.Optional)]
        public uint? Diamond;

        [ProtoField(3, ProtoFieldRule.Optional), FbField(3, FbFieldRule.Optional)]
        public uint? Exp;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class IncreaseDevItems : Dvm.Message, IDevelopmentMessage
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public string ItemId;

        /// <summary>
        /// Required and unsigned, so 0 is the smallest count this message can carry.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public uint Count;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class SetLadderTier : Dvm.Message, IDevelopmentMessage
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public LadderTier Tier;

        /// <summary>
        /// Tier and Cups are both required and set together in one request.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public uint Cups;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }
    
    [ProtoMessage, FbMessage]
    public class SetSignInDay : Dvm.Message, IDevelopmentMessage
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Signed 64-bit and required, so every request carries a value for it.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public Int64 Date;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class DevResetEveryDayMission : Dvm.Message, IDevelopmentMessage
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class SetEveryDayMission : Dvm.Message, IDevelopmentMessage
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;
        /// <summary>
        /// Uses the same MissionSnapshot.Mission type as RefreshEveryDayMission and
        /// AcquireEveryDayMissionReward.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public MissionSnapshot.Mission Mission;
        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class SendChatMessage : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public UInt64 ChatRoomId;

        /// <summary>
        /// Required string at tag 2, sent together with the target room id at tag 1.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public string MessageContent;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class FetchChatMessages : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public UInt64 ChatRoomId;

        /// <summary>
        /// Starts at 100, so a request created with new and left unchanged holds a limit of 100;
        /// being unsigned, it cannot go below 0.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public UInt32 MaxMessageCount = 100;

        /// <summary>
        /// Null means no starting sequence was given; a value selects a start point in the room's
        /// message sequence.
        /// </summary>
        [ProtoField(3, ProtoFieldRule.Optional), FbField(3, FbFieldRule.Optional)]
        public UInt64? StartMessageSequence;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class CreateObjectStorageManifest : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public ObjectStorageType ObjectType;

        /// <summary>
        /// UInt32 caps the size this field can state at 4294967295 bytes, about 4 GiB.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public UInt32 FileBytes;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class UploadObjectStorageChunk : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public ObjectStorageType ObjectType;

        /// <summary>
        /// The chunk upload and the status update both name their target by ObjectType plus this
        /// 64-bit ObjectId, while the manifest request carries only the type and size.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public UInt64 ObjectId;

        /// <summary>
        /// Signed Int32, so negative indexes can be represented and are not ruled out by this
        /// class.
        /// </summary>
        [ProtoField(3), FbField(3)]
        public Int32 ChunkIndex;

        /// <summary>
        /// No initializer, so the array is null until the sender fills it.
        /// </summary>
        [ProtoField(4), FbField(4)]
        public byte[] ChunkData;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class UpdateObjectStorageStatus : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public ObjectStorageType ObjectType;

        [ProtoField(2), FbField(2)]
        public UInt64 ObjectId;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class SaveCharacterSkin : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public string CharacterTemplateId;

        [ProtoField(2), FbField(2)]
        public string SkinTemplateId;

        /// <summary>
        /// Required array with no initializer, so it is null on a newly built instance until
        /// assigned.
        /// </summary>
        [ProtoField(3), FbField(3)]
        public CharacterProps.SkinCustomParameter[] CustomParameters;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ChangeSignature : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Optional string: null marks it as not given, which is separate from an empty string.
        /// </summary>
        [ProtoField(1, ProtoFieldRule.Optional), FbField(1, FbFieldRule.Optional)]
        public string Signature;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ChangeGender : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public Gender Gender;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ChangeLocation : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Optional like Signature above, with null meaning not given.
        /// </summary>
        [ProtoField(1, ProtoFieldRule.Optional), FbField(1, FbFieldRule.Optional)]
        public string Location;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ChangeSystemIconId : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public string SystemIconId;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class FollowContact : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Follow, unfollow, block and unblock all share this one-field shape, a UInt64 UserId at
        /// tag 1, so only the message class tells the four actions apart.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public UInt64 UserId;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class UnfollowContact : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public UInt64 UserId;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class BlockContact : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public UInt64 UserId;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class UnblockContact : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public UInt64 UserId;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ApplyTeamBattle : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Nullable and Optional, so the team request can be sent with no character preference at
        /// all.
        /// </summary>
        [ProtoField(1, ProtoFieldRule.Optional), FbField(1, FbFieldRule.Optional)]
        public BattleCharacterPref? BattleCharacterPref;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class AttachChatRoom : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Attaching names the room by a ChatRoomUid, while DetachChatRoom names it only by a
        /// UInt64 ChatRoomId.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public ChatRoomUid ChatRoomUid;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class DetachChatRoom : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public UInt64 ChatRoomId;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class SignIn : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ResetEveryDayMission : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Optional UInt32?, so a reset request may omit the level entirely.
        /// </summary>
        [ProtoField(1, ProtoFieldRule.Optional), FbField(1, FbFieldRule.Optional)]
        public UInt32? Level;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class RefreshEveryDayMission : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public MissionSnapshot.Mission Mission;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class AcquireEveryDayMissionReward : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public MissionSnapshot.Mission Mission;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class UpdateContacts : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Three independent required flags, each false unless set, so an untouched request sets
        /// none of them.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public bool UpdateFollowerCount;

        [ProtoField(2), FbField(2)]
        public bool UpdateFollowers;

        [ProtoField(3), FbField(3)]
        public bool UpdateLikedCount;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class ChangeInBattleView : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// Required bool carrying the new view state directly, not a toggle.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public bool InBattleView;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class StartOpenTreasure : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// StartOpenTreasure and CompleteOpenTreasure both address the treasure by this unsigned
        /// slot index.
        /// </summary>
        [ProtoField(1), FbField(1)]
        public UInt32 SlotIndex;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }

    [ProtoMessage, FbMessage]
    public class CompleteOpenTreasure : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        [ProtoField(1), FbField(1)]
        public UInt32 SlotIndex;

        /// <summary>
        /// Required bool, false unless set, so completing without it leaves UseDiamonds false.
        /// </summary>
        [ProtoField(2), FbField(2)]
        public bool UseDiamonds;

        protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }
    }
}
