/*
 * Converts UserConfig.SceneUnlockConfig messages to and from ProtoSharp byte buffers. The message
 * holds two required fields: Name as a string under tag 1 and UnlockLevel as an unsigned integer
 * under tag 2. Serialize_Static rejects a null Name before writing any field.
 * DeserializeFields_Static records which tags it saw and throws for the first missing one, in tag
 * order. Deserialize_Static validates the slice bounds and creates the message it fills. The
 * instance members hold no state and forward to the static ones.
 */
#pragma warning disable 1591, 1573, 0612

namespace Brivabex.Protocol.Users
{
    using System;
    using ProtoSharp;
    using ProtoSharp.Inspection;

    public class UserConfig_SceneUnlockConfig_Serializer : IProtoSerializer<global::Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Fixed identifier returned by MetaId; no metadata bytes or referenced providers are
        /// supplied, so both of those properties return null.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("c86fc084-2b30-3aca-8b55-801da303e33d");
        public System.Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static readonly UserConfig_SceneUnlockConfig_Serializer Instance = new UserConfig_SceneUnlockConfig_Serializer();

        public static byte[] Serialize_Static(global::Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter _writer = new ProtoWriter();

            // Name is the only reference-type field and is required, so a null Name fails here
            // with the same missing-field exception the reader would raise; no bytes are produced.
            if (message.Name == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig), 1, "Name");
            }
            _writer.@WriteString(1, message.Name, (ProtoSharp.ProtoFieldEncoding)(4));
            // UnlockLevel is a value type and is always written, even when it is zero.
            _writer.@WriteUInt32(2, message.UnlockLevel, (ProtoSharp.ProtoFieldEncoding)(1));
            return _writer.@ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig)message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig)message);
        }

        public static void DeserializeFields_Static(global::Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig message, ProtoReader reader)
        {
            bool _has_Name = false;
            bool _has_UnlockLevel = false;
            // Fields are matched by tag, not position; a repeated tag overwrites the earlier
            // value, and unknown tags are ignored.
            foreach (ProtoFieldReader _fieldReader in reader)
            {
                switch (_fieldReader.@Tag)
                {
                    case 1:
                    {
                        // Seeing tag 1 counts as present even when it carries a zero-length
                        // string, so an empty Name passes the required check.
                        message.@Name = _fieldReader.@ToString((ProtoSharp.ProtoFieldEncoding)(4));
                        _has_Name = true;
                        break;
                    }
                    case 2:
                    {
                        message.@UnlockLevel = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_UnlockLevel = true;
                        break;
                    }
                }
            }

            // Both fields are checked only after the whole buffer is read. Name is checked first,
            // so when both fields are absent, tag 1 is the one reported.
            if (!_has_Name)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig), 1, "Name");
            }

            if (!_has_UnlockLevel)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig), 2, "UnlockLevel");
            }
        }

        public static global::Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                // Null, empty or zero-length input is reported as a missing Name field rather than
                // as an argument error.
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig), 1, "Name");
            }
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // The slice must end within the buffer: on a 6-byte buffer, start 3 with length 3
            // passes, but length 4 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig _message = new Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig();
            ProtoReader _reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(_message, _reader);

            return _message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Users.UserConfig.SceneUnlockConfig Deserialize(byte[] buffer)
        {
            // A null buffer is forwarded with length 0, so it hits the missing-Name exception
            // rather than failing on buffer.Length.
            if (buffer == null)
            {
                return Deserialize_Static(buffer, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(buffer, 0, 0);
            }

            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
