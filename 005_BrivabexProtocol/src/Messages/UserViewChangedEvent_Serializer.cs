/*
 * Writes and reads a UserViewChangedEvent, made up of a required nested Props message under tag 1
 * and an optional ChannelUid string under tag 4. The base event fields are nested under tag 127
 * through Event_Serializer. Props is required on both paths: Serialize_Static throws when it is
 * null, and DeserializeFields_Static throws when tag 1 never arrived. All entry points forward to
 * the static methods, and they keep no state.
 */
namespace Brivabex.Protocol.Messages
{
    using System;
    using ProtoSharp;

    public class UserViewChangedEvent_Serializer : IProtoSerializer<UserViewChangedEvent>, IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// This object can be used as serializer and deserializer. The use purpose is memory saving.
        /// </summary>
        public static readonly UserViewChangedEvent_Serializer Instance = new UserViewChangedEvent_Serializer();

        /// <summary>
        /// Reported by MetaId. MetaData and ReferenceMetaProviders return the null fields below.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("bf964c38-e4c7-313d-94f1-87485555d41c");

        public static readonly byte[] MetaData_Static = null;

        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }

        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }

        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        /// <summary>
        /// A null event throws ArgumentNullException. Tag 127 is written before Props is checked,
        /// so a null Props still fails the whole call.
        /// </summary>
        public static byte[] Serialize_Static(UserViewChangedEvent message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            writer.WriteBytes(127, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            if (message.Props == null)
            {
                // Props is validated when writing as well as when reading, so no buffer without
                // tag 1 is ever produced here.
                throw new ProtoMissingRequiredFieldException(typeof(UserViewChangedEvent), 1, "Props");
            }
            writer.WriteBytes(1, global::Brivabex.Protocol.Messages.UserViewProps_Serializer.Serialize_Static(message.Props));
            // A null ChannelUid writes nothing and is not assigned when the buffer is read back.
            if ((object)message.ChannelUid != null)
            {
                // The string is stored length-prefixed with a variant length under tag 4. Tags 2
                // and 3 are not used by this type.
                writer.WriteString(4, message.ChannelUid, ProtoFieldEncoding.LengthPrefixedWithVariant);
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((UserViewChangedEvent)message);
        }

        public byte[] Serialize(UserViewChangedEvent message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// A wrong runtime type throws InvalidCastException. A null argument reaches
        /// Serialize_Static and throws ArgumentNullException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((UserViewChangedEvent)message);
        }

        /// <summary>
        /// Tags may come in any order. A second tag 1 replaces Props, and tags not in the switch
        /// are ignored.
        /// </summary>
        public static void DeserializeFields_Static(UserViewChangedEvent message, ProtoReader reader)
        {
            var fRequired = false;
            foreach (var fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        var messageRef1 = fieldReader.ToBytesRef();
                        // The Props message is decoded from its own sub-range of the buffer by
                        // UserViewProps_Serializer.
                        message.Props = global::Brivabex.Protocol.Messages.UserViewProps_Serializer.Deserialize_Static(messageRef1.Buffer, messageRef1.Start, messageRef1.Length);
                        fRequired = true;
                        break;
                    case 4:
                        message.ChannelUid = fieldReader.ToString(ProtoFieldEncoding.LengthPrefixedWithVariant);
                        break;
                    case 127:
                        var messageRef127 = fieldReader.ToBytesRef();
                        // An empty base blob is skipped. Otherwise the base fields are read onto
                        // this same event.
                        if (messageRef127.Length > 0)
                        {
                            var whereReader127 = new ProtoReader(messageRef127.Buffer, messageRef127.Start, messageRef127.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, whereReader127);
                        }
                        break;
                }
            }
            // The check runs after the loop, so tag 1 may appear anywhere in the buffer.
            if (!fRequired)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserViewChangedEvent), 1, "Props");
            }
        }

        /// <summary>
        /// Validates the arguments, then fills a new event from a reader limited to the range.
        /// </summary>
        public static UserViewChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is reported as a missing Props, the same error the field check would
            // raise.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserViewChangedEvent), 1, "Props");
            }
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // The range must end at or before the buffer end. For example, start 0 and length
            // equal to buffer.Length is accepted.
            if (length < 0 || (start + length) > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            var message1 = new UserViewChangedEvent();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message1, reader);
            return message1;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public UserViewChangedEvent Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes a zero-length call and throws ProtoMissingRequiredFieldException
        /// for Props.
        /// </summary>
        public UserViewChangedEvent Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Same null handling as the typed overload, returning object.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }
    }
}
