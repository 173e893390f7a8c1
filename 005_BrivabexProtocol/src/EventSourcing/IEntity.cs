using System;
using System.Linq;
using Brivabex.Protocol.Lobbies;

namespace Brivabex.Protocol.EventSourcing
{
    /// <summary>
    /// Cloneable object
    /// </summary>
    public abstract class CloneableObject<TProps>
    {
        #region Public Abstract Methods

        /// <summary>
        /// Create props snapshot
        /// </summary>
        public abstract TProps CreateSnapshot();

        #endregion

        #region Protected Constructors

        /// <summary>
        /// Props are kept as passed in; CreateSnapshot decides how much the snapshot shares with
        /// them.
        /// </summary>
        protected CloneableObject(TProps props)
        {
            m_props = props;
        }

        #endregion

        #region Protected Members

        protected TProps Props
        {
            get { return m_props; }
        }

        #endregion

        #region Private Members

        private TProps m_props;

        #endregion
    }

    /// <summary>
    /// Domain entity
    /// </summary>
    public abstract class Entity<TSnapshot> where TSnapshot : Snapshot
    {
        #region Public Abstract Methods

        /// <summary>
        /// Apply event
        /// </summary>
        protected abstract void OnApplyEvent(Event e);

        #endregion

        #region Protected Constructors

        /// <summary>
        /// The id is read from the snapshot once and never changes afterward. A null snapshot
        /// throws here.
        /// </summary>
        protected Entity(TSnapshot snapshot)
        {
            m_id = snapshot.EntityId;
            m_snapshot = snapshot;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Create entity snapshot
        /// </summary>
        public virtual TSnapshot CreateSnapshot()
        {
            // The result shares state with this entity unless the snapshot type overrides Clone.
            return (TSnapshot)m_snapshot.Clone();
        }

        /// <summary>
        /// Create event belonging to this entity
        /// </summary>
        public virtual TEvent CreateEvent<TEvent>() where TEvent : Event, new()
        {
            // Sequence is not set here and stays 0 on the new event.
            var e = new TEvent();
            e.EntityId = m_id;
            // Stamped when the event is created, not when it is applied.
            e.Timestamp = Brivabex.Protocol.Utils.ServerTimeHelper.TimestampNow;
            return e;
        }

        /// <summary>
        /// Notify that entity recovery is complete
        /// </summary>
        public void RecoverComplete()
        {
            // The flag is set before the hook, so overrides of OnRecoverCompleted already see
            // IsRecovered as true.
            m_isRecovered = true;
            OnRecoverCompleted();
        }

        /// <summary>
        /// Notify that entity recovery is complete
        /// </summary>
        protected virtual void OnRecoverCompleted() {}

        /// <summary>
        /// Apply event
        /// </summary>
        public void ApplyEvent(Event e)
        {
            // Events are applied the same way during and after recovery; IsRecovered is not
            // checked.
            OnApplyEvent(e);
        }

        /// <summary>
        /// Entity id
        /// </summary>
        public ulong Id
        {
            get { return m_id; }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Snapshot
        /// </summary>
        protected TSnapshot Snapshot
        {
            get { return m_snapshot; }
        }

        /// <summary>
        /// Entity is recovered from snapshot and saved events
        /// </summary>
        public bool IsRecovered
        {
            get { return m_isRecovered; }
        }

        #endregion

        #region Private Members

        //Entity id
        private ulong m_id;

        //Snapshot
        private TSnapshot m_snapshot;

        //Recover status
        private bool m_isRecovered;

        #endregion
    }

    /// <summary>
    /// Entity Id helper
    /// </summary>
    public static class EntityIdHelper
    {
        #region Public Inner Types

        /// <summary>
        /// Entity type
        /// </summary>
        public enum EntityType : byte
        {
            /// <summary>
            /// User
            /// </summary>
            User = 1,
            /// <summary>
            /// Lobby
            /// </summary>
            Lobby = 2,
            /// <summary>
            /// Chat room
            /// </summary>
            ChatRoom = 3,
            /// <summary>
            /// Object processor
            /// </summary>
            ObjectProcessor = 4,
            /// <summary>
            /// Notification queue
            /// </summary>
            NotificationQueue = 5,
            /// <summary>
            /// Lobby team
            /// </summary>
            LobbyTeam = 6,
            /// <summary>
            /// Battle room
            /// </summary>
            BattleRoom = 7,
        }
        #endregion
        /// <summary>
        /// Parse entity type from id
        /// </summary>
        public static EntityType ParseEntityType(ulong entityId)
        {
            // The top byte holds the type. Example: 0x0203000000000007 >> 56 gives 2, Lobby. A top
            // byte with no defined member still casts without error.
            return (EntityType)(entityId >> TypeBitOffset);
        }

        /// <summary>
        /// Create an entity id
        /// </summary>
        public static ulong CreateEntityId(EntityType type, ulong userCustomId = 0)
        {
            // userCustomId is ORed in unmasked, so it must be below 2^56 or it alters the type
            // byte.
            return ((ulong)type << TypeBitOffset) | userCustomId;
        }

        #region Entity type = EntityType.User

        /// <summary>
        /// Create a user entity id
        /// </summary>
        public static ulong CreateUserEntityId(ulong userId)
        {
            return CreateEntityId(EntityType.User, userId);
        }

        /// <summary>
        /// Parse user entity id
        /// </summary>
        public static ulong ParseUserEntityId(ulong entityId)
        {
            // Keeps the low 56 bits and drops the type byte.
            return entityId & UserIdMask;
        }

        #endregion

        #region Entity type = EntityType.Lobby

        /// <summary>
        /// Create a lobby entity id
        /// </summary>
        public static ulong CreateLobbyEntityId(LobbyType lobbyType, uint lobbyId)
        {
            // Bits 56-63 hold the entity type, 48-55 the lobby type and the low 32 bits the lobby
            // id. Example: lobby type 3 with id 7 gives 0x0203000000000007. lobbyType must fit in
            // 8 bits.
            ulong customId = ((ulong)lobbyType) << 48 | lobbyId;
            return CreateEntityId(EntityType.Lobby, customId);
        }

        /// <summary>
        /// Parse lobby entity id
        /// </summary>
        public static void ParseLobbyEntityId(ulong entityId, out LobbyType lobbyType, out uint lobbyId)
        {
            // Mask then shift recovers bits 48-55. The id fits the uint cast because it was
            // created from a uint.
            lobbyType = (LobbyType)((entityId & LobbyTypeMask) >> 48);
            lobbyId = (UInt32)(entityId & LobbyIdMask);
        }

        /// <summary>
        /// Parse lobby entity id
        /// </summary>
        public static LobbyUid ParseLobbyEntityId(ulong entityId)
        {
            LobbyType lobbyType;
            uint lobbyId;
            ParseLobbyEntityId(entityId, out lobbyType, out lobbyId);
            return new LobbyUid(lobbyType, lobbyId);
        }

        #endregion

        #region Entity type = EntityType.ChatRoom

        /// <summary>
        /// Create a chat room entity id
        /// </summary>
        public static ulong CreateChatRoomEntityId(Chat.ChatRoomType roomType, ulong roomId)
        {
            // roomId is ORed in unmasked and must be below 2^48 to keep the room type intact. The
            // room type must fit in 8 bits.
            ulong customId = ((ulong)roomType) << 48 | roomId;
            return CreateEntityId(EntityType.ChatRoom, customId);
        }

        /// <summary>
        /// Parse chat room entity id
        /// </summary>
        public static void ParseChatRoomEntityId(ulong entityId, out Chat.ChatRoomType roomType, out ulong roomId)
        {
            roomType = (Chat.ChatRoomType)((entityId & LobbyTypeMask) >> 48);
            roomId = (UInt32)(entityId & LobbyIdMask);
        }

        #endregion

        #region Entity type = EntityType.ObjectProcessor

        /// <summary>
        /// Create a object processor entity id
        /// </summary>
        public static ulong CreateObjectProcessorEntityId(Messages.ObjectStorageType objectType, ulong objectId)
        {
            // Same layout as chat rooms: objectId must be below 2^48 and objectType must fit in 8
            // bits.
            ulong customId = ((ulong)objectType) << 48 | objectId;
            return CreateEntityId(EntityType.ObjectProcessor, customId);
        }

        /// <summary>
        /// Parse object processor entity id
        /// </summary>
        public static void ParseObjectProcessorEntityId(ulong entityId, out Messages.ObjectStorageType objectType, out ulong objectId)
        {
            objectType = (Messages.ObjectStorageType)((entityId & LobbyTypeMask) >> 48);
            objectId = (UInt32)(entityId & LobbyIdMask);
        }
        #endregion
        #region Entity type = EntityType.NotificationQueue

        /// <summary>
        /// Create a notification queue entity id
        /// </summary>
        public static ulong CreateNotificationQueueEntityId(ulong userId)
        {
            // Same layout as user ids; only the type byte tells them apart.
            return CreateEntityId(EntityType.NotificationQueue, userId);
        }

        /// <summary>
        /// Parse notification queue entity id
        /// </summary>
        public static ulong ParseNotificationQueueEntityId(ulong entityId)
        {
            return entityId & UserIdMask;
        }

        #endregion

        #region Entity type = EntityType.LobbyTeam
        /// <summary>
        /// Create a lobby team entity id
        /// </summary>
        public static ulong CreateLobbyTeamEntityId(Lobbies.LobbyType teamType, ulong teamId)
        {
            ulong customId = ((ulong)teamType) << 48 | teamId;
            return CreateEntityId(EntityType.LobbyTeam, customId);
        }

        /// <summary>
        /// Parse lobby team entity id
        /// </summary>
        public static void ParseLobbyTeamEntityId(ulong entityId, out Lobbies.LobbyType teamType, out ulong teamId)
        {
            teamType = (Lobbies.LobbyType)((entityId & LobbyTypeMask) >> 48);
            teamId = (UInt32)(entityId & LobbyIdMask);
        }
        #endregion
        #region Entity type = EntityType.BattleRoom

        /// <summary>
        /// Create a battle room entity id
        /// </summary>
        public static ulong CreateBattleRoomEntityId(ulong battleRoomId)
        {
            // battleRoomId must be below 2^56 or it alters the type byte.
            return CreateEntityId(EntityType.BattleRoom, battleRoomId);
        }

        /// <summary>
        /// Parse battle room entity id
        /// </summary>
        public static ulong ParseBattleRoomEntityId(ulong entityId)
        {
            return entityId & UserIdMask;
        }

        #endregion

        #region Private Members

        //Bit offset of entity type
        private const int TypeBitOffset = 56;

        //User id mask
        private const ulong UserIdMask = (1uL << 56) - 1;

        //Sub type mask
        private const ulong LobbyTypeMask = 0xFFuL << 48;

        //Sub id mask
        private const ulong LobbyIdMask = (1uL << 48) - 1;

        #endregion
    }
}
