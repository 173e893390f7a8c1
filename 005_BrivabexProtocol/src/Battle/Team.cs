/*
 * Defines a battle team's settings, its replicated snapshot, the two events that change it, and
 * the Team component that applies them. Score and result change only inside OnEventApplied, from
 * TeamScoreChangedEvent and GameResultChangedEvent. The other members read settings and snapshot
 * through TheSettings and TheState. Team also decides friend and enemy, where the neutral team is
 * neither, and reports which win condition it has met, which ProcessController checks on each
 * running update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle {
    [ProtoMessage]
    [FbMessage]
    public class TeamSettings : SimulatorObject.ISettings, DataConfig.IConfg {
        [ProtoField(1)]
        [FbField(1)]
        [XmlAttribute]
        public BattleTeamId TeamId;

        void DataConfig.IConfg.Validate() {
        }
        
        /// <summary>
        /// MaxScore both caps Score and is the score needed to win.
        /// </summary>
        [ProtoField(2)]
        [FbField(2)]
        [XmlAttribute]
        public uint MaxScore = 0;

        /// <summary>
        /// When true, a team also wins once every enemy character is dead.
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        [XmlAttribute]
        public bool EnableEnemyDeathWin = true;
    }

    [ProtoMessage]
    [FbMessage]
    public class TeamSnapshot : ComponentSnapshot.IArgs {
        [ProtoField(1)]
        [FbField(1)]
        public uint Score;

        /// <summary>
        /// GameResult and GameWinReason stay null until a GameResultChangedEvent is applied.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public GameResultType? GameResult;

        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FbField(3, Rule = FbFieldRule.Optional)]
        public GameWinReason? GameWinReason;
    }

    [ProtoMessage]
    [FbMessage]
    public class TeamScoreChangedEvent : Event.IArgs {
        [ProtoField(1)]
        [FbField(1)]
        public TeamScoreReason Reason;

        [ProtoField(2)]
        [FbField(2)]
        public uint ScoreChanged;
    }

    [ProtoMessage]
    [FbMessage]
    public class GameResultChangedEvent : Event.IArgs {
        [ProtoField(1)]
        [FbField(1)]
        public GameResultType GameResult;

        [ProtoField(2)]
        [FbField(2)]
        public GameWinReason GameWinReason;
    }

    public class Team : GameManagerComponent {
        public delegate void ScoreChangedEventHandler(Team sender, TeamScoreReason reason, uint scoreChanged);

        public event ScoreChangedEventHandler OnScoreChanged;

        protected override void OnInitialize() {
            base.OnInitialize();

            var settings = (TeamSettings) Settings;

            State = new TeamSnapshot();
        }

        public override string ToString() {
            return $"{GetType().Name}({TeamId})";
        }

        protected override void OnEventApplied(Event.IArgs args) {
            base.OnEventApplied(args);
            
            switch (args) {
                case GameResultChangedEvent theEvent:
                    TheState.GameResult = theEvent.GameResult;
                    TheState.GameWinReason = theEvent.GameWinReason;
                    break;
                
                case TeamScoreChangedEvent theEvent:
                    // The new score is capped at MaxScore. Example: Score 8, change 5 and MaxScore
                    // 10 give 10, yet handlers still receive the requested change of 5, not the 2
                    // actually added.
                    TheState.Score = Math.Min(Score + theEvent.ScoreChanged, MaxScore);
                    OnScoreChanged?.Invoke(this, theEvent.Reason, theEvent.ScoreChanged);
                    break;
            }
        }

        public bool IsEnemy(Team other) {
            // A neutral team on either side is neither enemy nor friend.
            if (IsNeural || other.TeamId == BattleTeamId.Neutral)
                return false;

            return TeamId != other.TeamId;
        }

        public bool IsFriend(Team other) {
            if (IsNeural || other.TeamId == BattleTeamId.Neutral)
                return false;
            return TeamId == other.TeamId;
        }

        internal void ApplyGameResultChanged(GameResultType result, GameWinReason reason) {
            ApplyEvent(
                new GameResultChangedEvent {
                    GameResult = result,
                    GameWinReason = reason
                }
            );
        }

        /// <summary>
        /// Score is checked first, so a team that has reached MaxScore and also killed all enemies
        /// reports MaxScore.
        /// </summary>
        internal GameWinReason? MatchWinCondition() {
            if (Score >= MaxScore)
                return Brivabex.Protocol.Battle.GameWinReason.MaxScore;

            if (TheSettings.EnableEnemyDeathWin && IsAllEnemyDead())
                return Brivabex.Protocol.Battle.GameWinReason.EnemyDeath;

            return null;
        }

        private bool IsAllEnemyDead() {
            // Scans every scene character. With no enemy characters present the loop never returns
            // false, so this reports true.
            foreach (var c in Scene.Characters) {
                if (IsEnemy(c.Team) && c.Life.IsAlive) {
                    return false;
                }
            }

            return true;
        }

        private TeamSettings TheSettings => (TeamSettings) Settings;

        private TeamSnapshot TheState => (TeamSnapshot) State;

        public BattleTeamId TeamId => TheSettings.TeamId;

        public bool IsNeural => TeamId == BattleTeamId.Neutral;

        public bool IsCat => TeamId == BattleTeamId.Cat;

        public bool IsMouse => TeamId == BattleTeamId.Mouse;

        /// <summary>
        /// Defined only when there are exactly two teams. Returns whichever of Team1 and Team2 is
        /// not this instance, compared by reference.
        /// </summary>
        public Team EnemyTeam {
            get {
                if (GameManager.TeamCount != 2) {
                    throw new InvalidOperationException("Cannot get enemy team while total team count != 2");
                }

                return ReferenceEquals(Team1, this) ? Team2 : Team1;
            }
        }

        public IEnumerable<Player> Players => Scene.Players.Where(p => p.Team == this);
        
        /// <summary>
        /// Only players with a current character count here, so a player still choosing is skipped.
        /// </summary>
        public IEnumerable<Character> Characters => Scene.Players.Where(p => p.Team == this && p.CharacterManager.CurrentCharacter != null).Select(p => p.CharacterManager.CurrentCharacter);

        public uint MaxScore => TheSettings.MaxScore;

        public uint Score => TheState.Score;

        /// <summary>
        /// Score as a fraction of MaxScore, used to decide a timed-out game.
        /// </summary>
        public float ScorePercent => (float)Score / MaxScore;

        public GameResultType? GameResult => TheState.GameResult;

        public GameWinReason? GameWinReason => TheState.GameWinReason;

        /// <summary>
        /// Null until a result is set; after that exactly one of IsWin, IsLose and IsTie is true.
        /// </summary>
        public bool? IsWin => GameResult == null ? (bool?)null : GameResult == GameResultType.Win;

        public bool? IsLose => GameResult == null ? (bool?)null : GameResult == GameResultType.Lose;

        public bool? IsTie => GameResult == null ? (bool?)null : GameResult == GameResultType.Tie;
    }
}
