/*
 * Turns an EveryDayMissionSetEvent into a tagged ProtoSharp byte buffer and rebuilds it from one.
 * Serialize_Static writes the inherited event part as a nested blob under tag 127, then the result
 * code under tag 1 and, when present, the mission snapshot under tag 2. DeserializeFields_Static
 * accepts the tags in any order and passes the tag 127 blob back to Event_Serializer. Each typed,
 * object-based and interface entry point forwards to one of these static methods.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using ProtoSharp;


    public class EveryDayMissionSetEvent_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        public static readonly global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent_Serializer Instance = new global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent_Serializer();

        public static readonly Guid MetaId_Static = new Guid(0x2b3216b4, 0xc892, 0x3d47, 0xa0, 0x7a, 0x72, 0x7b, 0x71, 0x48, 0x90, 0xab);

        /// <summary>
        /// The unique id of this message structure.
        /// </summary>
        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        /// <summary>
        /// Left null, so MetaData returns null to anything that inspects it.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        /// <summary>
        /// Also null, so ReferenceMetaProviders yields null rather than an empty array.
        /// </summary>
        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }

        public static Byte[] Serialize_Static(global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            ProtoWriter writer = new ProtoWriter();

            // The same message object goes to Event_Serializer first, and its whole output becomes
            // the bytes of tag 127, even if that output is empty.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // R is written unconditionally because the reader rejects input without tag 1; the
            // enum travels as the varint of its Int32 value.
            writer.WriteInt32(1, (Int32)message.R, ProtoFieldEncoding.Variable);
            // A null Mission writes no tag 2, and on reading the property keeps whatever a newly
            // constructed message holds.
            if (message.Mission != null)
            {
                writer.WriteBytes(2, MissionSnapshot_Mission_Serializer.Serialize_Static(message.Mission));
            }

            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) => Serialize_Static((EveryDayMissionSetEvent)message);
        public byte[] Serialize(global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent message) => Serialize_Static(message);
        /// <summary>
        /// A non-matching object fails the cast with InvalidCastException, while null passes the
        /// cast and reaches the ArgumentNullException check.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message) => Serialize_Static((EveryDayMissionSetEvent)message);

        /// <summary>
        /// With no default branch, unknown tags are skipped, and a repeated tag overwrites the
        /// earlier value, so the last one wins.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent message, ProtoReader reader)
        {
            bool is_R_Found = false;

            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        message.R = (global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        is_R_Found = true;
                        break;
                    case 2:
                        {
                            var data = fieldReader.ToBytesRef();
                            message.Mission = MissionSnapshot_Mission_Serializer.Deserialize_Static(data.Buffer, data.Start, data.Length);
                        }
                        break;
                    case 127:
                        {
                            global::ProtoSharp.ProtoBufferRef buffer = fieldReader.ToBytesRef();
                            // An empty tag 127 leaves the inherited fields as constructed instead
                            // of running Event_Serializer on no bytes.
                            if (buffer.Length > 0)
                            {
                                ProtoReader buffer_reader = new ProtoReader(buffer.Buffer, buffer.Start, buffer.Length);

                                Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, buffer_reader);
                            }
                        }
                        break;
                }
            }

            // Checked only after the loop, so R may arrive anywhere in the stream; without it the
            // exception names tag 1 and R.
            if (!is_R_Found)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent), 1, "R");
        }
        public static Brivabex.Protocol.Messages.EveryDayMissionSetEvent Deserialize_Static(Byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported as a missing R rather than as an
            // argument error, since zero bytes cannot hold tag 1.
            if (buffer == null || buffer.Length == 0 || length == 0)
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent), 1, "R");
            // start must index an existing byte, so with a 10-byte buffer a start of 10 throws
            // here.
            if (start < 0 || start >= buffer.Length)
                throw new ArgumentOutOfRangeException("start");
            // The range must end inside the buffer: start 4 with length 7 on 10 bytes reaches 11
            // and throws for length.
            if (length < 0 || start + length > buffer.Length)
                throw new ArgumentOutOfRangeException("length");

            global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent message = new global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);
        public global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent Deserialize(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);
        /// <summary>
        /// A null array is passed on as (null, 0, 0), so it surfaces as
        /// ProtoMissingRequiredFieldException for R, not as ArgumentNullException.
        /// </summary>
        public global::Brivabex.Protocol.Messages.EveryDayMissionSetEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) => Deserialize_Static(buffer, start, length);

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
