/*
 * Computes a character's rune-adjusted stats once, at initialization, and on the server grants
 * buffs when gameplay triggers fire. OnInitialize seeds nine unsigned and five float properties
 * with template values or zero as bases and with configured limits. The rune page selected by
 * RunePageIndex then either adds modifiers to those properties or files buff runes under their
 * triggers, and the computed values are written into a RuneManagerSnapshot. OnStart reads the
 * trigger table built during initialization and subscribes one handler per trigger; each handler
 * calls AddBuff, which issues buff-added events for the runes filed under that trigger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Users;

namespace Brivabex.Protocol.Battle
{
    public sealed class RuneManager : CharacterComponent
    {
        /// <summary>
        /// Maps each trigger type to the rune slots whose buff templates name it; a slot is filed
        /// under every trigger its buffs list. It is filled only by InitializeAllRunePages and read
        /// by OnStart and AddBuff, so it must be built before OnStart runs.
        /// </summary>
        private SortedList<RuneTemplate.TriggerType, List<PlayerSettings.RuneSlot>> m_triggers
            = new SortedList<RuneTemplate.TriggerType, List<PlayerSettings.RuneSlot>>();

        /// <summary>
        /// The property tables are locals, so only their computed values survive, in the snapshot,
        /// and no modifier can be added after this method returns. Every property must be
        /// registered before InitializeAllRunePages looks properties up by name, and
        /// CalculateAllValues reads all fourteen keys.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            State = new RuneManagerSnapshot();

            var uintProps = new SortedList<RuneTemplate.UIntPropertyName, ChangableUIntProperty>();
            var floatProps = new SortedList<RuneTemplate.FloatPropertyName, ChangableFloatProperty>();

            uintProps.Add(
                RuneTemplate.UIntPropertyName.MaxAP,
                new ChangableUIntProperty
                {
                    BaseValue = CharacterTemplate.MaxAP,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxCharacterMaxAP
                });
            uintProps.Add(
                RuneTemplate.UIntPropertyName.StandAPRecoverySpeed,
                new ChangableUIntProperty
                {
                    BaseValue = CharacterTemplate.StandAPRecoverySpeed,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxCharacterStandAPRecoverySpeed
                });
            uintProps.Add(
                RuneTemplate.UIntPropertyName.MoveAPRecoverySpeed,
                new ChangableUIntProperty
                {
                    BaseValue = CharacterTemplate.MoveAPRecoverySpeed,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxCharacterMoveAPRecoverySpeed
                });
            uintProps.Add(
                RuneTemplate.UIntPropertyName.MaxPickableEnergyPotionCount,
                new ChangableUIntProperty
                {
                    BaseValue = CharacterTemplate.MaxPickableEnergyPotionCount,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxCharacterMaxPickableEnergyPotionCount
                });
            uintProps.Add(
                RuneTemplate.UIntPropertyName.EatSpeed,
                new ChangableUIntProperty
                {
                    BaseValue = CharacterTemplate.EatSpeed,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxCharacterEatSpeed
                });
            uintProps.Add(
                RuneTemplate.UIntPropertyName.MaxHP,
                new ChangableUIntProperty
                {
                    BaseValue = CharacterTemplate.MaxHP,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxCharacterMaxHP
                });
            // This property, the two after it and RollingNoConsumeAP start from a base of zero, so
            // they only take a value through rune modifiers.
            uintProps.Add(
                RuneTemplate.UIntPropertyName.IncreaseGhostHammerStunDuration,
                new ChangableUIntProperty
                {
                    BaseValue = 0,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxMouseIncreaseGhostHammerStunDuration
                });
            uintProps.Add(
                RuneTemplate.UIntPropertyName.DecreaseGhostHammerStunDuration,
                new ChangableUIntProperty
                {
                    BaseValue = 0,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxCatDecreaseGhostHammerStunDuration
                });
            uintProps.Add(
                RuneTemplate.UIntPropertyName.DecreaseTombstoneEnergy,
                new ChangableUIntProperty
                {
                    BaseValue = 0,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxMouseDecreaseTombstoneEnergy
                });

            floatProps.Add(
                RuneTemplate.FloatPropertyName.RollingMaxDistance,
                new ChangableFloatProperty
                {
                    BaseValue = CharacterTemplate.RollingMaxDistance,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxCharacterRollingMaxDistance
                });
            floatProps.Add(
                RuneTemplate.FloatPropertyName.RunningMaxSpeedOffset,
                new ChangableFloatProperty
                {
                    BaseValue = CharacterTemplate.RunningMaxSpeedOffset,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxCharacterRunningMaxSpeedOffset
                });
            // Unlike the others, this property takes its minimum from configuration instead of
            // zero.
            floatProps.Add(
                RuneTemplate.FloatPropertyName.TransportCheeseSpeedOffset,
                new ChangableFloatProperty
                {
                    BaseValue = CharacterTemplate.TransportCheeseSpeedOffset,
                    MinValue = DataConfig.Battle.MinCharacterTransportCheeseSpeedOffset,
                    MaxValue = DataConfig.Battle.MaxCharacterTransportCheeseSpeedOffset
                });
            floatProps.Add(
                RuneTemplate.FloatPropertyName.CharacterPerceiveRadius,
                new ChangableFloatProperty
                {
                    BaseValue = CharacterTemplate.CharacterPerceiveRadius,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxCharacterCharacterPerceiveRadius
                });
            floatProps.Add(
                RuneTemplate.FloatPropertyName.RollingNoConsumeAP,
                new ChangableFloatProperty
                {
                    BaseValue = 0,
                    MinValue = 0,
                    MaxValue = DataConfig.Battle.MaxRollingNoConsumeAP
                });

            // Runs before CalculateAllValues so that the modifiers are counted, and it also fills
            // m_triggers for OnStart.
            InitializeAllRunePages(uintProps, floatProps);

            CalculateAllValues(uintProps, floatProps);
        }

        /// <summary>
        /// Subscribes only on the server, and only for triggers that some usable rune registered,
        /// so a character with no buff runes subscribes to nothing. A trigger type with no case
        /// here throws NotSupportedException at start rather than when the trigger fires.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            if (IsServer)
            {
                foreach (var runePair in m_triggers)
                {
                    switch (runePair.Key)
                    {
                        case RuneTemplate.TriggerType.OpenTreasure:
                            TreasureOperator.OnTreasureOpened += OnTreasureOpened;
                            break;
                        // This trigger hooks the eater for cats and the picker for mice; any other
                        // role gets no subscription for it.
                        case RuneTemplate.TriggerType.EnergyPickOrEat:
                            if (CharacterTemplate.Role == Characters.CharacterRole.Cat)
                            {
                                EnergyPotionEater.OnEated += OnEated;
                            }
                            else if (CharacterTemplate.Role == Characters.CharacterRole.Mouse)
                            {
                                EnergyPotionPicker.OnPicked += OnPicked;
                            }
                            break;
                        case RuneTemplate.TriggerType.CatchMouse:
                            Cat.OnAttacked += Cat_OnAttacked;
                            break;
                        case RuneTemplate.TriggerType.TransportCheese:
                            CheeseTransporter.OnTransportCompleted += OnTransportCompleted;
                            break;
                        default:
                            throw new NotSupportedException(runePair.Key.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the page selected by CharacterManager.RunePageIndex. With no player, null or
        /// empty pages, or a page whose RuneSlots is null, nothing is added and every property
        /// keeps its base value. Any rune whose template rejects this character template is skipped
        /// entirely.
        /// </summary>
        private void InitializeAllRunePages(
            SortedList<RuneTemplate.UIntPropertyName, ChangableUIntProperty> uintProps,
            SortedList<RuneTemplate.FloatPropertyName, ChangableFloatProperty> floatProps)
        {
            if (Player?.RunePages?.Count > 0)
            {
                var runePage = Player.RunePages[(int)Player.CharacterManager.RunePageIndex];
                if (runePage.RuneSlots == null)
                    return;

                foreach (var runeSlot in runePage.RuneSlots)
                {
                    if (!runeSlot.Template.CanUseRune(CharacterTemplate))
                    {
                        continue;
                    }

                    switch (runeSlot.Template)
                    {
                        // Each listed property gets a modifier keyed by this component's Id,
                        // carrying its value and the growth for the slot's level. A property name
                        // that OnInitialize did not register makes the SortedList indexer throw
                        // KeyNotFoundException.
                        case PropertyModifyRuneTemplate runeTemplate:
                            if (runeTemplate.IntProperties != null)
                            {
                                foreach (var prop in runeTemplate.IntProperties)
                                    uintProps[prop.Name].AddModifier(Id, prop.Type, prop.Value, prop.GetGrowthValue(runeSlot.Level));
                            }
                            if (runeTemplate.FloatProperties != null)
                            {
                                foreach (var prop in runeTemplate.FloatProperties)
                                    floatProps[prop.Name].AddModifier(Id, prop.Type, prop.Value, prop.GetGrowthValue(runeSlot.Level));
                            }

                            break;
                        // Buff runes change no stats here. The slot is only filed under each
                        // trigger its buffs name, and a list is created on first use, for AddBuff
                        // to act on later.
                        case BuffRuneTemplate runeTemplate:
                            foreach (var buff in runeTemplate.Buffs)
                            {
                                if (m_triggers.TryGetValue(buff.Name, out List<PlayerSettings.RuneSlot> runes))
                                    runes.Add(runeSlot);
                                else
                                {
                                    runes = new List<PlayerSettings.RuneSlot>();
                                    runes.Add(runeSlot);
                                    m_triggers.Add(buff.Name, runes);
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies each property's CalculateValue result into the snapshot. The getters at the end
        /// of the class return these stored numbers instead of recomputing them.
        /// </summary>
        private void CalculateAllValues(
          SortedList<RuneTemplate.UIntPropertyName, ChangableUIntProperty> uintProps,
          SortedList<RuneTemplate.FloatPropertyName, ChangableFloatProperty> floatProps)
        {
            TheState.MaxAP = uintProps[RuneTemplate.UIntPropertyName.MaxAP].CalculateValue();
            TheState.StandAPRecoverySpeed = uintProps[RuneTemplate.UIntPropertyName.StandAPRecoverySpeed].CalculateValue();
            TheState.MoveAPRecoverySpeed = uintProps[RuneTemplate.UIntPropertyName.MoveAPRecoverySpeed].CalculateValue();
            TheState.MaxPickableEnergyPotionCount = uintProps[RuneTemplate.UIntPropertyName.MaxPickableEnergyPotionCount].CalculateValue();
            TheState.EatSpeed = uintProps[RuneTemplate.UIntPropertyName.EatSpeed].CalculateValue();
            TheState.MaxHP = uintProps[RuneTemplate.UIntPropertyName.MaxHP].CalculateValue();
            TheState.IncreaseGhostHammerStunDuration = uintProps[RuneTemplate.UIntPropertyName.IncreaseGhostHammerStunDuration].CalculateValue();
            TheState.DecreaseGhostHammerStunDuration = uintProps[RuneTemplate.UIntPropertyName.DecreaseGhostHammerStunDuration].CalculateValue();
            TheState.DecreaseTombstoneEnergy = uintProps[RuneTemplate.UIntPropertyName.DecreaseTombstoneEnergy].CalculateValue();
            TheState.RollingMaxDistance = floatProps[RuneTemplate.FloatPropertyName.RollingMaxDistance].CalculateValue();
            TheState.RunningMaxSpeedOffset = floatProps[RuneTemplate.FloatPropertyName.RunningMaxSpeedOffset].CalculateValue();
            TheState.TransportCheeseSpeedOffset = floatProps[RuneTemplate.FloatPropertyName.TransportCheeseSpeedOffset].CalculateValue();
            TheState.CharacterPerceiveRadius = floatProps[RuneTemplate.FloatPropertyName.CharacterPerceiveRadius].CalculateValue();
            TheState.RollingNoConsumeAP = floatProps[RuneTemplate.FloatPropertyName.RollingNoConsumeAP].CalculateValue();
        }

        /// <summary>
        /// The five handlers ignore their arguments and just map an event source to a trigger type.
        /// Their IsServer check repeats the guard OnStart applied when subscribing.
        /// </summary>
        private void OnTreasureOpened(TreasureOperator sender, Treasure treasure, PickableItem item)
        {
            if (IsServer)
                AddBuff(RuneTemplate.TriggerType.OpenTreasure);
        }

        private void OnEated(EnergyPotionEater sender, EnergyPotion potion)
        {
            if (IsServer)
                AddBuff(RuneTemplate.TriggerType.EnergyPickOrEat);
        }

        private void OnPicked(EnergyPotionPicker sender)
        {
            if (IsServer)
                AddBuff(RuneTemplate.TriggerType.EnergyPickOrEat);
        }

        private void Cat_OnAttacked(Cat sender, Character victim)
        {
            if (IsServer)
                AddBuff(RuneTemplate.TriggerType.CatchMouse);
        }

        private void OnTransportCompleted(CheeseTransporter sender, Cheese cheese)
        {
            if (IsServer)
                AddBuff(RuneTemplate.TriggerType.TransportCheese);
        }

        /// <summary>
        /// The indexer would throw for a trigger with no list, but the handlers only reach here for
        /// triggers OnStart found in m_triggers. For each filed slot, the first buff of its
        /// template naming the trigger is applied at the slot's level and expires at Simulator.Time
        /// plus Duration plus level growth. For example, time 5000, duration 3000 and growth 500
        /// give an expiry of 8500.
        /// </summary>
        private void AddBuff(RuneTemplate.TriggerType buffName)
        {
            var runes = m_triggers[buffName];

            foreach (var rune in runes)
            {
                // The cast holds because only BuffRuneTemplate slots are filed in m_triggers.
                var buff = ((BuffRuneTemplate)rune.Template).Buffs.First(b => b.Name == buffName);
                BuffManager.ApplyBuffAddedEvent(buff.TemplateId, (uint)Id, Simulator.Time + buff.Duration + (uint)buff.GetGrowthValue(rune.Level), rune.Level);
            }
        }

        /// <summary>
        /// Typed view of State, valid because OnInitialize assigns a RuneManagerSnapshot.
        /// </summary>
        private RuneManagerSnapshot TheState => (RuneManagerSnapshot)State;

        public uint MaxAP => TheState.MaxAP;
        public uint StandAPRecoverySpeed => TheState.StandAPRecoverySpeed;
        public uint MoveAPRecoverySpeed => TheState.MoveAPRecoverySpeed;
        public uint MaxPickableEnergyPotionCount => TheState.MaxPickableEnergyPotionCount;
        public uint EatSpeed => TheState.EatSpeed;
        public uint MaxHP => TheState.MaxHP;
        public float RollingMaxDistance => TheState.RollingMaxDistance;
        public float RunningMaxSpeedOffset => TheState.RunningMaxSpeedOffset;
        public float TransportCheeseSpeedOffset => TheState.TransportCheeseSpeedOffset;
        public float CharacterPerceiveRadius => TheState.CharacterPerceiveRadius;
        public uint IncreaseGhostHammerStunDuration => TheState.IncreaseGhostHammerStunDuration;
        public uint DecreaseGhostHammerStunDuration => TheState.DecreaseGhostHammerStunDuration;
        public uint DecreaseTombstoneEnergy => TheState.DecreaseTombstoneEnergy;
        public float RollingNoConsumeAP => TheState.RollingNoConsumeAP;
    }
}
