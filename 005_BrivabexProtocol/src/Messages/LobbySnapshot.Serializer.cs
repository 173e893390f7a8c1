/*
 * Converts a LobbySnapshot to and from ProtoSharp's tagged format. Tag 127 carries an embedded
 * Snapshot encoding produced from the same message object. On the write side, that embedded block
 * is written first, then LobbyUid, the two required counters, and the repeated Applications and
 * Matches. On the read side, tag 127 is decoded back into the same message object. Applications
 * and Matches are collected into local lists and turned into arrays only after the required-field
 * checks pass. All other members delegate to the static methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class LobbySnapshot_Serializer : IProtoSerializer<LobbySnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Stateless shared instance. Every member forwards to static code, so one instance serves
        /// all callers.
        /// </summary>
        public static readonly LobbySnapshot_Serializer Instance = new LobbySnapshot_Serializer();

        public static readonly Guid MetaId_Static = new Guid("4e834d03-ebb7-3fae-8326-19f763a22777");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// MetaData and ReferenceMetaProviders both return null through IProtoMetaProvider.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        public static byte[] Serialize_Static(LobbySnapshot message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // The message is handed whole to Snapshot_Serializer, and its output is always written
            // as field 127, even when it is empty. It goes first, ahead of this type's own fields.
            writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Snapshot_Serializer.Serialize_Static(message));
            // LobbyUid is optional. Null writes no field 1.
            if (message.@LobbyUid != null)
            {
                writer.WriteBytes(1, Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.@LobbyUid));
            }
            // MaxApplicationId and MaxMatchId are written unconditionally, which matches their
            // being required on read.
            writer.WriteUInt64(2, message.@MaxApplicationId, ProtoFieldEncoding.Direct64);
            writer.WriteUInt64(3, message.@MaxMatchId, ProtoFieldEncoding.Direct64);
            // Each application becomes its own field 11 entry, and each match becomes a field 12
            // entry below. A null collection writes nothing, while a null element throws
            // ProtoNullValueException.
            if (message.@Applications != null)
            {
                foreach (LobbySnapshot.Application messageItem in message.@Applications)
                {
                    if (messageItem == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(11, LobbySnapshot_Application_Serializer.Serialize_Static(messageItem));
                }
            }
            if (message.@Matches != null)
            {
                foreach (LobbySnapshot.Match messageItem in message.@Matches)
                {
                    if (messageItem == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(12, LobbySnapshot_Match_Serializer.Serialize_Static(messageItem));
                }
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbySnapshot)message);
        }

        public byte[] Serialize(LobbySnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbySnapshot)message);
        }

        /// <summary>
        /// Reads every field in input order and ignores unknown tags. The required checks and the
        /// array assignments happen only after the loop.
        /// </summary>
        public static void DeserializeFields_Static(LobbySnapshot message, ProtoReader reader)
        {
            bool @match_hasMaxApplicationId = false;
            bool @match_hasMaxMatchId = false;
            // The repeated items go into local lists rather than onto the message. The message's
            // Applications and Matches are therefore set only on success, and always become
            // arrays, which are empty when no entries were read.
            ICollection<LobbySnapshot.Application> @item_Applications = new List<LobbySnapshot.Application>();
            ICollection<LobbySnapshot.Match> @item_Matches = new List<LobbySnapshot.Match>();
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            message.@LobbyUid = Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length);
                        } while (false);
                        break;
                    case 2:
                        // If tag 2 or 3 appears more than once, the last value wins. The flag only
                        // records that the field was seen at least once.
                        message.@MaxApplicationId = fieldReader.ToUInt64(ProtoFieldEncoding.Direct64);
                        @match_hasMaxApplicationId = true;
                        break;
                    case 3:
                        message.@MaxMatchId = fieldReader.ToUInt64(ProtoFieldEncoding.Direct64);
                        @match_hasMaxMatchId = true;
                        break;
                    case 11:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            @item_Applications.Add(LobbySnapshot_Application_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length));
                        } while (false);
                        break;
                    case 12:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            @item_Matches.Add(LobbySnapshot_Match_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length));
                        } while (false);
                        break;
                    // The embedded Snapshot fields are decoded into this same message object, not
                    // into a separate one. A zero-length block is skipped, so no reader is created
                    // for it.
                    case 127:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            if (reference.Length > 0)
                            {
                                ProtoReader embeddedReader = new ProtoReader(reference.Buffer, reference.Start, reference.Length);
                                Brivabex.Protocol.EventSourcing.Snapshot_Serializer.DeserializeFields_Static(message, embeddedReader);
                            }
                        } while (false);
                        break;
                }
            }
            // Both required counters are checked only after the whole input is read, so their
            // position in the stream does not matter.
            if (!@match_hasMaxApplicationId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot), 2, "MaxApplicationId");
            }
            if (!@match_hasMaxMatchId)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot), 3, "MaxMatchId");
            }
            // ToArray copies the collected items in the order they were read.
            message.@Applications = @item_Applications.ToArray();
            message.@Matches = @item_Matches.ToArray();
        }

        /// <summary>
        /// Validates the arguments and then decodes. With a 10-byte buffer, start 2 and length 8
        /// pass, while start 10 fails the start check because it is not below the buffer length.
        /// </summary>
        public static LobbySnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input has no field 2, so it is reported as a missing MaxApplicationId.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot), 2, "MaxApplicationId");
            }
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            LobbySnapshot message = new LobbySnapshot();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbySnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null is turned into (null, 0, 0), so it takes the missing-field path above.
        /// </summary>
        public LobbySnapshot Deserialize(byte[] buffer)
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
