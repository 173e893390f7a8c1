// Serializers for types that existing serializers call by name, written in the style of the
// generated ones.
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using Dvm;

namespace Brivabex.Protocol.EventSourcing
{
    /// <summary>
    /// Serializer for Snapshot. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class Snapshot_Serializer : IProtoSerializer<Snapshot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need an IProtoSerializer object rather than the static
        /// methods; every instance member only forwards to the matching *_Static method.
        /// </summary>
        public static readonly Snapshot_Serializer Instance = new Snapshot_Serializer();
        public static readonly Guid MetaId_Static = new Guid("f8bf956c-7dfe-28f8-cc6d-4c40e6daa4f5");
        /// <summary>
        /// Both metadata members are null, so the MetaData and ReferenceMetaProviders properties
        /// report nothing beyond MetaId.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Writes EntityId as tag 1 and Sequence as tag 2, both unconditionally and with Fixed64,
        /// so every payload it produces carries both required fields; only a null message makes it
        /// throw.
        /// </summary>
        public static byte[] Serialize_Static(Snapshot message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            // The encoding given here must stay the same as the one case 1 passes to ToUInt64,
            // since the reader is told which encoding to expect.
            writer.WriteUInt64(1, message.EntityId, ProtoFieldEncoding.Fixed64);
            writer.WriteUInt64(2, message.Sequence, ProtoFieldEncoding.Fixed64);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Casts first, so an argument of another type throws InvalidCastException, while null
        /// passes the cast and then hits the ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((Snapshot)message);
        }

        public byte[] Serialize(Snapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((Snapshot)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(Snapshot message, ProtoReader reader)
        {
            bool has_EntityId = false;
            bool has_Sequence = false;
            // UserSnapshot_Serializer also calls this method on its tag-127 block, so these same
            // checks then run against that nested slice and fail the outer read when EntityId or
            // Sequence is missing from it.
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.EntityId = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        has_EntityId = true;
                        break;
                    }
                    case 2:
                    {
                        message.Sequence = field.ToUInt64(ProtoFieldEncoding.Fixed64);
                        has_Sequence = true;
                        break;
                    }
                }
            }
            // Checked in tag order, so a payload lacking both fields reports EntityId (1).
            if (!has_EntityId) throw new ProtoMissingRequiredFieldException(typeof(Snapshot), 1, "EntityId");
            if (!has_Sequence) throw new ProtoMissingRequiredFieldException(typeof(Snapshot), 2, "Sequence");
        }

        public static Snapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(Snapshot), 1, "EntityId");
            // start must point inside the buffer and start + length must not pass its end; a
            // 10-byte buffer accepts start 4 with length 6 but rejects length 7.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            // Each call builds a fresh message and reader, which is what lets the single static
            // Instance be shared.
            var message = new Snapshot();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public Snapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public Snapshot Deserialize(byte[] buffer)
        {
            // A null buffer is routed into the empty-input check with length 0, so it surfaces as
            // a missing EntityId rather than as ArgumentNullException.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Goes through the typed single-argument overload, so null handling is the same as for
        /// typed callers.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }

    /// <summary>
    /// Serializer for UpdateMaterializedView. Each call creates its own writer or reader, so the shared Instance
    /// keeps no per-call state.
    /// </summary>
    public class UpdateMaterializedView_Serializer : IProtoSerializer<UpdateMaterializedView>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Same forwarding pattern as Snapshot_Serializer; only the message type and its single
        /// nested Event field differ.
        /// </summary>
        public static readonly UpdateMaterializedView_Serializer Instance = new UpdateMaterializedView_Serializer();
        public static readonly Guid MetaId_Static = new Guid("5108223b-feac-13e4-fc93-f3a83c6ff12a");
        public static readonly byte[] MetaData_Static = null;
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return MetaId_Static; } }
        public byte[] MetaData { get { return MetaData_Static; } }
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Event is a required nested BasicMessage: when it is null the method throws
        /// ProtoMissingRequiredFieldException and returns nothing; otherwise the generic
        /// ProtoSerializer&lt;BasicMessage&gt; turns it into bytes that are embedded whole under
        /// tag 1.
        /// </summary>
        public static byte[] Serialize_Static(UpdateMaterializedView message)
        {
            if (message == null) throw new ArgumentNullException("message");

            var writer = new ProtoWriter();
            if (message.Event == null) throw new ProtoMissingRequiredFieldException(typeof(UpdateMaterializedView), 1, "Event");
            // Because the nested message is stored as an opaque byte block, case 1 of
            // DeserializeFields_Static must hand exactly that slice back to the same generic
            // serializer.
            writer.WriteBytes(1, ProtoSerializer<BasicMessage>.Serialize(message.Event));
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// A null argument survives the cast and is rejected by Serialize_Static; an object of
        /// another type throws InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((UpdateMaterializedView)message);
        }

        public byte[] Serialize(UpdateMaterializedView message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((UpdateMaterializedView)message);
        }

        /// <summary>
        /// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
        /// a single field keeps its last value, and required fields are checked after the loop.
        /// </summary>
        public static void DeserializeFields_Static(UpdateMaterializedView message, ProtoReader reader)
        {
            bool has_Event = false;
            foreach (ProtoFieldReader field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                    {
                        // ToBytesRef gives the buffer, start and length of the nested payload,
                        // which go straight to the BasicMessage deserializer; any exception it
                        // raises leaves this method before has_Event is set.
                        var bytes = field.ToBytesRef();
                        message.Event = ProtoSerializer<BasicMessage>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
                        has_Event = true;
                        break;
                    }
                }
            }
            // The only required field, so a payload that carries no tag 1 fails here even if it
            // holds other, ignored tags.
            if (!has_Event) throw new ProtoMissingRequiredFieldException(typeof(UpdateMaterializedView), 1, "Event");
        }

        public static UpdateMaterializedView Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot hold the required fields; it is reported before the range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(UpdateMaterializedView), 1, "Event");
            // Same bounds rule as Snapshot_Serializer: start in [0, buffer.Length) and start +
            // length no greater than buffer.Length.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

            var message = new UpdateMaterializedView();
            DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public UpdateMaterializedView Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public UpdateMaterializedView Deserialize(byte[] buffer)
        {
            // Null and empty buffers both report a missing Event.
            return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            return Deserialize(buffer);
        }
    }
}
