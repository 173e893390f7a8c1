/*
 * A status query with no fields, and its reply, which returns Ok and an optional integer Status.
 */
using FastBuff;
using ProtoSharp;
using Dvm;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class QueryObjectStorageStatus : Message
    {
        /// <summary>
        /// With no fields, the request carries nothing but its type.
        /// </summary>
        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
    
    [ProtoMessage]
    [FbMessage]
    public class QueryObjectStorageStatusAck : Message
    {
        public enum Result
        {
            Ok,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;
        
        /// <summary>
        /// Nullable, so a reply without a status leaves this null rather than 0.
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FbField(2, Rule = FbFieldRule.Optional)]
        public int? Status;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public static MetaInfo s_metaInfo = null;
    }
}
