/*
 * Defines the per-character config record, loaded from XML attributes and also sent through both
 * serialisers. It holds role, unlock cost, collider, action-point movement tuning, perception
 * radii and skins. A list container holds every record plus skin colour limits and the default
 * character ids. CharacterTemplate can also act as an ICharacter itself, offering its first skin
 * as a default one. Validate on each class checks required values: the container first runs its
 * base validation, then insists on default characters, and its GetElements yields the records.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol
{
    namespace Characters
    {
        [ProtoMessage]
        [FbMessage]
        public sealed class CharacterTemplate : DataConfig.IConfigElement<string>, DataAdapters.ICharacter, DataAdapters.ICharacterHasSkins
        {
            [XmlAttribute]
            [ProtoField(1)]
            [FbField(1)]
            public string Id { get; set; }

            [XmlAttribute]
            [ProtoField(3)]
            [FbField(3)]
            public CharacterRole Role;

            [XmlAttribute]
            [ProtoField(4)]
            [FbField(4)]
            public string SkillTemplateId;

            [XmlAttribute]
            [ProtoField(5, Rule = ProtoFieldRule.Optional)]
            [FbField(5, Rule = FbFieldRule.Optional)]
            public uint? UnlockGold;

            [XmlAttribute]
            [ProtoField(6, Rule = ProtoFieldRule.Optional)]
            [FbField(6, Rule = FbFieldRule.Optional)]
            public uint? UnlockDiamond;

            /// <summary>
            /// Defaults to level 1; Validate rejects 0.
            /// </summary>
            [XmlAttribute]
            [ProtoField(7)]
            [FbField(7)]
            public uint UnlockLevel = 1;

            #region Move

            [XmlAttribute]
            [ProtoField(11)]
            [FbField(11)]
            public float ColliderOffsetX;

            [XmlAttribute]
            [ProtoField(12)]
            [FbField(12)]
            public float ColliderOffsetY;

            [XmlAttribute]
            [ProtoField(13)]
            [FbField(13)]
            public float ColliderRadius;

            /// <summary>
            /// Derived, not stored: minimum AP times 1000 over the running consumption speed, so
            /// defaults give 1000 * 1000 / 2000 = 500. Integer division truncates, and a zero speed
            /// throws DivideByZeroException.
            /// </summary>
            [XmlIgnore]
            public uint RunningMinDuration => RunningMinAP * 1000 / RunningAPConsumptionSpeed;

            /// <summary>
            /// The inverse derivation for rolling spreads RollingMaxAP over RollingMaxDuration, so
            /// defaults give 6000 * 1000 / 400 = 15000; a zero duration throws.
            /// </summary>
            [XmlIgnore]
            public uint RollingAPConsumptionSpeed => RollingMaxAP * 1000 / RollingMaxDuration;

            [XmlAttribute]
            [ProtoField(21)]
            [FbField(24)]
            public uint MaxAP = 10000;

            [XmlAttribute]
            [ProtoField(22)]
            [FbField(24)]
            public uint StandAPRecoverySpeed = 2000;

            [XmlAttribute]
            [ProtoField(23)]
            [FbField(24)]
            public uint MoveAPRecoverySpeed = 1000;

            [XmlAttribute]
            [ProtoField(24)]
            [FbField(24)]
            public float RunningMaxSpeedOffset = 0.4f;

            [XmlAttribute]
            [ProtoField(25)]
            [FbField(25)]
            public float RunningMomentumAccelerationOffset = 2.0f;

            [XmlAttribute]
            [ProtoField(26)]
            [FbField(26)]
            public uint RunningAPConsumptionSpeed = 2000;

            [XmlAttribute]
            [ProtoField(27)]
            [FbField(27)]
            public uint RunningMinAP = 1000;

            [XmlAttribute]
            [ProtoField(28)]
            [FbField(28)]
            public uint RollingMinAP = 4000;

            [XmlAttribute]
            [ProtoField(29)]
            [FbField(29)]
            public uint RollingMaxAP = 6000;

            [XmlAttribute]
            [ProtoField(30)]
            [FbField(30)]
            public uint RollingMaxDuration = 400;

            [XmlAttribute]
            [ProtoField(31)]
            [FbField(31)]
            public float RollingMaxDistance = 4;
            
            [XmlAttribute]
            [ProtoField(41)]
            [FbField(41)]
            public float MaxSpeed;

            [XmlAttribute]
            [ProtoField(42)]
            [FbField(42)]
            public float MinSpeed;

            #endregion

            /// <summary>
            /// Perception radii default to 6 for characters and 15 for cheese; Validate only checks
            /// the character radius.
            /// </summary>
            [XmlAttribute]
            [ProtoField(61)]
            [FbField(61)]
            public float CharacterPerceiveRadius = 6;

            [XmlAttribute]
            [ProtoField(62)]
            [FbField(62)]
            public float CheesePerceiveRadius = 15;

            [XmlAttribute]
            [ProtoField(71)]
            [FbField(71)]
            public uint MaxPickableEnergyPotionCount = 2;

            [XmlAttribute]
            [ProtoField(72)]
            [FbField(72)]
            public float TransportCheeseSpeedOffset = 0;

            [XmlAttribute]
            [ProtoField(81)]
            [FbField(81)]
            public uint EatSpeed = 600;

            /// <summary>
            /// Not an XML attribute, so it loads from a child element; Validate requires it to be
            /// non-null, and the ICharacter members read its first entry.
            /// </summary>
            [ProtoField(51)]
            [FbField(51)]
            public SkinTemplateList Skins;

            [XmlAttribute]
            [ProtoField(91)]
            [FbField(91)]
            public uint MaxHP = 1;

            string DataAdapters.ICharacter.TemplateId => Id;
            CharacterTemplate DataAdapters.ICharacter.Template => this;

            /// <summary>
            /// Builds a fresh default skin from the first skin template on each call; an empty skin
            /// list makes the index throw.
            /// </summary>
            CharacterProps.Skin DataAdapters.ICharacter.CurrentSkin => this.Skins.Skins[0].CreateDefaultSkin();
            IEnumerable<CharacterProps.Skin> DataAdapters.ICharacterHasSkins.Skins
            {
                get
                {
                    // Exposes exactly one skin, the same default one CurrentSkin builds, through a
                    // lazily run iterator.
                    yield return this.Skins.Skins[0].CreateDefaultSkin();
                }
            }

            /// <summary>
            /// Checks run in order; the currency rule is the only one done inline, and the potion
            /// count is required only for the Mouse role.
            /// </summary>
            public void Validate()
            {
                this.Id.ValidateNotEmpty("角色 ID");
                this.Role.ValidateIsDefined("角色类型");
                this.SkillTemplateId.ValidateNotEmpty("技能 ID");
                this.ColliderRadius.ValidateGreaterThanZero("碰撞体半径");
                this.Skins.ValidateNotNull("皮肤配置");
                this.UnlockLevel.ValidateNotZero("解锁角色需要的玩家等级");
                // At least one unlock price must be configured; both may be set.
                if (this.UnlockGold == null && this.UnlockDiamond == null)
                    throw new ArgumentException($"缺少金币或者钻石配置. {this.Id}");
                this.CharacterPerceiveRadius.ValidateGreaterThanZero("角色的感知半径");
                // Other roles may leave the potion count at 0.
                if (this.Role == CharacterRole.Mouse)
                    this.MaxPickableEnergyPotionCount.ValidateNotZero("可携带能量瓶数量");
                this.MaxHP.ValidateNotZero("最大HP");
            }
        }

        [ProtoMessage]
        [FbMessage]
        [XmlRoot("Characters")]
        public sealed class CharacterTemplateList : DataConfigContainer<string, CharacterTemplate>
        {
            /// <summary>
            /// Each Character XML element becomes one entry.
            /// </summary>
            [ProtoField(1)]
            [FbField(1)]
            [XmlElement("Character")]
            public CharacterTemplate[] Characters;

            /// <summary>
            /// Lower bounds for skin colours, both 0.5 by default.
            /// </summary>
            [ProtoField(2)]
            [FbField(2)]
            [XmlAttribute]
            public float SkinColorMinSaturation = 0.5f;

            [ProtoField(3)]
            [FbField(3)]
            [XmlAttribute]
            public float SkinColorMinBrightness = 0.5f;

            [ProtoField(4)]
            [FbField(4)]
            [XmlAttribute]
            public string[] DefaultCharacters;

            /// <summary>
            /// Base validation runs before the default-character check.
            /// </summary>
            public override void Validate()
            {
                base.Validate();
                this.DefaultCharacters.ValidateNotEmpty("默认的角色 ID");
            }

            /// <summary>
            /// Yields nothing when no Character elements were loaded, instead of failing on a null
            /// array.
            /// </summary>
            public override IEnumerable<CharacterTemplate> GetElements()
            {
                if (Characters != null)
                    foreach (var i in Characters)
                        yield return i;
            }
        }
    }
}
