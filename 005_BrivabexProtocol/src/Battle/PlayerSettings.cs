/*
 * Per-player battle settings, serialized by both ProtoSharp and FastBuff with matching field
 * numbers. Factory methods build a player's available characters from DataConfig templates and
 * keep only cat or only non-cat roles. Each character gets a random or default skin, and a default
 * character is picked for the player. Validate checks the fields that CharacterManager relies on,
 * such as a non-empty character list and a default template id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage]
    [FbMessage]
    public class PlayerSettings : SimulatorObject.ISettings, DataConfig.IConfg
    {
        /// <summary>
        /// The Proto and Fb field numbers match field by field. Changing one breaks compatibility
        /// with data already encoded.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public ulong UserId;

        [ProtoField(2)]
        [FbField(2)]
        public string UserDisplayName;

        /// <summary>
        /// Defaults to 1, so the non-zero check in Validate passes when the value is not set.
        /// </summary>
        [ProtoField(3)]
        [FbField(3)]
        public uint Level = 1;

        [ProtoField(4)]
        [FbField(4)]
        public Character[] AvailableCharacters;

        [ProtoField(5)]
        [FbField(5)]
        public string DefaultCharacterTemplateId;

        [ProtoField(6)]
        [FbField(6)]
        public bool IsAI;

        [ProtoField(7)]
        [FbField(7)]
        public string AIAgentTemplateId = "Default";

        [ProtoField(8)]
        [FbField(8)]
        public BattleTeamId TeamId;

        [ProtoField(9, Rule = ProtoFieldRule.Repeated)]
        [FbField(9, Rule = FbFieldRule.Repeated)]
        public RunePage[] RunePages;

        [ProtoField(10)]
        [FbField(10)]
        public uint DefaultRunePageIndex;

        public void Validate()
        {
            UserDisplayName.ValidateNotEmpty("玩家名");
            Level.ValidateNotZero("等级");
            AvailableCharacters.ValidateNotEmpty("可用角色");
            DefaultCharacterTemplateId.ValidateNotEmpty("默认角色模板 ID");
            // Rune pages are optional. Null or empty arrays skip validation.
            if (RunePages?.Length > 0)
                RunePages.ValidateNotEmpty("符文页");
        }

        public CharacterRole GetAvailableCharacterRole()
        {
            // Reads the role from the first available character only. The factories fill the list
            // with characters of a single side, cat or non-cat.
            var availableCharacterId = AvailableCharacters[0].TemplateId;
            var characterTemplate = DataConfig.Characters.FindElement(availableCharacterId);
            return characterTemplate.Role;
        }

        public static PlayerSettings CreateWithAllCharacters(
            BattleTeamId teamId,
            ulong userId,
            string userDisplayName,
            uint level,
            string defaultCharacterTemplateId,
            string aiAgentTemplateId = "Default",
            bool isAI = false,
            System.Random random = null,
            IEnumerable<string> characterTemplateIds = null,
            IEnumerable<RunePage> runePages = null)
        {
            var defaultCharacterTemplate = DataConfig.Characters.FindElement(defaultCharacterTemplateId);
            if (defaultCharacterTemplate == null)
                throw new InvalidOperationException($"Missing character '{defaultCharacterTemplateId}'");

            // The default character's role decides whether the list holds cats or non-cats.
            var isCat = defaultCharacterTemplate.Role == CharacterRole.Cat;
            var characters = CreateAllCharacters(isCat, random, characterTemplateIds);
            
            return new PlayerSettings
            {
                UserId = userId,
                UserDisplayName = userDisplayName,
                Level = level,
                AvailableCharacters = characters,
                DefaultCharacterTemplateId = defaultCharacterTemplateId,
                IsAI = isAI,
                AIAgentTemplateId = aiAgentTemplateId,
                TeamId = teamId,
                RunePages = runePages?.ToArray()
            };
        }
        
        public static PlayerSettings CreateWithAllCharacters(
            BattleTeamId teamId,
            ulong userId,
            string userDisplayName,
            uint level,
            bool isCat,
            bool isAI = false,
            string aiAgentTemplateId = "Default",
            System.Random random = null,
            IEnumerable<RunePage> runePages = null)
        {
            var availableCharacters = CreateAllCharacters(isCat, random);
            // Random.Next excludes its upper bound. With 4 characters the default index is 0 to 3.
            // Without random, the first character is the default.
            var defaultIndex = random != null ? random.Next(0, availableCharacters.Length) : 0;
            
            return new PlayerSettings
            {
                UserId = userId,
                UserDisplayName = userDisplayName,
                Level = level,
                AvailableCharacters = availableCharacters,
                DefaultCharacterTemplateId = availableCharacters[defaultIndex].TemplateId,
                IsAI = isAI,
                AIAgentTemplateId = aiAgentTemplateId,
                TeamId = teamId,
                RunePages = runePages?.ToArray()
            };
        }

        /// <summary>
        /// A null isCat keeps every role. Given template ids keep their order, otherwise
        /// DataConfig's order is used.
        /// </summary>
        private static Character[] CreateAllCharacters(bool? isCat, System.Random random, IEnumerable<string> characterTemplateIds = null)
        {
            IEnumerable<CharacterTemplate> characterTemplateList = characterTemplateIds == null
                ? DataConfig.Characters.GetElements()
                : characterTemplateIds.Select(t => DataConfig.Characters.FindElement(t));
            
            return characterTemplateList
                .Where(c => MatchCharacterRole(isCat, c.Role))
                .Select(c => CreateCharacter(c, random))
                .ToArray();
        }
        
        private static bool MatchCharacterRole(bool? isCat, CharacterRole role)
        {
           // With true only Cat passes, with false every other role passes, and with null
           // everything passes.
           return isCat == null || ((isCat.Value && role == CharacterRole.Cat) || (!isCat.Value && role != CharacterRole.Cat));
        }

        public static Character CreateCharacter(
            string characterTemplateId, 
            System.Random random = null)
        {
            var template = DataConfig.Characters.FindElement(characterTemplateId);
            if (template == null) throw new InvalidOperationException($"Missing character '{characterTemplateId}'");
            return CreateCharacter(template, random);
        }

        private static Character CreateCharacter(
            CharacterTemplate characterTemplate,
            System.Random random)
        {
            var character = new Character
            {
                TemplateId = characterTemplate.Id,
                Skins = Array.ConvertAll(characterTemplate.Skins.Skins, s => CreateCharacterSkin(s, random))
            };
            
            // Picks a random skin index when random is given, otherwise skin 0.
            var skinIndex = random != null ? random.Next(0, character.Skins.Length) : 0;
            character.CurrentSkinTemplateId = character.Skins[skinIndex].TemplateId;
            return character;
        }

        private static CharacterProps.Skin CreateCharacterSkin(SkinTemplate skinTemplate, System.Random random)
        {
            // Random skins use the minimum saturation and brightness from the character config.
            if (random != null)
                return skinTemplate.CreateSkin(random, DataConfig.Characters.SkinColorMinSaturation, DataConfig.Characters.SkinColorMinBrightness);
            else
                return skinTemplate.CreateDefaultSkin();
        }
        
        /// <summary>
        /// 赋值默认的角色
        /// </summary>
        public static void ChangeDefaultCharacter(PlayerSettings playerSettings, string characterTemplateId)
        {
            // The new default must be among AvailableCharacters, since CharacterManager looks it
            // up there with First.
            var characterSetting = Array.Find(playerSettings.AvailableCharacters, c => c.TemplateId == characterTemplateId);
            if (characterSetting == null)
            {
                throw new ArgumentException($"Cannot find character '{characterTemplateId}'");
            }
            playerSettings.DefaultCharacterTemplateId = characterTemplateId;
        }

        [ProtoMessage]
        [FbMessage]
        public class Character : DataConfig.IConfg, ICharacterHasSkins, ICharacter
        {
            [ProtoField(1)]
            [FbField(1)]
            public string TemplateId { get; set; }

            [ProtoField(2)]
            [FbField(2)]
            public CharacterProps.Skin[] Skins;

            [ProtoField(3)]
            [FbField(3)]
            public string CurrentSkinTemplateId;

            public void Validate()
            {
                TemplateId.ValidateNotEmpty("角色模板 ID");
            }

            CharacterTemplate ICharacter.Template => DataConfig.Characters.FindElement(TemplateId);

            IEnumerable<CharacterProps.Skin> ICharacterHasSkins.Skins => Skins;

            /// <summary>
            /// Throws if no skin has CurrentSkinTemplateId.
            /// </summary>
            public CharacterProps.Skin CurrentSkin => Skins.First(s => s.TemplateId == CurrentSkinTemplateId);
        }

        [Serializable]
        [ProtoMessage]
        [FbMessage]
        public class RunePage : DataConfig.IConfg
        {
            [ProtoField(1, Rule = ProtoFieldRule.Repeated)]
            [FbField(1, Rule = FbFieldRule.Repeated)]
            public RuneSlot[] RuneSlots;

            public void Validate()
            {
                if (RuneSlots != null)
                {
                    foreach (var slot in RuneSlots)
                        slot.Validate();
                }
            }
        }

        [Serializable]
        [ProtoMessage]
        [FbMessage]
        public class RuneSlot : DataConfig.IConfg
        {
            /// <summary>
            /// NonSerialized leaves Index out of .NET runtime serialization only. The Proto and Fb
            /// attributes still include it in those messages.
            /// </summary>
            [NonSerialized]
            [ProtoField(1)]
            [FbField(1)]
            public uint Index;

            [ProtoField(2)]
            [FbField(2)]
            public string TemplateId;

            [ProtoField(3)]
            [FbField(3)]
            public uint Level;

            private RuneTemplate m_template;

            public void Validate()
            {
                TemplateId.ValidateNotEmpty("符文模板ID");
                Level.ValidateNotZero("等级");
            }

            /// <summary>
            /// Looked up on first access and cached. A null result is looked up again on every
            /// access, and changing TemplateId afterwards keeps the old cached template.
            /// </summary>
            public RuneTemplate Template
            {
                get
                {
                    if (m_template == null)
                        m_template = DataConfig.User.Runes.RuneList.FindElement(TemplateId);
                    return m_template;
                }
            }
        }
    }
}
