using FastBuff;
using Dvm;
using ProtoSharp;

#pragma warning disable CS0114

namespace Brivabex.Protocol.EventSourcing
{
    /// <summary>
    /// Message for updating materialized view.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class UpdateMaterializedView : Dvm.Message
    {
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// An user event for updating materialized view.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public BasicMessage Event;

        /// <summary>
        /// Declared explicitly because adding the other constructor removes the implicit
        /// parameterless one.
        /// </summary>
        public UpdateMaterializedView()
        {
        }

        /// <summary>
        /// Stores the event's BasicMessage form. A null event throws here.
        /// </summary>
        public UpdateMaterializedView(Brivabex.Protocol.EventSourcing.Event @event)
        {
            Event = @event.BasicMessage;
        }

        protected override Dvm.Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }
    }

    /// <summary>
    /// An acknowledge message indicates the processing result.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class UpdateMaterializedViewAck : Dvm.Message
    {
        /// <summary>
        /// Ok is 0, so an ack whose R is never assigned reads as success.
        /// </summary>
        public static Dvm.Message.MetaInfo s_metaInfo = null;

        /// <summary>
        /// The result definition of updating materialized view.
        /// </summary>
        public enum Result
        {
            /// <summary>
            /// The request processed successfully.
            /// </summary>
            Ok = 0,

            /// <summary>
            /// The request failed due to a persistence error.
            /// </summary>
            PersistenceFailure = 1,
        }

        /// <summary>
        /// Processing result.
        /// </summary>
        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        protected override Dvm.Message.MetaInfo Meta
        {
            get { return s_metaInfo; }
        }
    }
}
