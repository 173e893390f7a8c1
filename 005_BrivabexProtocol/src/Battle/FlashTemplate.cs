/*
 * Settings for a flash (teleport) skill, read from XML attributes and serialized by field number,
 * with durations in milliseconds. Validate rejects a zero preparation time, flash time, distance
 * or retry count. MinDistance and MaxRefractionCount have no check.
 */
using System.Xml.Serialization;
using ProtoSharp;
using FastBuff;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class FlashTemplate : SkillTemplate
    {
        /// <summary>
        /// 瞬移准备时间（毫秒）
        /// </summary>
        [ProtoField(1), FbField(1), XmlAttribute]
        public uint PrepareDuration = 300;
        
        /// <summary>
        /// 瞬移时间（毫秒）
        /// </summary>
        [ProtoField(2), FbField(2), XmlAttribute]
        public uint FlashDuration = 1000;
        
        /// <summary>
        /// 瞬移距离
        /// </summary>
        [ProtoField(3), FbField(3), XmlAttribute]
        public float Distance = 6.0f;
        
        /// <summary>
        /// 最小瞬移距离
        /// </summary>
        [ProtoField(4), FbField(4), XmlAttribute]
        public float MinDistance = 0.001f;
        
        /// <summary>
        /// 最大折返次数
        /// </summary>
        [ProtoField(5), FbField(5), XmlAttribute]
        public uint MaxRefractionCount = 3;

        /// <summary>
        /// 瞬移检测次数
        /// </summary>
        [ProtoField(6), FbField(6), XmlAttribute]
        public uint MaxRaycastRetries = 10;

        /// <summary>
        /// Runs the base template checks first, then the flash-specific ones.
        /// </summary>
        public override void Validate()
        {
            base.Validate();

            this.PrepareDuration.ValidateNotZero("准备时间（毫秒）");
            this.FlashDuration.ValidateNotZero("瞬移时间（毫秒）");
            this.Distance.ValidateNotZero("瞬移距离");
            this.MaxRaycastRetries.ValidateNotZero("瞬移重试次数");
        }
    }
}
