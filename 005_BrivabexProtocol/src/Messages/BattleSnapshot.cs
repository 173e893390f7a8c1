/*
 * Holds a user's battle state as a gameplay snapshot: the current, last completed and last aborted
 * battles, the current lobby team, tutorial progress and recent teammates. Each serialized member
 * carries the same number in its ProtoSharp and FastBuff attributes, so both formats number fields
 * alike. Computed properties carry no attribute and are derived on each read.
 * BattleTutorialProgress stores one chapter id per gameplay and character pair. It compares that
 * id with the tutorial chapter lists in DataConfig to report whether a tutorial has started or is
 * complete.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Tutorials;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.LobbyTeams;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class BattleSnapshot : UserSnapshot.GameplaySnapshot
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public Battle CurrentBattle;

        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public Battle LastCompleteBattle;

        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public LobbyTeam CurrentLobbyTeam;

        [ProtoSharp.ProtoField(4)]
        [FastBuff.FbField(4)]
        public string BattleLayout;

        [ProtoSharp.ProtoField(5)]
        [FastBuff.FbField(5)]
        public BattleTutorialProgress TutorialProgress = new BattleTutorialProgress();

        [ProtoSharp.ProtoField(6)]
        [FastBuff.FbField(6)]
        public List<RecentTeamFriend> RecentTeamFriends;

        /// <summary>
        /// Nullable, so "no time recorded" (null) stays distinct from a zero timestamp.
        /// </summary>
        [ProtoSharp.ProtoField(7)]
        [FastBuff.FbField(7)]
        public long? LastWorldInvitationTime;

        [ProtoSharp.ProtoField(8)]
        [FastBuff.FbField(8)]
        public bool InBattleView;

        [ProtoSharp.ProtoField(9)]
        [FastBuff.FbField(9)]
        public Battle LastAbortBattle;

        /// <summary>
        /// One shape serves the current, last completed and last aborted battle slots of the
        /// snapshot.
        /// </summary>
        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class Battle
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public LobbyUid LobbyUid;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public ulong ApplicationId;

            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public BattleStatus Status;

            [ProtoSharp.ProtoField(11)]
            [FastBuff.FbField(11)]
            public uint? CatLackCount;

            [ProtoSharp.ProtoField(12)]
            [FastBuff.FbField(12)]
            public uint? MouseLackCount;

            [ProtoSharp.ProtoField(13)]
            [FastBuff.FbField(13)]
            public ulong? BattleRoomId;

            [ProtoSharp.ProtoField(21)]
            [FastBuff.FbField(21)]
            public string ServerAddress;

            [ProtoSharp.ProtoField(22)]
            [FastBuff.FbField(22)]
            public ushort? ServerPort;

            [ProtoSharp.ProtoField(23)]
            [FastBuff.FbField(23)]
            public string LoginToken;

            [ProtoSharp.ProtoField(24)]
            [FastBuff.FbField(24)]
            public string SceneName;

            [ProtoSharp.ProtoField(25)]
            [FastBuff.FbField(25)]
            public ulong? ChatRoomId;

            [ProtoSharp.ProtoField(31)]
            [FastBuff.FbField(31)]
            public GameResult GameResult;

            [ProtoSharp.ProtoField(32)]
            [FastBuff.FbField(32)]
            public bool HasLiked;

            /// <summary>
            /// Derived from Status on each read and not serialized.
            /// </summary>
            public bool IsStarted => Status == BattleStatus.Started;
            public bool IsCompleted => Status == BattleStatus.Completed;
            /// <summary>
            /// Reads BattleRoomId.Value, so it throws InvalidOperationException while BattleRoomId
            /// is null; read it only once a room id is set.
            /// </summary>
            public ChatRoomUid ChatRoomUid => ChatRoomUid.CreateBattle(BattleRoomId.Value);
        }

        /// <summary>
        /// Members take implicit values Created 0 through Removed 4. BattleNotReady and Ready are
        /// aliases with the values 0 and 1, so they compare equal to Created and Matched. They
        /// cannot appear beside them as case labels in one switch.
        /// </summary>
        public enum BattleStatus
        {
            Created,
            Matched,
            Started,
            Completed,
            Removed,
            BattleNotReady = Created,
            Ready = Matched,
        }

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class RecentTeamFriend
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public ulong UserId;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public long LastBattleTime;
        }

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class LobbyTeam
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public LobbyTeamUid LobbyTeamUid;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public ulong LeaderUserId;

            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public ulong ChatRoomId;

            [ProtoSharp.ProtoField(4)]
            [FastBuff.FbField(4)]
            public LobbyTeamSnapshot.TeamStatus Status;

            [ProtoSharp.ProtoField(5)]
            [FastBuff.FbField(5)]
            public LobbyTeamSnapshot.TeamSlot[] Members;

            /// <summary>
            /// Built from LobbyTeamUid, not from the numeric ChatRoomId field above.
            /// </summary>
            public ChatRoomUid ChatRoomUid => ChatRoomUid.CreateLobbyTeam(LobbyTeamUid);
        }
    }

    [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
    public class BattleTutorialProgress
    {
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public List<Group> Groups = new List<Group>();

        public uint GetChapterId(CharacterRole character, BattleGameplay gameplay)
        {
            var group = Groups.Find(g => g.Gameplay == gameplay && g.Character == character);
            // A missing group yields 0, which IsStarted treats as not started.
            return (group?.ChapterId) ?? 0;
        }

        internal void SetChapterId(CharacterRole character, uint chapterId, BattleGameplay gameplay)
        {
            var group = Groups.Find(g => g.Gameplay == gameplay && g.Character == character);
            // A group is added only when none exists for the pair, so entries created here stay
            // unique per pair; an existing entry is overwritten in place.
            if (group == null)
            {
                group = new Group {Gameplay = gameplay, Character = character};
                Groups.Add(group);
            }
            group.ChapterId = chapterId;
        }

        public bool IsStarted(CharacterRole character, BattleGameplay gameplay)
        {
            return GetChapterId(character, gameplay) != 0;
        }

        public bool IsCompleted(CharacterRole character, BattleGameplay gameplay)
        {
            // Complete means the DataConfig lookup finds no chapter after the stored id.
            return GetNextChapter(character, gameplay) == null;
        }

        public bool IsCompleted(BattleCharacterPref characterPref, BattleGameplay gameplay)
        {
            switch (characterPref)
            {
                case BattleCharacterPref.Cat:
                    return IsCompleted(CharacterRole.Cat, gameplay);
                case BattleCharacterPref.Mouse:
                    return IsCompleted(CharacterRole.Mouse, gameplay);
                // Any preference other than Cat or Mouse requires both roles to be complete.
                default:
                    return IsCompleted(gameplay);
            }
        }

        public bool IsCompleted(BattleGameplay gameplay)
        {
            // For Sym3v3 the Mouse check is always true, because GetNextChapter returns null for
            // Mouse, so only the Cat chapters decide.
            return IsCompleted(CharacterRole.Cat, gameplay) && IsCompleted(CharacterRole.Mouse, gameplay);
        }

        public TutorialChapterTemplate GetNextChapter(CharacterRole character, BattleGameplay gameplay)
        {
            // The stored id is 0 when no group exists, and it is passed to the DataConfig lookup
            // that picks the following chapter.
            var chapterId = GetChapterId(character, gameplay);
            switch (gameplay)
            {
                case BattleGameplay.Cheese:
                    var chapters = character == CharacterRole.Cat
                        ? DataConfig.Battle.Tutorial.CatChapters
                        : DataConfig.Battle.Tutorial.MouseChapters;
                    return DataConfig.Battle.Tutorial.GetNextChapter(chapters, chapterId);
                case BattleGameplay.Sym3v3:
                    // Only Cat has Sym3v3 chapters; Mouse gets null, which IsCompleted reads as
                    // finished.
                    return character == CharacterRole.Cat
                        ? DataConfig.Battle.Tutorial.GetNextChapter(DataConfig.Battle.Tutorial.Sym3v3Chapters,
                            chapterId)
                        : null;
                default:
                    // Any other gameplay throws here, and so does every IsCompleted overload that
                    // reaches this method with it.
                    throw new System.NotSupportedException(gameplay.ToString());
            }
        }

        [ProtoSharp.ProtoMessage, FastBuff.FbMessage]
        public class Group
        {
            [ProtoSharp.ProtoField(1)]
            [FastBuff.FbField(1)]
            public BattleGameplay Gameplay;

            [ProtoSharp.ProtoField(2)]
            [FastBuff.FbField(2)]
            public CharacterRole Character;

            [ProtoSharp.ProtoField(3)]
            [FastBuff.FbField(3)]
            public uint ChapterId;
        }
    }
}
