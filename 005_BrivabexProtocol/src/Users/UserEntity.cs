/*
 * Holds one user's event-sourced state. The entity wraps a UserSnapshot, keeps a bounded,
 * time-limited cache of recent events, and once the user is initialized splits work across
 * fourteen gameplay contexts built over sub-snapshots. Events arrive through OnApplyEvent and are
 * cached, then either handled here (initialization, currency changes) or passed to every context.
 * The initialization event fills the snapshot with starting data and only then builds the
 * contexts. CreateSnapshot writes the cache and each context's state back before the base snapshot
 * is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.EventSourcing;

namespace Brivabex.Protocol.Users
{
    public sealed class UserEntity : Entity<UserSnapshot>
    {
        /// <summary>
        /// Field initializers run before this body, so the event queue exists when cached messages
        /// are read back; m_context is assigned first because EnqueueEvent logs through it.
        /// </summary>
        public UserEntity(UserSnapshot snapshot, IContext context)
            : base(snapshot)
        {
            m_context = context;
            m_random = new System.Random();

            // 重放历史事件
            if (snapshot.EventQueue?.Length > 0)
            {
                // Stored messages only refill the cache through EnqueueEvent; they are not
                // reapplied, and entries that deserialize to null are dropped.
                foreach (var message in snapshot.EventQueue)
                {
                    var evt = (Event)ProtocolMessages.Serializers.Deserialize(message);
                    if (evt != null)
                        this.EnqueueEvent(evt);
                }
            }

            // An uninitialized user has no contexts until OnUserInitializedEvent creates them.
            if (IsInitialized)
                this.CreateGameplays();
        }

        private void CreateGameplays()
        {
            this.Player = new PlayerContext(this, this.Snapshot.Player);
            this.Battle = new BattleContext(this, this.Snapshot.Battle);
            this.Characters = new CharactersContext(this, this.Snapshot.Characters);
            this.Chat = new ChatContext(this, this.Snapshot.Chat);
            this.ObjectStorage = new ObjectStorageContext(this, this.Snapshot.ObjectStorage);
            this.Contacts = new ContactsContext(this, this.Snapshot.Contacts);
            this.Notifications = new NotificationsContext(this, this.Snapshot.Notifications);
            this.FreestyleMatch = new FreestyleMatchContext(this, this.Snapshot.FreestyleMatch);
            this.LadderTournament = new LadderTournamentContext(this, this.Snapshot.LadderTournament);
            this.Rankings = new RankingsContext(this, this.Snapshot.Rankings);
            this.Missions = new MissionContext(this, this.Snapshot.Missions);
            this.Package = new PackageContext(this, this.Snapshot.Package);
            this.Channel = new ChannelContext(this, this.Snapshot.Channel);
            this.Rune = new RuneContext(this, this.Snapshot.Rune);

            // The array order is the order in which contexts receive events and snapshot calls.
            m_gameplays = new GameplayContext[]
            {
                this.Player,
                this.Battle,
                this.Characters,
                this.Chat,
                this.ObjectStorage,
                this.Contacts,
                this.Notifications,
                this.FreestyleMatch,
                this.LadderTournament,
                this.Rankings,
                this.Missions,
                this.Package,
                this.Channel,
                this.Rune
            };
        }

        public override UserSnapshot CreateSnapshot()
        {
            // Cached events are stored as their messages so the constructor can rebuild the queue
            // from the next snapshot; contexts flush before the base copy is made.
            this.Snapshot.EventQueue = m_eventQueue.Select(e => e.BasicMessage).ToArray();
            if (m_gameplays != null)
                foreach (var i in m_gameplays)
                    i.OnCreateSnapshot();
            return base.CreateSnapshot();
        }

        /// <summary>
        /// Only fills the result when UserId is already set; otherwise the event comes back as
        /// CreateEvent made it.
        /// </summary>
        public UserInitializedEvent InitializeUser(InitializeUser request = null)
        {
            var c = CreateEvent<UserInitializedEvent>();
            if (this.Snapshot.UserId != 0)
            {
                c.R = UserInitializedEvent.Result.AlreadyInitialized;
                return c;
            }
            return c;
        }

        protected override void OnApplyEvent(Event @event)
        {
            // Every event is cached before dispatch, including ones no handler uses.
            this.EnqueueEvent(@event);
            switch (@event)
            {
                case UserInitializedEvent e:
                    OnUserInitializedEvent(e);
                    break;

                case CurrencyIncreasedEvent e:
                    this.GetCurrencyProperty(e.CurrencyType).OnIncreasedEvent(e);
                    break;

                case CurrencyDecreasedEvent e:
                    this.GetCurrencyProperty(e.CurrencyType).OnDecreasedEvent(e);
                    break;

                // Any other event goes to every context, which requires CreateGameplays to have
                // run.
                default:
                    foreach (var i in m_gameplays)
                        i.OnApplyEvent(@event);
                    break;
            }
        }

        private void OnUserInitializedEvent(UserInitializedEvent e)
        {
            if (e.R != UserInitializedEvent.Result.Ok)
                return;

            // Seeding from the entity Id makes the icon, mission group and world channel picks
            // repeat for the same user if the event is applied again.
            var random = new System.Random((int)this.Id);

            // UserId is set first because the display name below embeds it, e.g. user 42 is named
            // __42__.
            this.Snapshot.UserId = EntityIdHelper.ParseUserEntityId(this.Snapshot.EntityId);

            this.Snapshot.Player.DisplayName = $"__{this.Snapshot.UserId}__";
            this.Snapshot.Player.Gender = Gender.None;
            this.Snapshot.Player.PlayerIcon.IconType = IconType.System;
            this.Snapshot.Player.PlayerIcon.SystemIconId = DataConfig.User.SystemIconIds[random.Next(DataConfig.User.SystemIconIds.Length)];
            // Each currency starts at the value its config gives.
            this.Snapshot.Player.Gold.Value = DataConfig.User.Currencies.FindElement(CurrencyType.Gold).InitialValue;
            this.Snapshot.Player.Diamonds.Value = DataConfig.User.Currencies.FindElement(CurrencyType.Diamond).InitialValue;

            // Characters must be filled before the two default lookups, which search them and
            // throw through First if no default character has the wanted role.
            this.Snapshot.Characters.Characters = DataConfig.Characters.DefaultCharacters.Select(c => CreateInitialCharacter(c)).ToArray();
            this.Snapshot.Characters.DefaultCatTemplateId = this.GetDefaultCharacterTemplateId(Brivabex.Protocol.Characters.CharacterRole.Cat);
            this.Snapshot.Characters.DefaultMouseTemplateId = this.GetDefaultCharacterTemplateId(Brivabex.Protocol.Characters.CharacterRole.Mouse);

            var everyDayMission = DataConfig.User.Missions.EveryDayMission;
            this.Snapshot.Missions.NextEveryDayResetTime = everyDayMission.GetNextEveryDayResetTime(e.Timestamp).ToTimestamp();
            this.Snapshot.Missions.EveryDayProcessMissions = everyDayMission.GetRandomMissionGroup(random,
                everyDayMission.EveryDayMissionCount, this.Snapshot.Player.Level, null, null).ToList();
            // Slots number the picked missions 0, 1, 2 in list order.
            for (var i = 0; i < this.Snapshot.Missions.EveryDayProcessMissions.Count; i++)
                this.Snapshot.Missions.EveryDayProcessMissions[i].Slot = (uint)i;

            // Next returns 0 up to one below the configured channel count, e.g. 0 to 9 for a count
            // of 10.
            this.Snapshot.Chat.WorldChatRoomUid = Brivabex.Protocol.Chat.ChatRoomUid.CreateWorld((uint)random.Next((int)DataConfig.User.Chat.MaxWorldChannelCount));

            for (var i = 0; i < DataConfig.User.Runes.RunePage.DefaultCount; i++)
                this.Snapshot.Rune.RunePages.Add(new RuneSnapshot.RunePage());

            // Contexts are built last so they wrap the fully populated sub-snapshots.
            this.CreateGameplays();
        }

        /// <summary>
        /// Gives the new character only its template's first skin and selects it; a template with
        /// no skins makes skins[0] throw.
        /// </summary>
        internal Characters.CharacterProps CreateInitialCharacter(string templateId)
        {
            var characterTemplate = DataConfig.Characters.FindElement(templateId);
            var skins = characterTemplate.Skins.GetElements().Take(1).Select(s => s.CreateDefaultSkin()).ToList();
            var character = new Characters.CharacterProps
            {
                TemplateId = characterTemplate.Id,
                Skins = skins,
                CurrentSkinTemplateId = skins[0].TemplateId
            };

            return character;
        }

        private string GetDefaultCharacterTemplateId(global::Brivabex.Protocol.Characters.CharacterRole role)
        {
            // Looks up each owned character's template and returns the first whose role matches;
            // order follows DefaultCharacters.
            return this.Snapshot.Characters.Characters.First(c =>
            {
                var cc = DataConfig.Characters.FindElement(c.TemplateId);
                return cc.Role == role;
            }).TemplateId;
        }

        /// <summary>
        /// Only gold and diamonds map to a property; any other currency throws
        /// NotSupportedException.
        /// </summary>
        public CurrencyProperty GetCurrencyProperty(CurrencyType type)
        {
            switch (type)
            {
                case CurrencyType.Gold:
                    return this.Player.Gold;

                case CurrencyType.Diamond:
                    return this.Player.Diamonds;

                default:
                    throw new NotSupportedException(type.ToString());
            }
        }

        /// <summary>
        /// Makes room first, dropping the oldest entries until the count is below
        /// MaxEventCacheSize. It then drops head entries older than the expiry window, measured
        /// from the new event's timestamp, and stops at the first one still fresh.
        /// </summary>
        void EnqueueEvent(Event e)
        {
            try
            {
                while (m_eventQueue.Count >= DataConfig.User.MaxEventCacheSize)
                    m_eventQueue.Dequeue();
                while (m_eventQueue.Count > 0 && IsEventExpired(m_eventQueue.Peek(), e.Timestamp))
                    m_eventQueue.Dequeue();
                m_eventQueue.Enqueue(e);
            }
            catch (NullReferenceException ex)
            {
                m_context.LogError("[BUGLY] #4912 EnqueueEvent: {0}, Error: {1}", e, ex);
            }
        }

        /// <summary>
        /// Timestamps are compared in milliseconds: 30 configured minutes gives 30 * 60 * 1000 =
        /// 1,800,000 ms.
        /// </summary>
        bool IsEventExpired(Event @event, long timestamp) =>
            timestamp - @event.Timestamp > DataConfig.User.EventCacheExpirationMinutes * 60 * 1000;

        /// <summary>
        /// UserId stays 0 until the initialization event sets it.
        /// </summary>
        public bool IsInitialized => this.Snapshot.UserId != 0;
        internal IContext Context => m_context;
        /// <summary>
        /// Unseeded, unlike the per-user generator used during initialization.
        /// </summary>
        public System.Random Random => m_random;
        public ulong UserId => this.Snapshot.UserId;
        public Queue<Event> EventQueue => m_eventQueue;

        public PlayerContext Player { get; private set; }
        public BattleContext Battle { get; private set; }
        public CharactersContext Characters { get; private set; }
        public ChatContext Chat { get; private set; }
        public ObjectStorageContext ObjectStorage { get; private set; }
        public ContactsContext Contacts { get; private set; }
        public NotificationsContext Notifications { get; private set; }
        public FreestyleMatchContext FreestyleMatch { get; private set; }
        public LadderTournamentContext LadderTournament { get; private set; }
        public RankingsContext Rankings { get; private set; }
        public MissionContext Missions { get; private set; }
        public PackageContext Package { get; private set; }
        public ChannelContext Channel { get; private set; }
        public RuneContext Rune { get; private set; }

        UserEntity.IContext m_context;
        System.Random m_random;
        GameplayContext[] m_gameplays;
        Queue<Event> m_eventQueue = new Queue<Event>();

        public interface IContext
        {
            void LogDebug(string msg, params object[] args);
            void LogError(string msg, params object[] args);
        }
    }
}
