/*
 * Scene element data for a cheese storage spot: a float trigger size and the BattleTeamId of the
 * owning team, on top of SceneElementTemplate's fields.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Battle
{
    public class CheeseStorageSpotTemplate : SceneElementTemplate
    {
        public CheeseStorageSpotTemplate()
        {
        }

        /// <summary>
        /// 触发尺寸
        /// </summary>
        public float TriggerSize { get; set; }

        /// <summary>
        /// 所有队伍id
        /// </summary>
        public BattleTeamId OwnerTeamId { get; set; }
    }
}
