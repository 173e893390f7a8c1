/*
 * Defines the serializable messages, events and snapshot of a battle room, each marked for both
 * ProtoSharp and FastBuff with the same field number in both attributes. CreateBattleRoom carries
 * the lobby, the human and AI players, the scene settings and optional preset room and chat ids.
 * BattleRoomCreatedEvent repeats those fields and adds a result code and a login token.
 * BattleRoomStartedEvent and BattleRoomCompletedEvent carry a server endpoint and a game result
 * whose names and types line up with optional fields of BattleRoomSnapshot.
 * BattleRoomMessageEnvelop tags another message with the room id it belongs to.
 */
using System;
using System.Collections.Generic;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.EventSourcing;
using Event = Brivabex.Protocol.EventSourcing.Event;
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    #region BattleRoomMessageEnvelop
    [ProtoMessage]
    [FbMessage]
    public class BattleRoomMessageEnvelop : Message
    {
        /// <summary>
        /// Every instance shares this field and Meta returns it. It starts as null, so Meta yields
        /// null until something assigns it.
        /// </summary>
        public static MetaInfo s_metaInfo = null;

        [ProtoField(1)]
        [FbField(1)]
        public UInt64 BattleRoomId;

        [ProtoField(2)]
        [FbField(2)]
        public BasicMessage Message;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public override string ToString()
        {
            // GetType().Name puts a subclass's own name in the text. With BattleRoomId 42 the
            // result starts "BattleRoomMessageEnvelop(#42, Msg: ", followed by Message's own
            // ToString, or by nothing when Message is null.
            return string.Format("{0}(#{1}, Msg: {2})", GetType().Name, BattleRoomId, Message);
        }

        /// <summary>
        /// The envelope stores message.BasicMessage rather than message itself, so a null message
        /// throws NullReferenceException before any envelope is built. In the initializer the left
        /// BattleRoomId is the field and the right one is this parameter.
        /// </summary>
        public static BattleRoomMessageEnvelop Create(UInt64 BattleRoomId, Message message)
        {
            return new BattleRoomMessageEnvelop { BattleRoomId = BattleRoomId, Message = message.BasicMessage, };
        }
    }
    #endregion

    #region BattleRoomSnapshot
    [ProtoMessage]
    [FbMessage]
    public class BattleRoomSnapshot : Snapshot
    {
        public static MetaInfo s_metaInfo = null;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        /// <summary>
        /// The stages after Initial line up with BattleRoomCreatedEvent, BattleRoomStartedEvent and
        /// BattleRoomCompletedEvent, in that order.
        /// </summary>
        public enum RoomStatus
        {
            Initial     = 0,
            Created     = 1,
            Started     = 2,
            Completed   = 3,
        }

        /// <summary>
        /// CreateBattleRoom and BattleRoomCreatedEvent reuse this per-player entry, so changing a
        /// field here changes the shape of all three messages.
        /// </summary>
        [ProtoMessage]
        [FbMessage]
        public class HumanPlayer
        {
            [ProtoField(1)]
            [FbField(1)]
            public ulong UserId;

            [ProtoField(2)]
            [FbField(2)]
            public ulong ApplicationId;

            [ProtoField(3)]
            [FbField(3)]
            public BattleTeamId BattleTeamPref;

            [ProtoField(4)]
            [FbField(4)]
            public Characters.CharacterRole BattleCharacterPref;

            [ProtoField(5)]
            [FbField(5)]
            public float WinRate;
        }

        /// <summary>
        /// Unlike HumanPlayer, this entry has no user or application id. Count is stored beside the
        /// team and role preferences and the win rate.
        /// </summary>
        [ProtoMessage]
        [FbMessage]
        public class AIPlayer
        {

            [ProtoField(1)]
            [FbField(1)]
            public Brivabex.Protocol.Battle.BattleTeamId BattleTeamPref;

            [ProtoField(2)]
            [FbField(2)]
            public Brivabex.Protocol.Characters.CharacterRole BattleCharacterPref;

            [ProtoField(3)]
            [FbField(3)]
            public uint Count;

            [ProtoField(4)]
            [FbField(4)]
            public float WinRate;
        }

        [ProtoField(1)]
        [FbField(1)]
        public LobbyUid LobbyUid;

        [ProtoField(2)]
        [FbField(2)]
        public UInt64 BattleRoomId;

        [ProtoField(3)]
        [FbField(3)]
        public UInt64 ChatRoomId;

        [ProtoField(4)]
        [FbField(4)]
        public RoomStatus Status;

        [ProtoField(5)]
        [FbField(5)]
        public long CreateTime;

        [ProtoField(6)]
        [FbField(6)]
        public HumanPlayer[] HumanPlayers;

        /// <summary>
        /// Because the field is optional, code that reads a snapshot must allow a null array here.
        /// </summary>
        [ProtoField(7, Rule = ProtoFieldRule.Optional)]
        [FbField(7, Rule = FbFieldRule.Optional)]
        public AIPlayer[] AIPlayers;

        [ProtoField(8, Rule = ProtoFieldRule.Optional)]
        [FbField(8, Rule = FbFieldRule.Optional)]
        public string LoginToken;

        [ProtoField(11, Rule = ProtoFieldRule.Optional)]
        [FbField(11, Rule = FbFieldRule.Optional)]
        public BattleSceneSettings SceneSettings;

        [ProtoField(12, Rule = ProtoFieldRule.Optional)]
        [FbField(12, Rule = FbFieldRule.Optional)]
        public string ServerAddress;

        /// <summary>
        /// This is nullable here, while BattleRoomStartedEvent.ServerPort is a plain UInt16, so the
        /// snapshot can hold null while no port is set.
        /// </summary>
        [ProtoField(13, Rule = ProtoFieldRule.Optional)]
        [FbField(13, Rule = FbFieldRule.Optional)]
        public ushort? ServerPort;

        /// <summary>
        /// StartTime and CompleteTime are nullable, unlike the plain CreateTime, so they can stay
        /// null on a snapshot that has no such time recorded.
        /// </summary>
        [ProtoField(14, Rule = ProtoFieldRule.Optional)]
        [FbField(14, Rule = FbFieldRule.Optional)]
        public long? StartTime;

        [ProtoField(21, Rule = ProtoFieldRule.Optional)]
        [FbField(21, Rule = FbFieldRule.Optional)]
        public Battle.GameResult BattleResult;

        [ProtoField(22, Rule = ProtoFieldRule.Optional)]
        [FbField(22, Rule = FbFieldRule.Optional)]
        public long? CompleteTime;

        /// <summary>
        /// Records one like from one user to another. IsAI is carried here, but
        /// AddBattleRoomLikePlayer sends only the two user ids, without this flag.
        /// </summary>
        [ProtoMessage]
        [FbMessage]
        public class PlayerLike
        {
            [ProtoField(1)]
            [FbField(1)]
            public ulong FromUserId;

            [ProtoField(2)]
            [FbField(2)]
            public ulong ToUserId;

            [ProtoField(3)]
            [FbField(3)]
            public bool IsAI;
        }

        /// <summary>
        /// The list is optional, so it may be null rather than empty on a snapshot that holds no
        /// likes.
        /// </summary>
        [ProtoField(23, Rule = ProtoFieldRule.Optional)]
        [FbField(23, Rule = FbFieldRule.Optional)]
        public List<PlayerLike> PlayerLikes;
    }
    #endregion

    #region CreateBattleRoom
    /// <summary>
    /// The fields of this request match the first fields of BattleRoomCreatedEvent. BattleRoomId
    /// and ChatRoomId are optional and stay null when the sender does not supply them.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CreateBattleRoom : Message
    {
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        [ProtoField(1)]
        [FbField(1)]
        public LobbyUid LobbyUid;

        [ProtoField(2)]
        [FbField(2)]
        public BattleRoomSnapshot.HumanPlayer[] HumanPlayers;

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public BattleRoomSnapshot.AIPlayer[] AIPlayers;

        [ProtoField(4)]
        [FbField(4)]
        public BattleSceneSettings SceneSettings;

        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Optional)]
        public UInt64? BattleRoomId;

        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public UInt64? ChatRoomId;
    }
    #endregion

    #region AddBattleRoomLikePlayer
    [ProtoMessage]
    [FbMessage]
    public class AddBattleRoomLikePlayer : Message
    {
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        [ProtoField(1)]
        [FbField(1)]
        public ulong FromUserId;

        [ProtoField(2)]
        [FbField(2)]
        public ulong ToUserId;
    }
    #endregion

    #region BattleRoomCreatedEvent
    [ProtoMessage]
    [FbMessage]
    public class BattleRoomCreatedEvent : Event
    {
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        /// <summary>
        /// Ok is 0, so R on a newly constructed event reads as Ok until another code is assigned.
        /// </summary>
        public enum Result
        {
            Ok                          = 0,
            CreateBattleRoomFailure     = 1,
            QueryPlayerSettingsFailure  = 2,
            CreateChatRoomFailure       = 3,
            InitializeBattleRoomFailure = 4,

            AlreadyCreated              = 5,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public LobbyUid LobbyUid;

        [ProtoField(3)]
        [FbField(3)]
        public BattleRoomSnapshot.HumanPlayer[] HumanPlayers;

        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Optional)]
        public BattleRoomSnapshot.AIPlayer[] AIPlayers;

        [ProtoField(5)]
        [FbField(5)]
        public BattleSceneSettings SceneSettings;

        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public UInt64? BattleRoomId;

        [ProtoField(7, Rule = ProtoFieldRule.Optional)]
        [FbField(7, Rule = FbFieldRule.Optional)]
        public UInt64? ChatRoomId;

        /// <summary>
        /// LoginToken matches BattleRoomSnapshot.LoginToken in both name and type.
        /// </summary>
        [ProtoField(8, Rule = ProtoFieldRule.Optional)]
        [FbField(8, Rule = FbFieldRule.Optional)]
        public string LoginToken;
    }
    #endregion

    #region BattleRoomStartedEvent
    [ProtoMessage]
    [FbMessage]
    public class BattleRoomStartedEvent : Event
    {
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        /// <summary>
        /// Ok is 0, so a freshly built event reports Ok until R is set.
        /// </summary>
        public enum Result
        {
            Ok              = 0,
            NotStarted      = 1,
            AlreadyStarted  = 2,
            NotCreated      = 3,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FbField(5, Rule = FbFieldRule.Optional)]
        public string ServerAddress;

        /// <summary>
        /// This field is not nullable even though its rule is optional, so on a new instance it is
        /// 0 until set.
        /// </summary>
        [ProtoField(6, Rule = ProtoFieldRule.Optional)]
        [FbField(6, Rule = FbFieldRule.Optional)]
        public UInt16 ServerPort;
    }
    #endregion

    #region BattleRoomCompletedEvent
    [ProtoMessage]
    [FbMessage]
    public class BattleRoomCompletedEvent : Event
    {
        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        /// <summary>
        /// Ok is 0 here as well, so R defaults to success on a new instance.
        /// </summary>
        public enum Result
        {
            Ok                  = 0,
            NotCreated          = 1,
            AlreadyCompleted    = 2,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public GameResult GameResult;

        /// <summary>
        /// The list is optional and may be null. Each entry is an UpdateWorldScore.
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public List<UpdateWorldScore> UpdateWorldScores;

        [ProtoField(11)]
        [FbField(11)]
        public UInt64 BattleRoomId;

        /// <summary>
        /// SceneSettings is not optional here, unlike GameResult and UpdateWorldScores above.
        /// </summary>
        [ProtoField(12)]
        [FbField(12)]
        public BattleSceneSettings SceneSettings;
    }
    #endregion
}
