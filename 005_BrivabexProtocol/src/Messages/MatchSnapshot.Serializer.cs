/*
 * Converts a MatchSnapshot, whose only field is a repeated list of LobbyGameResult items under tag
 * 1, to and from ProtoSharp's tagged format. Each item is encoded by
 * MatchSnapshot_LobbyGameResult_Serializer and written as its own field entry. Because nothing
 * here is required, empty or null input decodes to a new MatchSnapshot instead of throwing. All
 * instance and interface members forward to the static methods.
 */
using System;
using System.Collections.Generic;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Lobbies;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class MatchSnapshot_Serializer : IProtoSerializer<MatchSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Stateless shared instance used wherever an IProtoSerializer object is needed.
        /// </summary>
        public static readonly MatchSnapshot_Serializer Instance = new MatchSnapshot_Serializer();

        public static readonly Guid MetaId_Static = new Guid("372ffb2d-1807-32a2-aa67-cebb44517f77");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// MetaData and ReferenceMetaProviders both return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(MatchSnapshot message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // A null list writes no fields and produces whatever an empty writer returns. A null
            // item throws ProtoNullValueException, and the partly built writer is discarded.
            if (message.@LobbyGameResults != null)
            {
                foreach (MatchSnapshot.LobbyGameResult messageItem in message.@LobbyGameResults)
                {
                    if (messageItem == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(1, MatchSnapshot_LobbyGameResult_Serializer.Serialize_Static(messageItem));
                }
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((MatchSnapshot)message);
        }

        public byte[] Serialize(MatchSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((MatchSnapshot)message);
        }

        /// <summary>
        /// Reads every tag-1 entry in order and ignores all other tags.
        /// </summary>
        public static void DeserializeFields_Static(MatchSnapshot message, ProtoReader reader)
        {
            // The property is replaced with a new list before reading, so an input with no tag-1
            // entries leaves an empty list.
            message.@LobbyGameResults = new List<MatchSnapshot.LobbyGameResult>();
            ICollection<MatchSnapshot.LobbyGameResult> @item_LobbyGameResults = message.@LobbyGameResults;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            @item_LobbyGameResults.Add(MatchSnapshot_LobbyGameResult_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length));
                        } while (false);
                        break;
                }
            }
        }

        /// <summary>
        /// This is the only serializer here that accepts empty input without an exception.
        /// </summary>
        public static MatchSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                // This early return skips DeserializeFields_Static, so the list assignment there
                // does not run. LobbyGameResults keeps whatever the MatchSnapshot constructor
                // sets.
                return new MatchSnapshot();
            }
            // Range errors are still reported for non-empty input. For example, a 5-byte buffer
            // with start 5 and length 1 fails here.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            MatchSnapshot message = new MatchSnapshot();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public MatchSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null becomes (null, 0, 0) and so yields the empty MatchSnapshot above.
        /// </summary>
        public MatchSnapshot Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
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
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
