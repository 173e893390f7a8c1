namespace Brivabex.Protocol.EventSourcing
{
    /// <summary>
    /// An event represents an incident which happened to an entity.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class Event : Dvm.Message
    {
        /// <summary>
        /// Nothing here assigns this field; Meta returns whatever is stored, which is null until it
        /// is set.
        /// </summary>
        public static Dvm.Message.MetaInfo s_metaInfo = null;
        /// <summary>
        /// Entity id
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public ulong EntityId;

        /// <summary>
        /// Monotonically increasing sequence number.
        /// Entity sequence determines a partial ordering of events, i.e., the actual time order of events.
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public ulong Sequence;

        /// <summary>
        /// UTC timestamp when then event is created.
        /// </summary>
        [ProtoSharp.ProtoField(3)]
        [FastBuff.FbField(3)]
        public long Timestamp;

        /// <summary>
        /// Upgrade to the latest version.
        /// 
        /// Return the latest version if upgrade successfully. Otherwise, return null.
        /// </summary>
        public virtual Event UpgradeVersion()
        {
            // The base type has no newer version, so it always reports that no upgrade happened.
            return null;
        }

        protected override Dvm.Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }
    }

    /// <summary>
    /// A snapshot represents the state of an entity.
    /// </summary>
    [ProtoSharp.ProtoMessage]
    [FastBuff.FbMessage]
    public class Snapshot : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;
        /// <summary>
        /// Entity id
        /// </summary>
        [ProtoSharp.ProtoField(1)]
        [FastBuff.FbField(1)]
        public ulong EntityId;

        /// <summary>
        /// Snapshot sequence
        /// </summary>
        [ProtoSharp.ProtoField(2)]
        [FastBuff.FbField(2)]
        public ulong Sequence;

        /// <summary>
        /// Clone
        /// </summary>
        public virtual Snapshot Clone()
        {
            // Returns this same instance, not a copy. A caller that changes the result changes the
            // original unless a derived type overrides Clone.
            return this;
        }

        /// <summary>
        /// Upgrade to the latest version.
        /// 
        /// Return the latest version if upgrade successfully. Otherwise, return null.
        /// </summary>
        public virtual Snapshot UpgradeVersion()
        {
            return null;
        }

        protected override Dvm.Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }
    }
}
