namespace Brivabex.Protocol.Battle.AI
{
    using System.Xml.Serialization;
    using Brivabex.Protocol.Utils;
    using FastBuff;
    using ProtoSharp;

    /// <summary>
    /// The path finder configurations to evade enemy.
    /// Tunable distances for escape pathing. Field initializers supply the defaults when an XML
    /// attribute is absent.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class EscapePathFinderConfig : DataConfig.IConfg
    {
        /// <summary>
        /// Enable the algorithm to escape?
        /// </summary>
        [ProtoField(1), FbField(1), XmlAttribute]
        public bool EnableEscape = true;
        /// <summary>
        /// The radius to avoid enemy.
        /// </summary>
        [ProtoField(2), FbField(2), XmlAttribute]
        public float EnemyAvoidanceRadius = 4;
        /// <summary>
        /// Check enemy status everytime moving in case that enemy moves to destination quickly?
        /// </summary>
        [ProtoField(3), FbField(3), XmlAttribute]
        public bool CheckEnemyStatus = true;
        /// <summary>
        /// Default distance between destinations.
        /// </summary>
        [ProtoField(4), FbField(4), XmlAttribute]
        public float DefaultDeviationDistance = 1;
        /// <summary>
        /// When the same destination, the character will wait or rotate for DefaultStopDistance.
        /// </summary>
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
