namespace Brivabex.Protocol.Battle.AI
{
    using System.Xml.Serialization;
    using Brivabex.Protocol.Utils;
    using FastBuff;
    using ProtoSharp;

    /// <summary>
    /// Tunable distances for escape pathing. Field initializers supply the defaults when an XML
    /// attribute is absent.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class EscapePathFinderConfig : DataConfig.IConfg
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public bool EnableEscape = true;
        [ProtoField(2), FbField(2), XmlAttribute]
        public float EnemyAvoidanceRadius = 4;
        [ProtoField(3), FbField(3), XmlAttribute]
        public bool CheckEnemyStatus = true;
        [ProtoField(4), FbField(4), XmlAttribute]
        public float DefaultDeviationDistance = 1;
        [ProtoField(5), FbField(5), XmlAttribute]
        public float DefaultStopDistance = 0.2f;

        /// <summary>
        /// Only the three distances are checked, and each must be above zero. The booleans are
        /// unrestricted.
        /// </summary>
        void DataConfig.IConfg.Validate()
        {
            EnemyAvoidanceRadius.ValidateGreaterThanZero("敌方规避半径");
            DefaultDeviationDistance.ValidateGreaterThanZero("默认偏差距离");
            DefaultStopDistance.ValidateGreaterThanZero("敌方停止距离");
        }
    }
}
