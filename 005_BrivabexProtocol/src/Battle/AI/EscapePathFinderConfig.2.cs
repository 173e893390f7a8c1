using ProtoSharp;

namespace Brivabex.Protocol.Battle.AI
{
    /// <summary>
    /// The path finder configurations to evade enemy.
    /// </summary>
    [ProtoSerializable]
    [ProtoIdentity("nanpgjne-205o-0a0o-a8aw-lg2kfntycgpz")]
    public class EscapePathFinderConfig
    {
        /// <summary>
        /// Enable the algorithm to escape?
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public bool EnableEscape { get; set; }

        /// <summary>
        /// The radius to avoid enemy.
        /// </summary>
        [ProtoMember(2, IsRequired = true)]
        public float EnemyAvoidanceRadius { get; set; }

        /// <summary>
        /// Check enemy status everytime moving in case that enemy moves to destination quickly?
        /// </summary>
        [ProtoMember(3, IsRequired = true)]
        public bool CheckEnemyStatus { get; set; }

        /// <summary>
        /// Default distance between destinations.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public float DefaultDeviationDistance { get; set; }

        /// <summary>
        /// When the same destination, the character will wait or rotate for DefaultStopDistance.
        /// </summary>
        [ProtoMember(5, IsRequired = true)]
        public float DefaultStopDistance { get; set; }
    }
}
