/*
 * Holds a per-level experience table and the level-up arithmetic built on it. Exp[i] is the
 * experience needed to leave level InitialLevel + i, so levels run from InitialLevel up to
 * MaxLevel, which is one past the last entry. CalculateExp turns gained experience into a new
 * level and remainder, and CalculateDeltaExp measures the experience between two positions; both
 * read the table through GetRequiredExp.
 */
using System;
using System.Xml.Serialization;
using Brivabex.Protocol.EventSourcing;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Utils
{
    #region Events

    [ProtoMessage]
    [FbMessage]
    public class ExpIncreasedEvent : Event
    {
        [ProtoField(1)]
        [FbField(1)]
        public uint ExpIncreased;
        [ProtoField(2)]
        [FbField(2)]
        public uint LevelIncreased;
        [ProtoField(3)]
        [FbField(3)]
        public uint ExpAfterIncreased;
        [ProtoField(4)]
        [FbField(4)]
        public uint LevelAfterIncreased;

        protected override Dvm.Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }

        public static Dvm.Message.MetaInfo s_metaInfo = null;
    }
    #endregion

    [ProtoMessage]
    [FbMessage]
    public class LevelUpExps : IConfg
    {
        [ProtoField(1)]
        [FbField(1)]
        [XmlElement("Exp")]
        public uint[] Exp;

        /// <summary>
        /// Needs at least one entry, a positive first entry, and entries that never decrease; equal
        /// neighbours pass.
        /// </summary>
        public void Validate()
        {
            if (Exp == null || Exp.Length == 0)
                throw new ArgumentException("Missing 'Exp'");

            if (Exp[0] == 0)
                throw new ArgumentException("Exp[0] must > 0");

            for (int i = 1; i < Exp.Length; ++i)
            {
                if (Exp[i] < Exp[i - 1])
                    throw new ArgumentException(string.Format("Exp[{0}] must > Exp[{1}]", i, i - 1));
            }
        }

        /// <summary>
        /// maxLevel is the caller's cap and MaxLevel the table end. With Exp {10, 20, 30},
        /// InitialLevel 1, level 1, exp 5 and 30 gained, the loop spends 10 then 20 and stops at
        /// level 3 with 5 left, returning true; with maxLevel 2 it stops at level 2 with exp
        /// clamped to 20.
        /// </summary>
        public bool CalculateExp(uint exp, uint currentLevel, uint currentExp, uint maxLevel, out uint newLevel, out uint newExp)
        {
            newExp = currentExp + exp;
            newLevel = currentLevel;

            while (true)
            {
                // At the table end there is no next requirement, so experience is set to zero.
                if (newLevel >= MaxLevel)
                {
                    newExp = 0;
                    break;
                }

                var requiredExp = GetRequiredExp(newLevel);
                if (newLevel >= maxLevel)
                {
                    if (newExp > requiredExp)
                        newExp = requiredExp;
                    break;
                }

                if (newExp < requiredExp)
                    break;

                newExp -= requiredExp;
                ++newLevel;
            }

            return newLevel > currentLevel;
        }

        public uint CalculateDeltaExp(uint currentLevel, uint currentExp, uint nextLevel, uint nextExp)
        {
            if (nextLevel < currentLevel)
                throw new ArgumentOutOfRangeException(string.Format("nextLevel must >= currentLevel {0}, {1}", nextLevel, currentLevel));

            if (currentLevel >= MaxLevel)
                return 0;

            if (currentLevel == nextLevel)
            {
                if (nextExp < currentExp)
                    throw new ArgumentOutOfRangeException(string.Format("nextExp must > currentExp {0}, {1}, {2}", currentLevel, nextExp, currentExp));
                return nextExp - currentExp;
            }

            // Adds what remains of the current level, each full level in between, and the
            // experience into the target level; with the table above, level 1 exp 5 to level 3 exp
            // 7 gives 5 + 20 + 7 = 32.
            uint deltaExp = 0;
            for (var level = currentLevel; level <= nextLevel; ++level)
            {
                if (level == currentLevel)
                    deltaExp += GetRequiredExp(currentLevel) - currentExp;
                else if (level == nextLevel)
                    deltaExp += nextExp;
                else
                    deltaExp += GetRequiredExp(level);
            }

            return deltaExp;
        }

        public uint GetRequiredExp(uint level)
        {
            // Valid levels are [InitialLevel, MaxLevel); the index is the level minus
            // InitialLevel.
            if (level < InitialLevel || level >= MaxLevel)
                throw new ArgumentOutOfRangeException(string.Format("level must be in [{0}, {1})", InitialLevel, MaxLevel));

            return Exp[level - InitialLevel];
        }

        public uint MaxLevel => (uint)(Exp.Length + InitialLevel);

        [ProtoField(2)]
        [FbField(2)]
        [XmlAttribute]
        public uint InitialLevel = 1;
    }
}
