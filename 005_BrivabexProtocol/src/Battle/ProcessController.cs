/*
 * Drives a battle through its phases as a state machine held in State: waiting for connections,
 * choosing characters, a choose countdown, waiting for ready players, an optional wait for a
 * manual countdown, the start countdown, running and game over. On the server, OnUpdate checks the
 * current snapshot's StopTime and conditions and applies an event. OnEventApplied, which is not
 * gated on IsServer, is where State moves forward: it replaces the snapshot and raises the
 * matching public event. An event that arrives in a state that does not expect it is ignored. At
 * the end both teams' results are written, and CreateGameResult packages them.
 */
using System;
using System.Linq;

namespace Brivabex.Protocol.Battle {
    public sealed class ProcessController : GameManagerComponent {
        public delegate void ProcessEventHandler(ProcessController sender);

        public event ProcessEventHandler OnChooseCharacterCountdownStarted;

        public event ProcessEventHandler OnCountdownStarted;

        public event ProcessEventHandler OnGameStarted;

        public event ProcessEventHandler OnGameOver;

        protected override void OnInitialize() {
            base.OnInitialize();

            // The first phase starts here, with its deadline counted from the simulator time at
            // initialization.
            State = new WaitingPlayerConnectionSnapshot {
                StopTime = Simulator.Time + DataConfig.Battle.PlayerConnectionDuration,
            };

            IsUpdateEnabled = true;
        }

        protected override void OnStart() {
            base.OnStart();

            // Only the server creates the scene entities, as events: one per scene template
            // element and one per configured player. A null Players array creates no player
            // entities.
            if (IsServer) {
                foreach (var template in Scene.Template.Elements.GetElements()) {
                    Scene.ApplyEvent(
                        Scene.CreateEntityCreatedEvent(new SceneElementSettings { ElementId = template.Id })
                    );
                }

                if (Scene.Settings.Players != null) {
                    foreach (var player in Scene.Settings.Players) {
                        Scene.ApplyEvent(Scene.CreateEntityCreatedEvent(player));
                    }
                }
            }
        }

        protected override void OnUpdate() {
            base.OnUpdate();

            if (IsServer) {
                // WaitingCountdownSnapshot and GameOverSnapshot have no case here. The first is
                // left only through ApplyCountdownStartedEvent, and the second has no further
                // transition.
                switch (State) {
                    case WaitingPlayerConnectionSnapshot s:
                        OnUpdate_WaitingPlayerConnection(s);
                        break;

                    case ChoosingCharacterSnapshot s:
                        OnUpdate_ChoosingCharacter(s);
                        break;

                    case ChoosingCharacterCountdownSnapshot s:
                        OnUpdate_ChoosingCharacterCountdown(s);
                        break;

                    case WaitingPlayerReadySnapshot s:
                        OnUpdate_WaitingPlayerReady(s);
                        break;

                    case CountdownSnapshot s:
                        OnUpdate_Countdown(s);
                        break;

                    case RunningSnapshot s:
                        OnUpdate_Running(s);
                        break;
                }
            }
        }

        private void OnUpdate_WaitingPlayerConnection(WaitingPlayerConnectionSnapshot s) {
            // Advances once every expected player is connected, or once StopTime has passed with
            // some still missing. With Players null the expected count is 0, so the phase ends on
            // the first update. Example: with 6 expected and 4 connected, it waits until Time
            // exceeds StopTime.
            if (Scene.Players.Count(p => p.ConnectionManager.IsConnected) >= (Scene.Settings.Players?.Length ?? 0)) {
                ApplyCharacterChoosingStartedEvent();
            }
            else if (Simulator.Time > s.StopTime) {
                ApplyCharacterChoosingStartedEvent();
            }
        }

        private void OnUpdate_ChoosingCharacter(ChoosingCharacterSnapshot s) {
            // All returns true on an empty player list, so with no players this phase also ends at
            // once.
            if (Simulator.Time > s.StopTime || Scene.Players.All(p => p.CharacterManager.CurrentCharacter != null)) {
                ApplyChooseCharacterCountdownStartedEvent();
            }
        }

        /// <summary>
        /// Once the choose countdown has passed, the ready phase gets a deadline of
        /// PlayerReadyDuration from the current time.
        /// </summary>
        private void OnUpdate_ChoosingCharacterCountdown(ChoosingCharacterCountdownSnapshot s) {
            if (Simulator.Time > s.StopTime) {
                ApplyEvent(new WaitingPlayerReadyStartedEvent {
                    StopTime = Simulator.Time + DataConfig.Battle.PlayerReadyDuration,
                });
            }
        }

        private void OnUpdate_WaitingPlayerReady(WaitingPlayerReadySnapshot s) {
            // ReadyPlayers holds distinct ids (see the PlayerReadyEvent case), so the count
            // compares players, not ready events. AutoStartCountdown chooses between going
            // straight to the start countdown and parking in WaitingCountdownSnapshot.
            if (Simulator.Time > s.StopTime || s.ReadyPlayers.Count >= (Scene.Settings.Players?.Length ?? 0)) {
                if (Scene.Settings.AutoStartCountdown)
                    ApplyCountdownStartedEvent();
                else
                    ApplyEvent(new WaitingCountdownStartedEvent());
            }
        }

        private void OnUpdate_Countdown(CountdownSnapshot s) {
            if (Simulator.Time > s.StopTime) {
                // StartTime is the current time. OnEventApplied derives the running deadline from
                // it as StartTime plus GameTotalDuration.
                ApplyEvent(new GameStartedEvent {
                    StartTime = Simulator.Time,
                });
            }
        }

        private void OnUpdate_Running(RunningSnapshot s) {
            // Only two-team gameplays are handled; any other BattleGameplay value throws on the
            // first running update.
            switch (Scene.Settings.BattleGameplay) {
                case BattleGameplay.Cheese:
                case BattleGameplay.Sym3v3:
                    OnUpdate_Running_TwoTeams(s);
                    break;

                default:
                    throw new NotSupportedException(Scene.Settings.BattleGameplay.ToString());
            }
        }

        private void OnUpdate_Running_TwoTeams(RunningSnapshot s) {
            var winReason1 = Team1.MatchWinCondition();
            var winReason2 = Team2.MatchWinCondition();
            // The game keeps running while time remains (Time up to and including StopTime) and
            // neither team has met a win condition.
            if (Simulator.Time <= s.StopTime && !winReason1.HasValue && !winReason2.HasValue) {
                return;
            }

            // Example: Team1 reaches MaxScore and Team2 meets nothing, so result1 is Win and
            // result2 is Lose, with reasons MaxScore and Timeout.
            var result1 = GetGameResult1(winReason1 != null, winReason2 != null);
            var result2 = GetEnemyGameResult(result1);

            // A team that met no condition is recorded with Timeout, including the losing side
            // when the other team reached its condition.
            winReason1 = winReason1 ?? GameWinReason.Timeout;
            winReason2 = winReason2 ?? GameWinReason.Timeout;

            // Both teams' results are applied before GameOverEvent, so OnGameOver handlers can
            // read GameResult on each team.
            Team1.ApplyGameResultChanged(result1, winReason1.Value);
            Team2.ApplyGameResultChanged(result2, winReason2.Value);

            ApplyEvent(new GameOverEvent());
        }

        private GameResultType GetGameResult1(bool win1, bool win2) {
            if (win1 && win2)
                return GameResultType.Tie;
            if (win1)
                return GameResultType.Win;
            if (win2)
                return GameResultType.Lose;

            // When neither side met a condition the game timed out, and the higher score fraction
            // wins. For example 30/60 = 0.5 beats 20/50 = 0.4, so Team1 gets Win; equal fractions
            // give a Tie.
            var scorePercent1 = Team1.ScorePercent;
            var scorePercent2 = Team2.ScorePercent;
            if (scorePercent1 == scorePercent2)
                return GameResultType.Tie;
            if (scorePercent1 > scorePercent2)
                return GameResultType.Win;
            return GameResultType.Lose;
        }

        /// <summary>
        /// Mirrors a result for the opposing team; Tie stays Tie.
        /// </summary>
        private static GameResultType GetEnemyGameResult(GameResultType result) {
            switch (result) {
                case GameResultType.Win:
                    return GameResultType.Lose;
                case GameResultType.Lose:
                    return GameResultType.Win;
                case GameResultType.Tie:
                    return GameResultType.Tie;
            }
            throw new NotSupportedException(result.ToString());
        }

        protected override void OnEventApplied(Event.IArgs args) {
            base.OnEventApplied(args);

            // Each state accepts only specific events. A matching event replaces the snapshot, and
            // the public event is raised after State is set, so handlers see the new phase.
            switch (State) {
                case WaitingPlayerConnectionSnapshot s1:
                    switch (args) {
                        case CharacterChoosingStartedEvent e2:
                            State = new ChoosingCharacterSnapshot {
                                StopTime = e2.StopTime,
                            };
                            break;
                    }
                    break;

                case ChoosingCharacterSnapshot s1:
                    switch (args) {
                        case ChooseCharacterCountdownStartedEvent e2:
                            State = new ChoosingCharacterCountdownSnapshot {
                                StopTime = e2.StopTime,
                            };
                            OnChooseCharacterCountdownStarted?.Invoke(this);
                            break;
                    }
                    break;

                case ChoosingCharacterCountdownSnapshot s1:
                    switch (args) {
                        case WaitingPlayerReadyStartedEvent e2:
                            State = new WaitingPlayerReadySnapshot {
                                StopTime = e2.StopTime,
                            };
                            break;
                    }
                    break;

                case WaitingPlayerReadySnapshot s1:
                    switch (args) {
                        case PlayerReadyEvent e2:
                            // Repeated ready events from the same user are counted once.
                            if (!s1.ReadyPlayers.Contains(e2.UserId))
                                s1.ReadyPlayers.Add(e2.UserId);
                            break;

                        // Reaches the countdown straight from the ready phase. The same event also
                        // leaves WaitingCountdownSnapshot below.
                        case CountdownStartedEvent e2:
                            State = new CountdownSnapshot {
                                StopTime = e2.StopTime,
                            };
                            OnCountdownStarted?.Invoke(this);
                            break;

                        case WaitingCountdownStartedEvent e2:
                            State = new WaitingCountdownSnapshot();
                            break;
                    }

                    break;

                case WaitingCountdownSnapshot s1:
                    switch (args) {
                        case CountdownStartedEvent e2:
                            State = new CountdownSnapshot {
                                StopTime = e2.StopTime,
                            };
                            OnCountdownStarted?.Invoke(this);
                            break;
                    }
                    break;

                case CountdownSnapshot s1:
                    switch (args) {
                        case GameStartedEvent e2:
                            State = new RunningSnapshot {
                                StopTime = e2.StartTime + Scene.Settings.GameTotalDuration,
                            };
                            OnGameStarted?.Invoke(this);
                            break;
                    }
                    break;

                case RunningSnapshot s1:
                    switch (args) {
                        case GameOverEvent e2:
                            // ElapsedTime is read in the initializer while State is still the
                            // RunningSnapshot. The running value is therefore frozen into the
                            // snapshot before State is replaced.
                            State = new GameOverSnapshot {
                                ElapsedTime = ElapsedTime,
                            };
                            OnGameOver?.Invoke(this);
                            break;
                    }
                    break;
            }
        }

        private void ApplyCharacterChoosingStartedEvent() {
            ApplyEvent(new CharacterChoosingStartedEvent {
                StopTime = Simulator.Time + Scene.Settings.ChooseCharacterDuration,
            });
        }

        /// <summary>
        /// Public so the countdown can be started from outside, which is the only way out of
        /// WaitingCountdownSnapshot. The ready phase also calls it when AutoStartCountdown is set.
        /// </summary>
        public void ApplyCountdownStartedEvent() {
            ApplyEvent(new CountdownStartedEvent {
                StopTime = Simulator.Time + DataConfig.Battle.GameStartCountdownDuration,
            });
        }

        /// <summary>
        /// With AutoChooseCharacter, StopTime equals the current time. Because the update checks
        /// Time &gt; StopTime, the phase ends on the first update after time advances.
        /// </summary>
        private void ApplyChooseCharacterCountdownStartedEvent() {
            ApplyEvent(new ChooseCharacterCountdownStartedEvent {
                StopTime = Simulator.Time + (
                    Scene.Settings.AutoChooseCharacter
                        ? 0
                        : DataConfig.Battle.ChooseCharacterCountdownDuration
                ),
            });
        }

        internal void ApplyPlayerReadyEvent(ulong userId) {
            var args = new PlayerReadyEvent {
                UserId = userId,
            };
            ApplyEvent(args);
        }

        /// <summary>
        /// Returns false outside the ready phase, even for a user who was ready, because
        /// ReadyPlayers lives only in that snapshot.
        /// </summary>
        public bool IsPlayerReady(ulong userId) {
            return
                State is WaitingPlayerReadySnapshot s &&
                s.ReadyPlayers.Contains(userId);
        }

        public GameResult CreateGameResult() {
            var result = new GameResult {
                BattleEntry = Scene.Settings.BattleEntry,
                BattleGameplay = Scene.Settings.BattleGameplay,
                BattleRoomSize = Scene.Settings.BattleRoomSize,
                BattleFlags = Scene.Settings.BattleFlags,
                SceneName = Scene.Settings.SceneName
            };
            // A result taken before game over is marked Exception and carries only the settings
            // fields. The cast below relies on IsGameOver having been checked.
            if (!IsGameOver)
                result.CompletionType = GameCompletionType.Exception;
            else {
                var s = (GameOverSnapshot)State;
                result.CompletionType = GameCompletionType.Complete;
                result.ElapsedTime = s.ElapsedTime;
                result.Teams = Teams.Select(t => new GameResult.Team(t)).ToArray();
                result.Players = Scene.Players.Select(p => new GameResult.Player(p)).ToArray();
            }
            return result;
        }

        #region Properties

        public bool IsWaitingPlayerConnections => State is WaitingPlayerConnectionSnapshot;

        public bool IsChoosingCharacters => State is ChoosingCharacterSnapshot;

        public bool IsChoosingCharactersCountdown => State is ChoosingCharacterCountdownSnapshot;

        public bool IsWaitingPlayerReady => State is WaitingPlayerReadySnapshot;

        public bool IsWaitingCountdown => State is WaitingCountdownSnapshot;

        public bool IsCountdown => State is CountdownSnapshot;

        public bool IsGameStarted => State is RunningSnapshot || State is GameOverSnapshot;

        public bool IsGameOver => State is GameOverSnapshot;

        /// <summary>
        /// Rebuilds the start time as StopTime minus GameTotalDuration and subtracts it from the
        /// current time. Example: StartTime 5000 and total 180000 give StopTime 185000, so at Time
        /// 65000 the result is 60000. Before the game starts the value is 0.
        /// </summary>
        public uint ElapsedTime {
            get {
                switch (State) {
                    case RunningSnapshot s:
                        return MathUtils.SafeSub(
                            Simulator.Time,
                            MathUtils.SafeSub(s.StopTime, Scene.Settings.GameTotalDuration)
                        );

                    case GameOverSnapshot s:
                        return s.ElapsedTime;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gives the time left until the current phase's StopTime. WaitingPlayerReadySnapshot and
        /// WaitingCountdownSnapshot have no case, so they report the full GameTotalDuration; after
        /// game over the value is 0.
        /// </summary>
        public uint RemainingTime {
            get {
                switch (State) {
                    case WaitingPlayerConnectionSnapshot s:
                        return MathUtils.SafeSub(s.StopTime, Simulator.Time);

                    case ChoosingCharacterSnapshot s:
                        return MathUtils.SafeSub(s.StopTime, Simulator.Time);

                    case ChoosingCharacterCountdownSnapshot s:
                        return MathUtils.SafeSub(s.StopTime, Simulator.Time);

                    case CountdownSnapshot s:
                        return MathUtils.SafeSub(s.StopTime, Simulator.Time);

                    case RunningSnapshot s:
                        return MathUtils.SafeSub(s.StopTime, Simulator.Time);

                    case GameOverSnapshot s:
                        return 0;
                }
                return Scene.Settings.GameTotalDuration;
            }
        }

        public uint TotalTime => Scene.Settings.GameTotalDuration;

        #endregion
    }
}
