/*
 * Snapshot of a lobby's state: the lobby id, two id counters, the open applications and the
 * matches built from them. Nested types describe each application and its users, each user's
 * preferences and match statistics, and each match. Applications and matches work out their own
 * expiry from ServerTimeHelper.TimestampNow and limits in DataConfig. The configured seconds are
 * multiplied by 1000, so timestamps are treated as milliseconds. MatchStats turns per-mode win and
 * game counts into a win rate.
 */
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Utils;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class LobbySnapshot : Snapshot
    {
        /// <summary>
        /// A user's lobby application, covering the users it lists, with a creation timestamp and a
        /// renewal timestamp.
        /// </summary>
        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class Application
        {
            [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
            public ulong Id;

            [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
            public ulong UserId;

            [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
            public User[] Users;
            
            [ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
            public long CreateTime;
            
            [ProtoSharp.ProtoField(5), FastBuff.FbField(5)]
            public long RenewalTime;
            
            /// <summary>
            /// Measured from RenewalTime, not CreateTime, so a renewal pushes expiry back. Example:
            /// with a 60 second limit, an application renewed at 1000000 becomes expired once now
            /// reaches 1060001.
            /// </summary>
            public bool IsExpired => ServerTimeHelper.TimestampNow - RenewalTime >
                                     DataConfig.User.Lobby.ApplicationExpirationSeconds * 1000;
        }
        
        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class User
        {
            [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
            public ulong UserId;

            [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
            public BattleTeamPref BattleTeamPref;

            [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
            public BattleCharacterPref BattleCharacterPref;
            
            [ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
            public MatchStats Stats;
        }
        
        /// <summary>
        /// Level and ladder figures, plus per-mode result counts that feed the win rate methods.
        /// </summary>
        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class MatchStats
        {
            [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
            public uint PlayerLevel;
            
            [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
            public uint LadderTierIndex;

            [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
            public uint LadderCups;

            [ProtoSharp.ProtoField(4, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(4, Rule = FastBuff.FbFieldRule.Optional)]
            public MatchStatsEntry[] Entries;

            /// <summary>
            /// Win rate over every entry with this gameplay and room size, summed across all
            /// character roles.
            /// </summary>
            public float CalculateWinRate(BattleGameplay battleGameplay, BattleRoomSize battleRoomSize)
            {
                return CalculateWinRate(Entries.Where(e =>
                    e.BattleGameplay == battleGameplay && e.BattleRoomSize == battleRoomSize
                ));
            }
            
            /// <summary>
            /// Same as the overload above, but also narrowed to one character role.
            /// </summary>
            public float CalculateWinRate(BattleGameplay battleGameplay, BattleRoomSize battleRoomSize, CharacterRole characterRole)
            {
                return CalculateWinRate(Entries.Where(e =>
                    e.BattleGameplay == battleGameplay && e.BattleRoomSize == battleRoomSize && e.CharacterRole == characterRole
                ));
            }

            /// <summary>
            /// Adds up wins and totals across the filtered entries before dividing as float.
            /// Example: 3 of 5 and 2 of 5 give 5/10 = 0.5. With no matching entries, or zero
            /// totals, the method returns 0.5 rather than dividing by zero.
            /// </summary>
            private static float CalculateWinRate(IEnumerable<MatchStatsEntry> entries)
            {
                var winCount = entries.Sum(e => e.WinCount);
                var totalCount = entries.Sum(e => e.TotalCount);
                return totalCount > 0 ? winCount / (float)totalCount : 0.5f;
            }
        }
        
        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class MatchStatsEntry
        {
            [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
            public BattleGameplay BattleGameplay;
            
            [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
            public BattleRoomSize BattleRoomSize;

            [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
            public CharacterRole CharacterRole;

            [ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
            public uint WinCount;

            [ProtoSharp.ProtoField(5), FastBuff.FbField(5)]
            public uint TotalCount;
        }
        
        /// <summary>
        /// A match built from applications, with creation and completion timestamps and an optional
        /// battle room id.
        /// </summary>
        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class Match
        {
            [ProtoSharp.ProtoField(1), FastBuff.FbField(1)]
            public ulong Id;

            [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
            public Application[] Applications;
            
            [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
            public long CreateTime;
            
            [ProtoSharp.ProtoField(4), FastBuff.FbField(4)]
            public long CompleteTime;

            [ProtoSharp.ProtoField(5, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(5, Rule = FastBuff.FbFieldRule.Optional)]
            public ulong? BattleRoomId;
            
            /// <summary>
            /// Needs CompleteTime at or after CreateTime, so a CompleteTime still at its default 0
            /// keeps the match from expiring. Example: a match created at 5000 and completed at
            /// 9000, with a 30 second limit, becomes expired once now exceeds 39000.
            /// </summary>
            public bool IsExpired => CompleteTime >= CreateTime && ServerTimeHelper.TimestampNow - CompleteTime > DataConfig.User.Lobby.MatchExpirationSeconds * 1000;
        }

        public static MetaInfo s_metaInfo = null;
        protected override MetaInfo Meta => s_metaInfo;

        [ProtoSharp.ProtoField(1, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(1, Rule = FastBuff.FbFieldRule.Optional)]
        public LobbyUid LobbyUid;

        [ProtoSharp.ProtoField(2), FastBuff.FbField(2)]
        public ulong MaxApplicationId;

        [ProtoSharp.ProtoField(3), FastBuff.FbField(3)]
        public ulong MaxMatchId;

        /// <summary>
        /// Applications and Matches use field numbers 11 and 12 and are optional, so either array
        /// may be absent.
        /// </summary>
        [ProtoSharp.ProtoField(11, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(11, Rule = FastBuff.FbFieldRule.Optional)]
        public Application[] Applications;

        [ProtoSharp.ProtoField(12, Rule = ProtoSharp.ProtoFieldRule.Optional), FastBuff.FbField(12, Rule = FastBuff.FbFieldRule.Optional)]
        public Match[] Matches;
    }
}
