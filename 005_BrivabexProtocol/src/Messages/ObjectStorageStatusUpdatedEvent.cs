/*
 * Defines the event reporting a status update on a stored object: a result, the object type and
 * id, and an optional status.
 */
using Dvm;
using ProtoSharp;
using FastBuff;

namespace Brivabex.Protocol.Messages
{
    [ProtoMessage]
    [FbMessage]
    public class ObjectStorageStatusUpdatedEvent : Brivabex.Protocol.EventSourcing.Event
    {
        /// <summary>
        /// Values are implicit: Ok 0, ObjectManifestNotExist 1, ObjectManifestAlreadyComplete 2,
        /// StatusNotChanged 3.
        /// </summary>
        public enum Result
        {
            Ok,

            ObjectManifestNotExist,
            ObjectManifestAlreadyComplete,
            StatusNotChanged,
        }

        [ProtoField(1)]
        [FbField(1)]
        public Result R;

        [ProtoField(2)]
        [FbField(2)]
        public ObjectStorageType ObjectType;

        [ProtoField(3)]
        [FbField(3)]
        public ulong ObjectId;

        /// <summary>
        /// Status is a plain nullable int, not an enum, and null means not set.
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FbField(4, Rule = FbFieldRule.Required)]
        public int? Status;

        protected override MetaInfo Meta { get { return s_metaInfo; } }

        public ObjectStorageStatusUpdatedEvent() { }

        public static MetaInfo s_metaInfo = null;
    }
}
