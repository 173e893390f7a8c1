using ProtoSharp;

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// The enemy view configurations to predict enemy's position.
    /// </summary>
    [ProtoSerializable]
    [ProtoIdentity("qcpt2w9h-nu7i-31lb-yy74-sl5e6nk3pply")]
    public class EnemyViewConfig
    {
        /// <summary>
        /// The maximum view radius.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public float ViewRadius { get; set; }

        /// <summary>
        /// The maximum predict duration.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Encoding = ProtoFieldEncoding.Fixed)]
        public uint PredictMaxDuration { get; set; }

        /// <summary>
        /// The maximum predict distance.
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public float PredictMaxDistance { get; set; }

        /// <summary>
        /// Enemy perceive radius percent.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public float PerceiveRadiusPercent { get; set; }

        /// <summary>
        /// Enemy perceive radius min value.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public float MinPerceiveRadius { get; set; }
    }
}
