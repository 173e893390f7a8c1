/*
 * Describes one lobby's configuration, read from XML and serialized through the ProtoField and
 * FbField attributes. It holds the lobby's battle entry, weighted gameplay choices that each carry
 * weighted scene lists, and the names of cat and mouse AIs. Validate checks the required fields,
 * resolves each gameplay's Gameplay and Room and builds the AISelector, so these stay null until
 * it runs. GetRandomGameplay picks a gameplay by weight and then a scene unlocked at a given
 * level, and UnlockLevel derives the lowest level at which the lobby can be played.
 * LobbyTemplateList hands the lobbies to a container keyed by LobbyType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Battle;
using Random = System.Random;
using Brivabex.Protocol.Battle.AI;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Lobbies
{
    [ProtoMessage]
    [FbMessage]
    public class LobbyTemplate : DataConfig.IConfigElement<LobbyType>, DataConfig.IConfg
    {
        // Data structure
        [XmlAttribute, ProtoField(1), FbField(1)]
        public LobbyType Id { get; set; }

        [XmlAttribute, ProtoField(2), FbField(2)]
        public BattleEntry BattleEntry;

        [XmlElement("Gameplay"), ProtoField(3), FbField(3)]
        public GameplayTemplate[] Gameplays;

        [XmlAttribute, ProtoField(5), FbField(5)]
        public string[] CatAIs;

        [XmlAttribute, ProtoField(6), FbField(6)]
        public string[] MouseAIs;

        AISelector m_aiSelector;

        [ProtoMessage]
        [FbMessage]
        public class GameplayTemplate : DataConfig.IConfg, IWeightedElement
        {
            // Data structure
            [XmlAttribute, ProtoField(1), FbField(1)]
            public BattleGameplay BattleGameplay;

            [XmlAttribute, ProtoField(2), FbField(2)]
            public BattleRoomSize BattleRoomSize;

            [XmlAttribute, ProtoField(3), FbField(3)]
            public uint Weight { get; set; }

            [XmlElement("AvailableScenes"), ProtoField(4), FbField(4)]
            public AvailableSceneList[] AvailableScenes;

            // Validation
            void DataConfig.IConfg.Validate()
            {
                BattleGameplay.ValidateIsDefined("玩法");
                BattleRoomSize.ValidateIsDefined("房间大小");
                // Gameplay and Room are resolved from the battle config here and stay null until
                // this runs.
                this.Gameplay = DataConfig.Battle.FindGameplay(this.BattleGameplay);
                if (this.Gameplay == null)
                    throw new ValidationNullException("Gameplay");
                this.Room = Gameplay.FindRoom(this.BattleRoomSize);
                if (this.Room == null)
                    throw new ValidationNullException("Gameplay");
                Weight.ValidateNotZero("权重");
                AvailableScenes.ValidateNotEmpty("可用场景");
            }

            // Utils
            internal string GetRandomScene(Random random, uint minLevel)
            {
                // Two-stage pick. First a weighted choice among scene lists whose easiest scene is
                // unlocked at minLevel, then a random choice among that list's scenes that are
                // each unlocked. For example, with list A (levels 1 and 5), list B (level 8) and
                // minLevel 3, only A qualifies, then only its level-1 scene. Returns null when no
                // list qualifies.
                var list = AvailableScenes.Where(s => s.MinUnlockLevel <= minLevel).WeightedSelect(random);
                if (list == null)
                    return null;
                return list.Scenes.Select(s => new { s, level = DataConfig.User.GetSceneUnlockLevel(s) }).
                    Where(a => a.level <= minLevel).Select(a => a.s).RandomSelect(random);
            }

            public uint MinUnlockLevel
            {
                get
                {
                    // For example, a gameplay unlocking at 4 with lists whose minimums are 2 and 6
                    // gives 4.
                    return Math.Max(Gameplay.UnlockLevel, AvailableScenes.Min(s => s.MinUnlockLevel));
                }
            }

            public Battle.GameplayTemplate Gameplay { get; private set; }

            public Battle.GameplayTemplate.Room Room { get; private set; }
        }

        [ProtoMessage]
        [FbMessage]
        public class AvailableSceneList : DataConfig.IConfg, IWeightedElement
        {
            [XmlAttribute, ProtoField(1), FbField(1)]
            public string[] Scenes;

            [XmlAttribute, ProtoField(2), FbField(2)]
            public uint Weight { get; set; }

            // Validation
            void DataConfig.IConfg.Validate()
            {
                Scenes.ValidateNotEmpty("场景列表");
                Weight.ValidateNotZero("权重");
            }

            /// <summary>
            /// Unlock level of the easiest scene in this list.
            /// </summary>
            public uint MinUnlockLevel { get { return Scenes.Min(s => DataConfig.User.GetSceneUnlockLevel(s)); } }
        }

        // Validate
        void DataConfig.IConfg.Validate()
        {
            // Only these two entries are accepted, matching the cases in LobbyEntity's
            // CreateMatchMaker.
            if (this.BattleEntry != BattleEntry.FreestyleMatch &&
                this.BattleEntry != BattleEntry.LadderTournament)
                throw new ValidationException("无效战斗入口");
            Gameplays.ValidateNotEmpty("玩法");
            CatAIs.ValidateNotEmpty("猫 AI");
            MouseAIs.ValidateNotEmpty("鼠 AI");
            this.m_aiSelector = new AISelector(CatAIs, MouseAIs);
        }

        public bool GetRandomGameplay(Random random, uint minLevel, out GameplayTemplate gameplay, out string scene)
        {
            // The gameplay is chosen by weight without regard to level. If its scenes are all
            // locked, the method returns false instead of trying another gameplay.
            gameplay = Gameplays.WeightedSelect(random);
            scene = null;
            if (gameplay == null)
                return false;
            scene = gameplay.GetRandomScene(random, minLevel);
            return scene != null;
        }

        public override string ToString()
        {
            return string.Format("Lobby-{0}", this.Id);
        }

        public AISelector AISelector { get { return m_aiSelector; } }
        public uint UnlockLevel
        {
            get
            {
                // For example, gameplays with minimums 3 and 5 give 3. A ladder lobby is raised to
                // the ladder tournament's unlock level when that is higher.
                var minLevel = Gameplays.Min(g => g.MinUnlockLevel);
                if (this.BattleEntry == BattleEntry.LadderTournament)
                    minLevel = Math.Max(minLevel, DataConfig.User.LadderTournament.UnlockLevel);
                return minLevel;
            }
        }
    }

    [ProtoMessage]
    [FbMessage]
    public class LobbyTemplateList : DataConfigContainer<LobbyType, LobbyTemplate>
    {
        [XmlElement("Lobby"), ProtoField(1), FbField(1)]
        public LobbyTemplate[] Lobbies;

        /// <summary>
        /// Returns the deserialized array as it is.
        /// </summary>
        public override IEnumerable<LobbyTemplate> GetElements()
        {
            return this.Lobbies;
        }
    }
}
