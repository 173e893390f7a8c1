/*
 * Initializes a named character widget with only the background colour of the m_colorConfigs entry
 * whose Id matches the team; First throws if no entry matches.
 */
using System;
using System.Linq;
using Brivabex.Protocol.Battle;
using UnityEngine;

namespace Brivabex.Battle
{
    internal class CharacterWidgetWithName : CharacterWidgetWithNameBase
    {
        [Serializable]
        protected class ColorConfig
        {
            public BattleTeamId Id;
            public Color BgColor = Color.white;
        }

        [SerializeField]
        private ColorConfig[] m_colorConfigs;

        public void Initialize(string characterId, string name, BattleTeamId teamId)
        {
            Initialize(characterId, name, m_colorConfigs.First(c => c.Id == teamId).BgColor);
        }
    }
}
