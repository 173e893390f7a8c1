namespace Brivabex.Protocol.Battle.AI
{
    using System.Xml.Serialization;
    using Brivabex.Protocol.Utils;
    using FastBuff;
    using ProtoSharp;

    /// <summary>
    /// The enemy view configurations to predict enemy's position.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class EnemyViewConfig : DataConfig.IConfg
    {
        /// <summary>
        /// The maximum view radius.
        /// </summary>
        [ProtoField(1), FbField(1), XmlAttribute]
        public float ViewRadius = 6;
        /// <summary>
        /// The maximum predict duration, in milliseconds of simulator time. It also divides the predicted spread, so the full
        /// PredictMaxDistance is reached at this age.
        /// </summary>
        [ProtoField(2), FbField(2), XmlAttribute]
        public uint PredictMaxDuration = 5000;
        /// <summary>
        /// The maximum predict distance.
        /// </summary>
        [ProtoField(3), FbField(3), XmlAttribute]
        public float PredictMaxDistance = 13;
        /// <summary>
        /// Enemy perceive radius percent: a factor on the rune perceive radius. A value of 1 uses it unchanged.
        /// </summary>
        [ProtoField(4), FbField(4), XmlAttribute]
        public float PerceiveRadiusPercent = 1;
        /// <summary>
        /// Enemy perceive radius min value.
        /// </summary>
        [ProtoField(5), FbField(5), XmlAttribute]
        public float MinPerceiveRadius = 2;

        /// <summary>
        /// Only ViewRadius is checked, and it must be above zero.
        /// </summary>
        void DataConfig.IConfg.Validate()
        {
            ViewRadius.ValidateGreaterThanZero("视野半径");
        }
    }
}
