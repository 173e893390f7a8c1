/*
 * Base for the per-user gameplay contexts. Each context holds its owning UserEntity and reaches
 * every sibling context through it, which is how one context calls into another. The generic
 * subclass adds the typed snapshot as State, which derived contexts change directly as they apply
 * events. OnCreateSnapshot lets them write derived data into State, and OnApplyEvent is where each
 * context reacts to the events it handles.
 */
using Brivabex.Protocol.Messages;
using System;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Users
{
    public abstract class GameplayContext
    {
        private UserEntity m_user;

        protected GameplayContext(UserEntity user)
        {
            m_user = user;
        }

        internal virtual void OnCreateSnapshot()
        {
        }
        internal abstract void OnApplyEvent(Event e);

        /// <summary>
        /// Each sibling property reads through m_user on every call, so it returns whatever context
        /// the user holds at that moment.
        /// </summary>
        public UserEntity User => m_user;
        public UInt64 UserId => m_user.UserId;
        public PlayerContext Player => m_user.Player;
        public BattleContext Battle => m_user.Battle;
        public CharactersContext Characters => m_user.Characters;
        public ChatContext Chat => m_user.Chat;
        public ObjectStorageContext ObjectStorage => m_user.ObjectStorage;
        public ContactsContext Contacts => m_user.Contacts;
        public NotificationsContext Notifications => m_user.Notifications;
        public FreestyleMatchContext FreestyleMatch => m_user.FreestyleMatch;
        public LadderTournamentContext LadderTournament => m_user.LadderTournament;
        public RankingsContext Rankings => m_user.Rankings;
        public MissionContext Missions => m_user.Missions;
        public PackageContext Package => m_user.Package;
        public ChannelContext Channel => m_user.Channel;
        public RuneContext Rune => m_user.Rune;
    }

    public abstract class GameplayContext<TSnapshotData> : GameplayContext where TSnapshotData : UserSnapshot.GameplaySnapshot
    {
        private TSnapshotData m_state;

        protected GameplayContext(UserEntity user, TSnapshotData snapshot) : base(user)
        {
            m_state = snapshot;
        }

        protected TSnapshotData State => m_state;
    }
}
