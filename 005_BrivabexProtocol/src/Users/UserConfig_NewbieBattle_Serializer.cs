/*
 * Converts UserConfig.NewbieBattle messages to and from ProtoSharp byte buffers. The message holds
 * a required Count under tag 1, five repeated string lists under tags 2 to 6 (Mice, Cats,
 * MouseAIs, CatAIs and Scenes), and a required float ExpectWinRate under tag 7. Serialization
 * writes the fields in tag order and writes each list element as a separate field.
 * DeserializeFields_Static buffers each list until the buffer is exhausted, then validates Count,
 * assigns the arrays and validates ExpectWinRate, in that order. Deserialize_Static bounds-checks
 * the slice and fills a new message.
 */
#pragma warning disable 1591, 1573, 0612

namespace Brivabex.Protocol.Users
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ProtoSharp;
    using ProtoSharp.Inspection;

    public class UserConfig_NewbieBattle_Serializer : IProtoSerializer<global::Brivabex.Protocol.Users.UserConfig.NewbieBattle>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Fixed identifier returned by MetaId; no metadata bytes or referenced providers are
        /// supplied, so both of those properties return null.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("e3e3dabd-a2d0-3738-ba7c-76d49fa2762e");
        public System.Guid MetaId { get { return MetaId_Static; } }

        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static readonly UserConfig_NewbieBattle_Serializer Instance = new UserConfig_NewbieBattle_Serializer();

        public static byte[] Serialize_Static(global::Brivabex.Protocol.Users.UserConfig.NewbieBattle message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter _writer = new ProtoWriter();

            // Count is a value type and is always written, even when zero.
            _writer.@WriteUInt32(1, message.Count, (ProtoSharp.ProtoFieldEncoding)(1));
            // A null list writes nothing for its tag, and so does an empty one, so both read back
            // as an empty array.
            if (message.Mice != null)
            {
                foreach (string _item_Mice in message.Mice)
                {
                    _writer.@WriteString(2, _item_Mice, (ProtoSharp.ProtoFieldEncoding)(4));
                }
            }

            if (message.Cats != null)
            {
                foreach (string _item_Cats in message.Cats)
                {
                    _writer.@WriteString(3, _item_Cats, (ProtoSharp.ProtoFieldEncoding)(4));
                }
            }

            if (message.MouseAIs != null)
            {
                foreach (string _item_MouseAIs in message.MouseAIs)
                {
                    _writer.@WriteString(4, _item_MouseAIs, (ProtoSharp.ProtoFieldEncoding)(4));
                }
            }

            if (message.CatAIs != null)
            {
                foreach (string _item_CatAIs in message.CatAIs)
                {
                    _writer.@WriteString(5, _item_CatAIs, (ProtoSharp.ProtoFieldEncoding)(4));
                }
            }

            if (message.Scenes != null)
            {
                foreach (string _item_Scenes in message.Scenes)
                {
                    _writer.@WriteString(6, _item_Scenes, (ProtoSharp.ProtoFieldEncoding)(4));
                }
            }

            // ExpectWinRate is written through WriteFloat with no encoding argument, unlike the
            // integer and string fields, and it is read back with ToFloat.
            _writer.@WriteFloat(7, message.ExpectWinRate);
            return _writer.@ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Users.UserConfig.NewbieBattle)message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Users.UserConfig.NewbieBattle message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Users.UserConfig.NewbieBattle)message);
        }

        public static void DeserializeFields_Static(global::Brivabex.Protocol.Users.UserConfig.NewbieBattle message, ProtoReader reader)
        {
            bool _has_Count = false;
            // Each repeated tag gets its own buffer, so elements of different lists may be
            // interleaved on the wire without mixing.
            ICollection<System.String> _collection_Mice = new List<System.String>();
            ICollection<System.String> _collection_Cats = new List<System.String>();
            ICollection<System.String> _collection_MouseAIs = new List<System.String>();
            ICollection<System.String> _collection_CatAIs = new List<System.String>();
            ICollection<System.String> _collection_Scenes = new List<System.String>();
            bool _has_ExpectWinRate = false;
            foreach (ProtoFieldReader _fieldReader in reader)
            {
                switch (_fieldReader.@Tag)
                {
                    case 1:
                    {
                        // A repeated tag 1 overwrites the earlier value, so the last one wins;
                        // tags outside 1 to 7 are ignored.
                        message.@Count = _fieldReader.@ToUInt32((ProtoSharp.ProtoFieldEncoding)(1));
                        _has_Count = true;
                        break;
                    }
                    case 2:
                    {
                        _collection_Mice.Add(_fieldReader.@ToString((ProtoSharp.ProtoFieldEncoding)(4)));
                        break;
                    }
                    case 3:
                    {
                        _collection_Cats.Add(_fieldReader.@ToString((ProtoSharp.ProtoFieldEncoding)(4)));
                        break;
                    }
                    case 4:
                    {
                        _collection_MouseAIs.Add(_fieldReader.@ToString((ProtoSharp.ProtoFieldEncoding)(4)));
                        break;
                    }
                    case 5:
                    {
                        _collection_CatAIs.Add(_fieldReader.@ToString((ProtoSharp.ProtoFieldEncoding)(4)));
                        break;
                    }
                    case 6:
                    {
                        _collection_Scenes.Add(_fieldReader.@ToString((ProtoSharp.ProtoFieldEncoding)(4)));
                        break;
                    }
                    case 7:
                    {
                        message.@ExpectWinRate = _fieldReader.@ToFloat();
                        _has_ExpectWinRate = true;
                        break;
                    }
                }
            }

            // Count is checked before the arrays are assigned, so when it is missing the message's
            // list properties are left untouched. If instead only ExpectWinRate is missing, the
            // lists are already assigned when the exception is thrown.
            if (!_has_Count)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.UserConfig.NewbieBattle), 1, "Count");
            }
            // Each list becomes an array in the order its elements were read; a tag that never
            // appeared yields an empty array, not null.
            message.@Mice = _collection_Mice.ToArray();
            message.@Cats = _collection_Cats.ToArray();
            message.@MouseAIs = _collection_MouseAIs.ToArray();
            message.@CatAIs = _collection_CatAIs.ToArray();
            message.@Scenes = _collection_Scenes.ToArray();
            if (!_has_ExpectWinRate)
            {
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.UserConfig.NewbieBattle), 7, "ExpectWinRate");
            }
        }

        public static global::Brivabex.Protocol.Users.UserConfig.NewbieBattle Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                // Null, empty or zero-length input is reported as a missing Count field, tag 1,
                // rather than as an argument error.
                throw new ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Users.UserConfig.NewbieBattle), 1, "Count");
            }
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            // The slice must end within the buffer: on a 12-byte buffer, start 0 with length 12
            // passes, but start 1 with length 12 throws.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            Brivabex.Protocol.Users.UserConfig.NewbieBattle _message = new Brivabex.Protocol.Users.UserConfig.NewbieBattle();
            ProtoReader _reader = new ProtoReader(buffer, start, length);

            DeserializeFields_Static(_message, _reader);

            return _message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Users.UserConfig.NewbieBattle Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Users.UserConfig.NewbieBattle Deserialize(byte[] buffer)
        {
            // A null buffer is forwarded with length 0, so it raises the missing-field exception
            // instead of failing on buffer.Length.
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
