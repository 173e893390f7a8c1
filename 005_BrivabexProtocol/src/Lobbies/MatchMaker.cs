/*
 * Groups queued lobby applications into battle matches, running one matchmaking step per
 * CreateMatches call. AddApplication sorts each application into one of three pools: parties large
 * enough to fill a whole freestyle room, parties with a shared team preference and no Random
 * characters, and parties whose users all chose the Single team and the Random character. Each
 * step builds one match per complete-match application. It then draws a weighted gameplay and lets
 * a RoomTraversal pack the two preference pools into rooms, trying fixed parties before random
 * ones and pairing users only within per-step tolerances. Rooms that cannot be completed store
 * estimated missing cat and mouse counts on their parties, and FetchNotifyApplications hands these
 * out once. The shared step counter stamps per-step assignments and measures waiting time, and
 * once waiting time reaches the configured limit, AI players can fill the gaps.
 */
using Brivabex.Protocol.Battle;
using Random = System.Random;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Lobbies
{
    internal class MatchMaker : IMatchMaker
    {
        private LobbyTemplate m_template;
        private MatchMakerConfig m_config;

        /// <summary>
        /// Only set for FreestyleMatch lobbies. While it is null, the comparison in AddApplication
        /// is false for every party size, so no application becomes a complete match.
        /// </summary>
        private uint? m_completeMatchPlayerCount;
        /// <summary>
        /// Counts CreateMatches calls; MatchPrefs stamps, waiting times and step tolerances are all
        /// measured against it.
        /// </summary>
        private uint m_steps;

        /// <summary>
        /// One generator serves the gameplay draw, scene choice and the traversal's shuffle flags.
        /// </summary>
        private Random m_random = new Random();

        /// <summary>
        /// Every queued application keyed by Id; each one is also in exactly one of the three pool
        /// lists below, and RemoveApplication removes it from both places.
        /// </summary>
        private Dictionary<ulong, Application> m_applications = new Dictionary<ulong, Application>();
        private List<CompleteMatchApplication> m_completeMatchApplications = new List<CompleteMatchApplication>();
        private List<RandomPrefsApplication> m_randomPrefsAppliations = new List<RandomPrefsApplication>();
        private List<FixedPrefsApplication> m_fixedPrefsAppliations = new List<FixedPrefsApplication>();

        /// <summary>
        /// CreateMatches clears, refills and returns this same list, so a caller's reference is
        /// overwritten by the next call.
        /// </summary>
        private List<IMatch> m_matches = new List<IMatch>();

        /// <summary>
        /// Applications whose estimated lack counts changed since the last FetchNotifyApplications,
        /// keyed by Id.
        /// </summary>
        private Dictionary<ulong, IApplication> m_notifyApplications = new Dictionary<ulong, IApplication>();

        public MatchMaker(LobbyTemplate template, MatchMakerConfig config)
        {
            m_template = template;
            m_config = config;

            if (m_template.BattleEntry == Battle.BattleEntry.FreestyleMatch)
            {
                // Complete matches always use the first gameplay template, so that template's room
                // size decides how many players a party needs to skip matchmaking.
                var gameplayTemplate = m_template.Gameplays[0];
                var battleGameplayRoom = DataConfig.Battle.FindGameplay(gameplayTemplate.BattleGameplay).FindRoom(gameplayTemplate.BattleRoomSize);

                m_completeMatchPlayerCount = battleGameplayRoom.TotalPlayerCount;
            }
        }

        public IApplication FindApplication(LobbySnapshot.Application application)
        {
            Application app;
            m_applications.TryGetValue(application.Id, out app);
            return app;
        }

        public void AddApplication(LobbySnapshot.Application application)
        {
            // Example: with a 6-player freestyle room, a party of 6 becomes a complete-match
            // application. A party of 3 falls through to the preference tests, with the fixed test
            // tried first, so an all-Single party with chosen characters counts as fixed.
            var playerCount = application.Users.Length;

            Application app;

            // Complete match application
            if (playerCount >= m_completeMatchPlayerCount)
            {
                app = new CompleteMatchApplication(this, application);
                m_completeMatchApplications.Add((CompleteMatchApplication)app);
            }
            // Battle prefs application
            else if (IsFixed(application))
            {
                app = new FixedPrefsApplication(this, application);
                m_fixedPrefsAppliations.Add((FixedPrefsApplication)app);
            }
            else if (IsRandom(application))
            {
                app = new RandomPrefsApplication(this, application);
                m_randomPrefsAppliations.Add((RandomPrefsApplication)app);
            }
            else
            {
                // A party that mixes team preferences, or mixes Random with chosen characters,
                // passes neither test and is rejected.
                throw new ArgumentException(nameof(application));
            }

            // Dictionary.Add throws if this Id is already queued.
            m_applications.Add(app.Id, app);
        }

        private bool IsMeanRegression(LobbySnapshot.Application application, out LobbyTemplate.GameplayTemplate gameplay)
        {
            gameplay = null;

            foreach (var gt in m_template.Gameplays)
            {
                if (application.Users.All(u => IsMeanRegression(u, gt)))
                {
                    gameplay = gt;
                    return true;
                }
            }
            return false;
        }

        private bool IsMeanRegression(LobbySnapshot.User user, LobbyTemplate.GameplayTemplate gameplay)
        {
            return false;
        }

        private static bool IsFixed(LobbySnapshot.Application application)
        {
            // Reads the first user, so the party must not be empty. All users must share that team
            // preference, and none may ask for a Random character.
            var teamPref = application.Users[0].BattleTeamPref;
            return application.Users.All(u => u.BattleTeamPref == teamPref && u.BattleCharacterPref != BattleCharacterPref.Random);
        }

        private static bool IsRandom(LobbySnapshot.Application application)
        {
            // Every user needs both the Single team preference and the Random character
            // preference; one team-bound or fixed-character user disqualifies the party.
            return application.Users.All(u => u.BattleTeamPref == BattleTeamPref.Single && u.BattleCharacterPref == BattleCharacterPref.Random);
        }

        public void RemoveApplication(LobbySnapshot.Application application)
        {
            Application app;
            // An unknown Id is ignored. Otherwise the application leaves the Id map and the pool
            // that matches its runtime type.
            if (m_applications.TryGetValue(application.Id, out app))
            {
                m_applications.Remove(app.Id);

                if (app is CompleteMatchApplication)
                {
                    m_completeMatchApplications.Remove((CompleteMatchApplication)app);
                    return;
                }

                if (app is RandomPrefsApplication)
                {
                    m_randomPrefsAppliations.Remove((RandomPrefsApplication)app);
                    return;
                }

                if (app is FixedPrefsApplication)
                {
                    m_fixedPrefsAppliations.Remove((FixedPrefsApplication)app);
                    return;
                }
            }
        }

        /// <summary>
        /// Runs lazily: the pending set is cleared only after the caller enumerates to the end, so
        /// a caller that stops early sees the same applications again next time.
        /// </summary>
        public IEnumerable<IApplication> FetchNotifyApplications()
        {
            foreach (var app in m_notifyApplications.Values)
            {
                yield return app;
            }
            m_notifyApplications.Clear();
        }

        public IList<IMatch> CreateMatches()
        {
            // Advancing the counter first makes this step equal the start step of applications
            // added since the previous call, so their waiting time begins at zero.
            ++m_steps;

            m_matches.Clear();

            // Complete-match applications stay queued after their match is built, so each call
            // builds a fresh match for every one until RemoveApplication is called for it.
            CreateCompleteMatchMatches();
            CreateBattlePrefsMatches();

            return m_matches;
        }

        private void CreateCompleteMatchMatches()
        {
            if (m_completeMatchApplications.Count > 0)
            {
                foreach (var application in m_completeMatchApplications)
                {
                    m_matches.Add(application.CreateMatch());
                }
            }
        }

        private void CreateBattlePrefsMatches()
        {
            // One gameplay is drawn per step, so every preference room formed in this step shares
            // the same gameplay and room layout.
            var gameplay = RandomWeightUtils.WeightedSelect(m_template.Gameplays, m_random);
            var battleGameplayRoom = DataConfig.Battle.FindGameplay(gameplay.BattleGameplay).FindRoom(gameplay.BattleRoomSize);

            // Search battle prefs match
            var traversal = new RoomTraversal(this, gameplay, battleGameplayRoom);
            // Search has already run the whole traversal and returns only rooms that were fully
            // filled or allowed AI fill.
            foreach (var room in traversal.Search())
            {
                m_matches.Add(room.CreateMatch());
            }
        }

        #region Application

        /// <summary>
        /// Common base over a lobby snapshot application, exposing the estimated missing cat and
        /// mouse counts that FetchNotifyApplications reports.
        /// </summary>
        private abstract class Application : IApplication
        {
            public Application(MatchMaker maker, LobbySnapshot.Application app)
            {
                Maker = maker;
                App = app;
            }

            /// <summary>
            /// Lowest player level in the party, used when picking a scene; Enumerable.Min throws
            /// on an empty user array.
            /// </summary>
            public uint MinPlayerLevel => App.Users.Min(u => u.Stats.PlayerLevel);

            public MatchMaker Maker { get; }

            public LobbySnapshot.Application App { get; }

            public ulong Id => App.Id;

            public abstract uint? EstimatedCatLackCount { get; }

            public abstract uint? EstimatedMouseLackCount { get; }
        }

        #endregion Application

        #region CompleteMatchApplication

        private class CompleteMatchApplication : Application
        {
            public CompleteMatchApplication(MatchMaker maker, LobbySnapshot.Application app) : base(maker, app)
            {
            }

            /// <summary>
            /// Uses the first gameplay template, the same one the constructor took the player count
            /// from. It passes no AI players, because the party fills the room itself, and carries
            /// each user's own team and character preferences over unchanged.
            /// </summary>
            public IMatch CreateMatch()
            {
                var template = Maker.m_template.Gameplays[0];

                var humanPlayers = ToHumanPlayers(template).ToArray();
                string scene = template.GetRandomScene(Maker.m_random, MinPlayerLevel);

                return new Match(humanPlayers, null, template, template.BattleGameplay, template.BattleRoomSize, BattleFlags.CompleteMatch, scene);
            }

            private IEnumerable<BattleRoomSnapshot.HumanPlayer> ToHumanPlayers(LobbyTemplate.GameplayTemplate gameplay)
            {
                return from u in App.Users
                       select new BattleRoomSnapshot.HumanPlayer
                       {
                           ApplicationId = App.Id,
                           UserId = u.UserId,
                           BattleTeamPref = u.BattleTeamPref.AsTeamId(),
                           BattleCharacterPref = u.BattleCharacterPref.AsCharacterRole(),
                           WinRate = u.Stats.CalculateWinRate(gameplay.BattleGameplay, gameplay.BattleRoomSize, u.BattleCharacterPref.AsCharacterRole())
                       };
            }

            /// <summary>
            /// A complete party never lacks players, so both estimates are zero.
            /// </summary>
            public override uint? EstimatedCatLackCount => 0;

            public override uint? EstimatedMouseLackCount => 0;
        }

        #endregion CompleteMatchApplication

        #region BattleApplication

        /// <summary>
        /// Per-step assignment made by RoomTraversal.SearchApplication: the step it belongs to, the
        /// team slot chosen, and how many of the party play cat and mouse.
        /// </summary>
        private struct MatchPrefs
        {
            public readonly uint Steps;
            public readonly BattleTeamId BattleTeamId;
            public readonly int CatCount;
            public readonly int MouseCount;

            public MatchPrefs(uint steps, BattleTeamId battleTeamId, int catCount, int mouseCount)
            {
                Steps = steps;
                BattleTeamId = battleTeamId;
                CatCount = catCount;
                MouseCount = mouseCount;
            }
        }

        private abstract class BasePrefsApplication : Application
        {
            /// <summary>
            /// Null until the first assignment; the getter also rejects values stamped with an
            /// earlier step.
            /// </summary>
            private MatchPrefs? m_matchPrefs;

            private uint m_startSteps;

            private uint? m_estimatedCatLackCount;

            private uint? m_estimatedMouseLackCount;

            public BasePrefsApplication(MatchMaker maker, LobbySnapshot.Application app) : base(maker, app)
            {
                // The application is first considered by the next CreateMatches call, which raises
                // m_steps to this value. Example: added while m_steps is 4, the start is 5, so
                // WaitingTime is 0 at step 5 and 2 times StepIntervalSeconds at step 7.
                m_startSteps = maker.m_steps + 1;
            }

            public abstract IEnumerable<BattleRoomSnapshot.HumanPlayer> CreateHumanPlayers(LobbyTemplate.GameplayTemplate gameplay);

            public void EstimateLackCount(uint estimatedCatLackCount, uint estimatedMouseLackCount)
            {
                // Lifted nullable comparison: while a field is still null, null <= x is false, so
                // the first estimate is always stored. Later estimates are stored only if at least
                // one count drops; from (2, 1), a new (1, 1) is stored and (3, 1) is ignored.
                if (m_estimatedCatLackCount <= estimatedCatLackCount && m_estimatedMouseLackCount <= estimatedMouseLackCount)
                    return;

                m_estimatedCatLackCount = estimatedCatLackCount;
                m_estimatedMouseLackCount = estimatedMouseLackCount;

                // FetchNotifyApplications has to drain the queue between stored estimates for the
                // same application, since Dictionary.Add throws on an Id that is still queued.
                Maker.m_notifyApplications.Add(Id, this);
            }

            public long WaitingTime
            {
                get
                {
                    return MathUtils.SafeSub(Maker.m_steps, m_startSteps) * Maker.m_config.StepIntervalSeconds;
                }
            }

            public MatchPrefs MatchPrefs
            {
                get
                {
                    // Rejects a team and role split left over from an earlier step.
                    // SearchApplication must assign MatchPrefs in the current step before rooms,
                    // estimates or human players read it.
                    if (!m_matchPrefs.HasValue || m_matchPrefs.Value.Steps != Maker.m_steps)
                        throw new ArgumentNullException(nameof(MatchPrefs));

                    return m_matchPrefs.Value;
                }

                set
                {
                    m_matchPrefs = value;
                }
            }

            public MatchMakerConfig.Step MatchStep
            {
                get
                {
                    // Number of steps since the application's first step, 0 on that step; the
                    // config maps it to the tolerances used by the pairwise user filters.
                    return Maker.m_config.GetStep(Maker.m_steps - m_startSteps);
                }
            }

            public bool EnableAI
            {
                get
                {
                    // AI fill is allowed only when the config enables it and the application has
                    // waited at least MaxWaitingSeconds.
                    if (!Maker.m_config.EnableAI)
                        return false;

                    if (WaitingTime < Maker.m_config.MaxWaitingSeconds)
                        return false;

                    return true;
                }
            }

            public override uint? EstimatedCatLackCount => m_estimatedCatLackCount;

            public override uint? EstimatedMouseLackCount => m_estimatedMouseLackCount;
        }

        #endregion

        #region FixedPrefsApplication

        private class FixedPrefsApplication : BasePrefsApplication
        {
            public FixedPrefsApplication(MatchMaker maker, LobbySnapshot.Application app) : base(maker, app)
            {
                // IsFixed ensured that every user shares this preference, so the first user's
                // value stands for the whole party.
                BattleTeamPref = app.Users[0].BattleTeamPref;
                CatCount = app.Users.Count(u => u.BattleCharacterPref == BattleCharacterPref.Cat);
                MouseCount = app.Users.Count(u => u.BattleCharacterPref == BattleCharacterPref.Mouse);
            }

            public override IEnumerable<BattleRoomSnapshot.HumanPlayer> CreateHumanPlayers(LobbyTemplate.GameplayTemplate gameplay)
            {
                // The team comes from the traversal's assignment, not the stored preference, so a
                // Single party takes whichever team slot it was placed in; characters stay as each
                // user chose.
                return from u in App.Users
                       select new BattleRoomSnapshot.HumanPlayer
                       {
                           ApplicationId = App.Id,
                           UserId = u.UserId,
                           BattleTeamPref = MatchPrefs.BattleTeamId,
                           BattleCharacterPref = u.BattleCharacterPref.AsCharacterRole(),
                           WinRate = u.Stats.CalculateWinRate(gameplay.BattleGameplay, gameplay.BattleRoomSize, u.BattleCharacterPref.AsCharacterRole())
                       };
            }

            public BattleTeamPref BattleTeamPref { get; }

            public int CatCount { get; }

            public int MouseCount { get; }
        }

        #endregion FiexdPrefsApplication

        #region RandomPrefsApplication

        private class RandomPrefsApplication : BasePrefsApplication
        {
            public RandomPrefsApplication(MatchMaker maker, LobbySnapshot.Application app) : base(maker, app)
            {
                UserCount = app.Users.Length;
            }

            public override IEnumerable<BattleRoomSnapshot.HumanPlayer> CreateHumanPlayers(LobbyTemplate.GameplayTemplate gameplay)
            {
                // The query captures index and never resets it, so the returned sequence must be
                // enumerated only once, as Room.CreateMatch does with ToArray. The first
                // MatchPrefs.CatCount users in party order become cats and the rest mice; 3 users
                // with CatCount 1 give Cat, Mouse, Mouse.
                int index = 0;
                return from u in App.Users
                       select new { u, character = index++ < MatchPrefs.CatCount ? CharacterRole.Cat : CharacterRole.Mouse } into a
                       select new BattleRoomSnapshot.HumanPlayer
                       {
                           ApplicationId = App.Id,
                           UserId = a.u.UserId,
                           BattleTeamPref = MatchPrefs.BattleTeamId,
                           BattleCharacterPref = a.character,
                           WinRate = a.u.Stats.CalculateWinRate(gameplay.BattleGameplay, gameplay.BattleRoomSize, a.character)
                       };
            }

            public int UserCount { get; }
        }

        #endregion RandomPrefsApplication

        #region Match

        private class Match : IMatch
        {
            public Match(IList<BattleRoomSnapshot.HumanPlayer> humanPlayers, IList<BattleRoomSnapshot.AIPlayer> aiPlayers, LobbyTemplate.GameplayTemplate gameplay,
                BattleGameplay battleGameplay, BattleRoomSize battleRoomSize, BattleFlags battleFlags, string scene)
            {
                HumanPlayers = humanPlayers;
                AIPlayers = aiPlayers;

                Gameplay = gameplay;
                BattleGameplay = battleGameplay;
                BattleRoomSize = battleRoomSize;
                BattleFlags = battleFlags;

                // A scene is required, while AI players may be null, as complete matches pass
                // none.
                Scene = scene ?? throw new ArgumentNullException(nameof(scene));
            }

            public IList<BattleRoomSnapshot.HumanPlayer> HumanPlayers { get; }

            public IList<BattleRoomSnapshot.AIPlayer> AIPlayers { get; }

            public LobbyTemplate.GameplayTemplate Gameplay { get; }

            public BattleGameplay BattleGameplay { get; }

            public BattleRoomSize BattleRoomSize { get; }

            public BattleFlags BattleFlags { get; }

            public string Scene { get; }
        }

        #endregion Match

        #region Room

        /// <summary>
        /// Candidate room built during one traversal, holding the applications placed into it in
        /// placement order.
        /// </summary>
        private class Room
        {
            private MatchMaker m_maker;
            private LobbyTemplate.GameplayTemplate m_gameplay;
            private GameplayTemplate.Room m_room;

            private List<BasePrefsApplication> m_applications = new List<BasePrefsApplication>();

            public Room(MatchMaker maker, LobbyTemplate.GameplayTemplate gameplay, GameplayTemplate.Room room)
            {
                m_maker = maker;
                m_gameplay = gameplay;
                m_room = room;
            }

            public void AddApplication(BasePrefsApplication application)
            {
                m_applications.Add(application);
            }

            /// <summary>
            /// Called only for non-empty rooms that could not be completed; Max over waiting times
            /// would throw on an empty room. AI capacity goes to missing cats first and then to
            /// missing mice. Example: a room needs 2 cats and 4 mice and the parties bring 1 cat
            /// and 2 mice, so 1 cat and 2 mice lack. With maxAICount 2, AI covers 1 cat and 1
            /// mouse, leaving estimates of 0 cats and 1 mouse.
            /// </summary>
            public void EstimateLackCount()
            {
                // Try the AI players.
                int catLackCount = (int)m_room.TotalCatCount - m_applications.Sum(a => a.MatchPrefs.CatCount);
                int mouseLackCount = (int)m_room.TotalMouseCount - m_applications.Sum(a => a.MatchPrefs.MouseCount);

                uint humanPlayerCount = (uint)m_applications.Sum(a => a.App.Users.Length);
                // The longest wait in the room decides how many AI players the config allows.
                long waitingTime = m_applications.Max(a => a.WaitingTime);

                // Calculate the count of AI players.
                int maxAICount = (int)m_maker.m_config.CalculateMaxAICount(waitingTime, humanPlayerCount, m_room.TotalPlayerCount);

                int estimatedAICatCount = Math.Min(maxAICount, catLackCount);
                int estimatedAIMouseCount = Math.Min(maxAICount - estimatedAICatCount, mouseLackCount);

                int estimatedCatLackCount = catLackCount - estimatedAICatCount;
                int estimatedMouseLackCount = mouseLackCount - estimatedAIMouseCount;

                foreach (var a in m_applications)
                {
                    // Set estimated CatLackCount and MouseLackCount, and the server will notify the client the estimated counts.
                    a.EstimateLackCount((uint)estimatedCatLackCount, (uint)estimatedMouseLackCount);
                }
            }

            public IMatch CreateMatch()
            {
                // Flattens the human players of every placed application in placement order,
                // enumerating each application's sequence once.
                var humanPlayers = m_applications.SelectMany(a => a.CreateHumanPlayers(m_gameplay), (a, p) => p).ToArray();
                var aiPlayers = CreateAIPlayers(humanPlayers).ToArray();

                var minPlayerLevel = m_applications.Min(a => a.MinPlayerLevel);
                string scene = m_gameplay.GetRandomScene(m_maker.m_random, minPlayerLevel);

                return new Match(humanPlayers, aiPlayers, m_gameplay, m_gameplay.BattleGameplay, m_gameplay.BattleRoomSize, BattleFlags.None, scene);
            }

            private IEnumerable<BattleRoomSnapshot.AIPlayer> CreateAIPlayers(BattleRoomSnapshot.HumanPlayer[] humanPlayers)
            {
                // Average throws on an empty array, but rooms returned by Search always hold at
                // least one application. Every AI entry gets the mean win rate of the humans in
                // the room.
                var winRate = humanPlayers.Average(p => p.WinRate);
                var teams = m_room.Teams;
                // For each team template, one AI entry per role covers the gap between that role's
                // slots and the humans assigned to it, with Count holding the number of bots. A
                // team with 3 mouse slots and 1 human mouse yields one mouse entry of Count 2, and
                // a fully filled room yields an empty sequence.
                for (int i = 0; i < teams.Length; i++)
                {
                    var team = teams[i];
                    if (team.CatCount > 0)
                    {
                        var catCount = (uint)humanPlayers.Count(p => p.BattleTeamPref == team.Id && p.BattleCharacterPref == CharacterRole.Cat);
                        if (catCount < team.CatCount)
                        {
                            yield return new BattleRoomSnapshot.AIPlayer { BattleTeamPref = team.Id, BattleCharacterPref = CharacterRole.Cat, Count = team.CatCount - catCount, WinRate = winRate };
                        }
                    }

                    if (team.MouseCount > 0)
                    {
                        var mouseCount = (uint)humanPlayers.Count(p => p.BattleTeamPref == team.Id && p.BattleCharacterPref == CharacterRole.Mouse);
                        if (mouseCount < team.MouseCount)
                        {
                            yield return new BattleRoomSnapshot.AIPlayer { BattleTeamPref = team.Id, BattleCharacterPref = CharacterRole.Mouse, Count = team.MouseCount - mouseCount, WinRate = winRate };
                        }
                    }
                }
            }

            public IList<BasePrefsApplication> Applications => m_applications;
        }

        #endregion Room

        #region RoomTraversal

        /// <summary>
        /// Packs preference applications into rooms for a single step. The two filter sets record
        /// every party and user placed in any room during this traversal, including rooms later
        /// dropped, so each party is offered to at most one room per step.
        /// </summary>
        private class RoomTraversal
        {
            private MatchMaker m_maker;
            private LobbyTemplate.GameplayTemplate m_gameplay;
            private GameplayTemplate.Room m_room;
            private GameplayTemplate.Team[] m_teams;

            private bool m_shuffleTeams;
            private bool m_shuffleCharacters;

            /// <summary>
            /// Holds only rooms accepted by FillRoom; incomplete rooms are dropped after their lack
            /// estimates are set.
            /// </summary>
            private List<Room> m_rooms = new List<Room>();

            // Filters
            private HashSet<ulong> m_applications = new HashSet<ulong>();
            private HashSet<ulong> m_users = new HashSet<ulong>();

            public RoomTraversal(MatchMaker maker, LobbyTemplate.GameplayTemplate gameplay, GameplayTemplate.Room room)
            {
                m_maker = maker;
                m_gameplay = gameplay;
                m_room = room;

                // Two coin flips per step decide whether random-character parties fill mouse slots
                // before cat slots, and whether teams are filled in reverse order, so no team or
                // role is always served first.
                m_shuffleCharacters = maker.m_random.NextDouble() > 0.5;
                m_shuffleTeams = maker.m_random.NextDouble() > 0.5;

                if (m_shuffleTeams)
                    m_teams = m_room.Teams.Reverse().ToArray();
                else
                    m_teams = m_room.Teams;
            }

            public IEnumerable<Room> Search()
            {
                // Each pass opens a new room and fills it from parties not yet placed. The loop
                // stops at the first pass that places nothing; a non-empty room that fails only
                // gets lack estimates and is then dropped.
                while (true)
                {
                    var room = new Room(m_maker, m_gameplay, m_room);

                    if (FillRoom(room))
                    {
                        m_rooms.Add(room);
                        continue;
                    }

                    if (room.Applications.Count == 0)
                        break;

                    room.EstimateLackCount();
                }

                // Search has no yield, so the whole traversal finishes before the caller sees any
                // room.
                return m_rooms;
            }

            private bool FillRoom(Room room)
            {
                var allMatched = true;

                // The non-short-circuit &= still fills every team after one fails, so an
                // incomplete room gathers as many parties as fit, which feeds both AI fill and the
                // lack estimates.
                foreach (var team in m_teams)
                    allMatched &= FillTeam(room, team);

                // A room is ready when it has parties and either every slot is filled or every
                // party in it allows AI fill, in which case CreateAIPlayers covers the empty
                // slots.
                return room.Applications.Count > 0 && (allMatched || room.Applications.All(a => a.EnableAI));
            }

            private bool FillTeam(Room room, GameplayTemplate.Team teamTemplate)
            {
                int catCount = (int)teamTemplate.CatCount;
                int mouseCount = (int)teamTemplate.MouseCount;

                // SearchApplication only returns a party that fits the remaining cat and mouse
                // slots, so neither counter goes below zero.
                while (catCount > 0 || mouseCount > 0)
                {
                    var application = SearchApplication(room, teamTemplate.Id, catCount, mouseCount);
                    if (application == null)
                        return false;

                    AddApplication(room, application);

                    catCount -= application.MatchPrefs.CatCount;
                    mouseCount -= application.MatchPrefs.MouseCount;
                }

                return true;
            }

            private BasePrefsApplication SearchApplication(Room room, BattleTeamId battleTeamId, int maxCatCount, int maxMouseCount)
            {
                // Fixed parties are tried first, in queue order. A Single team preference fits any
                // team, otherwise the preference must name this team, and the party's cat and
                // mouse counts must fit the free slots.
                foreach (var application in m_maker.m_fixedPrefsAppliations)
                {
                    if ((application.BattleTeamPref == BattleTeamPref.Single || application.BattleTeamPref.AsTeamId() == battleTeamId) &&
                        application.CatCount <= maxCatCount && application.MouseCount <= maxMouseCount &&
                        FilterApplication(room, application))
                    {
                        application.MatchPrefs = new MatchPrefs(m_maker.m_steps, battleTeamId, application.CatCount, application.MouseCount);
                        return application;
                    }
                }

                // A random party fits if its size fits the free cat and mouse slots together; its
                // split is then computed here.
                foreach (var application in m_maker.m_randomPrefsAppliations)
                {
                    if (application.UserCount <= maxCatCount + maxMouseCount &&
                        FilterApplication(room, application))
                    {
                        int cc, mc;
                        // Since UserCount is at most maxCatCount plus maxMouseCount, cc plus mc
                        // always equals UserCount. Example with 3 users, 1 free cat and 4 free
                        // mice: the default order gives 1 cat and 2 mice, and the shuffled order
                        // gives 3 mice and 0 cats.
                        if (m_shuffleCharacters)
                        {
                            mc = Math.Min(application.UserCount, maxMouseCount);
                            cc = Math.Min(application.UserCount - mc, maxCatCount);
                        }
                        else
                        {
                            cc = Math.Min(application.UserCount, maxCatCount);
                            mc = Math.Min(application.UserCount - cc, maxMouseCount);
                        }

                        application.MatchPrefs = new MatchPrefs(m_maker.m_steps, battleTeamId, cc, mc);
                        return application;
                    }
                }

                return null;
            }

            #region Stateless filters

            /// <summary>
            /// Rejects a party if it or any of its users is already placed in this traversal, if
            /// any user is below the gameplay's unlock level, or if any pairing with a party
            /// already in the room breaks the tolerances.
            /// </summary>
            private bool FilterApplication(Room room, BasePrefsApplication application)
            {
                // Filter if there are same applications.
                if (m_applications.Contains(application.Id))
                    return false;

                // Filter if there are same users.
                if (!application.App.Users.All(u => FilterUser(u)))
                    return false;

                foreach (var a in room.Applications)
                {
                    if (!FilterApplication(a, application))
                    {
                        return false;
                    }
                }

                return true;
            }

            private bool FilterUser(LobbySnapshot.User user)
            {
                if (m_users.Contains(user.UserId))
                    return false;

                if (user.Stats.PlayerLevel < m_gameplay.MinUnlockLevel)
                    return false;

                return true;
            }

            /// <summary>
            /// Compares users across the two parties only; users within one party are never checked
            /// against each other.
            /// </summary>
            private bool FilterApplication(BasePrefsApplication app1, BasePrefsApplication app2)
            {
                foreach (var user1 in app1.App.Users)
                {
                    foreach (var user2 in app2.App.Users)
                    {
                        if (!FilterUser(app1, user1, app2, user2))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            private bool FilterUser(BasePrefsApplication app1, LobbySnapshot.User user1, BasePrefsApplication app2, LobbySnapshot.User user2)
            {
                // A MaxLadderTierDifference of zero or less turns the tier check off.
                if (m_maker.m_config.MaxLadderTierDifference > 0)
                {
                    var ladderTierDifference = Math.Abs((int)(user1.Stats.LadderTierIndex - user2.Stats.LadderTierIndex));
                    if (ladderTierDifference > m_maker.m_config.MaxLadderTierDifference)
                    {
                        return false;
                    }
                }

                var step1 = app1.MatchStep;
                var step2 = app2.MatchStep;

                // Each check applies when either party's current step sets a positive threshold,
                // and the difference must fit both thresholds, so the smaller one rules. If one
                // step's threshold is 0, only an exact match passes. Example: thresholds 5 and 3
                // with levels 10 and 14 differ by 4, so the pair fails.
                if (step1.PlayerLevel > 0 || step2.PlayerLevel > 0)
                {
                    int playerLevelDifference = Math.Abs((int)(user1.Stats.PlayerLevel - user2.Stats.PlayerLevel));
                    if (playerLevelDifference > step1.PlayerLevel || playerLevelDifference > step2.PlayerLevel)
                    {
                        return false;
                    }
                }

                if (step1.WinRate > 0 || step2.WinRate > 0)
                {
                    // Calls CalculateWinRate without a character role, unlike the per-role win
                    // rates stored on match players.
                    float winRateDifference = Math.Abs(user1.Stats.CalculateWinRate(m_gameplay.BattleGameplay, m_gameplay.BattleRoomSize) - user2.Stats.CalculateWinRate(m_gameplay.BattleGameplay, m_gameplay.BattleRoomSize));
                    if (winRateDifference > step1.WinRate || winRateDifference > step2.WinRate)
                    {
                        return false;
                    }
                }

                if (step1.LadderCups > 0 || step2.LadderCups > 0)
                {
                    var ladderCupsDifference = Math.Abs((int)(user1.Stats.LadderCups - user2.Stats.LadderCups));
                    if (ladderCupsDifference > step1.LadderCups || ladderCupsDifference > step2.LadderCups)
                    {
                        return false;
                    }
                }

                return true;
            }
            #endregion

            /// <summary>
            /// Marks the party and its users as placed before adding the party to the room, which
            /// keeps them out of every later room in this traversal even if this room is dropped.
            /// </summary>
            private void AddApplication(Room room, BasePrefsApplication application)
            {
                m_applications.Add(application.Id);

                foreach (var u in application.App.Users)
                    m_users.Add(u.UserId);

                room.AddApplication(application);
            }
        }

        #endregion RoomTraversal
    }
}
