/*
 * Converts a LobbySnapshot.Match to its tagged wire form and back. Id, CreateTime and CompleteTime
 * are required and written every time. BattleRoomId is written only when set. Applications is a
 * repeated field whose items are each encoded by LobbySnapshot_Application_Serializer.
 * Deserialize_Static checks the slice and passes a new message to DeserializeFields_Static. That
 * method collects the applications into a list that becomes an array, and rejects the result if a
 * required tag was missing.
 */
using ProtoSharp;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Brivabex.Protocol.Messages
{
    public class LobbySnapshot_Match_Serializer : IProtoSerializer<LobbySnapshot.Match>
    {
        /// <summary>
        /// Shared instance with no state of its own; every member forwards to the static methods.
        /// </summary>
        public static readonly LobbySnapshot_Match_Serializer Instance = new LobbySnapshot_Match_Serializer();


        #region IProtoSerializer implementation

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Fixed identifier returned by MetaId. The two metadata fields below are null, so their
        /// properties report null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("36d63779-c98b-30cd-aa12-b9f70ac044cd");

        public static readonly byte[] MetaData_Static = null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;




        // LobbySnapshot.Match



        public static byte[] Serialize_Static(LobbySnapshot.Match message)
        {
            if (message == null) throw new ArgumentNullException("message");
            var writer = new ProtoWriter();
            // Id and both times are value types, so they are written even when zero. The times are
            // signed and use ZigZag, which maps -1 to 1 and 1 to 2, so small negative values stay
            // short.
            writer.WriteUInt64(1, message.Id, ProtoFieldEncoding.ZigZag64);
            // Each application becomes its own tag-2 entry in enumeration order. A null collection
            // writes nothing, while a null item throws ProtoNullValueException.
            if (message.Applications != null)
            foreach (var item in message.Applications)
            {
                if (item == null) throw new ProtoNullValueException();
                writer.WriteBytes(2, LobbySnapshot_Application_Serializer.Serialize_Static(item));
            }
            writer.WriteInt64(3, message.CreateTime, ProtoFieldEncoding.ZigZag64);
            writer.WriteInt64(4, message.CompleteTime, ProtoFieldEncoding.ZigZag64);
            // BattleRoomId is nullable and is left out entirely when null.
            if (message.BattleRoomId != null)
            {
                writer.WriteUInt64(5, message.BattleRoomId.Value, ProtoFieldEncoding.ZigZag64);
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbySnapshot.Match)message);
        }

        public byte[] Serialize(LobbySnapshot.Match message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbySnapshot.Match)message);
        }

        /// <summary>
        /// Reads tags in any order. Unknown tags are skipped, and a repeated scalar tag keeps its
        /// last value. The three flags record which required tags were seen.
        /// </summary>
        public static void DeserializeFields_Static(LobbySnapshot.Match message, ProtoReader reader)
        {
            var checkId = false;
            ICollection<LobbySnapshot.Application> local_Applications = new List<LobbySnapshot.Application>();
            var checkCreateTime = false;
            var checkCompleteTime = false;
            foreach (var f in reader)
            {
                switch (f.Tag)
                {
                    case 1:
                        {
                            message.Id = f.ToUInt64(ProtoFieldEncoding.ZigZag64); checkId = true;
                        }
                        break;
                    case 2:
                        {
                            var local_ref = f.ToBytesRef();
                            // Applications append in stream order, and each entry is parsed in
                            // place from its slice by the nested serializer.
                            local_Applications.Add(LobbySnapshot_Application_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length));
                        }
                        break;
                    case 3:
                        {
                            message.CreateTime = f.ToInt64(ProtoFieldEncoding.ZigZag64); checkCreateTime = true;
                        }
                        break;
                    case 4:
                        {
                            message.CompleteTime = f.ToInt64(ProtoFieldEncoding.ZigZag64); checkCompleteTime = true;
                        }
                        break;
                    case 5:
                        {
                            message.BattleRoomId = f.ToUInt64(ProtoFieldEncoding.ZigZag64);
                        }
                        break;
                    default:
                        break;
                }
            }
            // The checks are interleaved with the assignment. A missing Id throws before
            // Applications is set, while a missing time throws after it. With several missing, the
            // lowest tag is named: a stream holding only tag 5 reports tag 1, Id.
            if (!checkId) { throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.Match), 1, "Id"); }
            // With no tag-2 entries, this yields an empty array, not null.
            message.Applications = local_Applications.ToArray();
            if (!checkCreateTime) { throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.Match), 3, "CreateTime"); }
            if (!checkCompleteTime) { throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.Match), 4, "CompleteTime"); }
        }

        /// <summary>
        /// Checks the slice first. A null buffer, an empty buffer or a zero length is reported as a
        /// missing Id. start must lie inside the buffer, and start + length must not exceed its
        /// size: a 10-byte buffer with start 4 and length 7 throws for "length".
        /// </summary>
        public static LobbySnapshot.Match Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.Match), 1, "Id"); }
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            var message = new LobbySnapshot.Match();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbySnapshot.Match Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is forwarded as (null, 0, 0), which leads to the missing-Id exception.
        /// </summary>
        public LobbySnapshot.Match Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// The explicit interface forms parse in the same way and return the message as object.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }


        #endregion


    } // class
} // namespace
