/*
 * Converts a BattleSnapshot.Battle to its tagged wire form and back. Serialize_Static writes the
 * three required fields LobbyUid, ApplicationId and Status. It then writes each nullable field
 * only when it has a value, and writes HasLiked every time. The nested LobbyUid and GameResult
 * values are encoded by their own serializers and embedded as byte fields. Deserialize_Static
 * checks the requested slice, creates an empty message and passes it to DeserializeFields_Static,
 * which fills it tag by tag and then requires that tags 1 to 3 appeared. The instance and
 * interface members keep no state and forward to these static methods.
 */
using ProtoSharp;
using System;
namespace Brivabex.Protocol.Messages
{
    public class BattleSnapshot_Battle_Serializer : IProtoSerializer<BattleSnapshot.Battle>
    {
        /// <summary>
        /// One shared instance. The class has no instance fields, so calling through it behaves
        /// exactly like calling the static methods.
        /// </summary>
        public static readonly BattleSnapshot_Battle_Serializer Instance = new BattleSnapshot_Battle_Serializer();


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
        /// Fixed identifier for this message type, returned unchanged by MetaId.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("c6c188ae-4986-3535-a153-4ddd0eafd347");

        /// <summary>
        /// Both metadata fields are null, so MetaData and ReferenceMetaProviders report null rather
        /// than an empty array.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;




        // BattleSnapshot.Battle



        public static byte[] Serialize_Static(BattleSnapshot.Battle message)
        {
            // A null message is rejected before a writer is created, so no partial output is
            // produced.
            if (message == null) throw new ArgumentNullException("message");
            var writer = new ProtoWriter();
            // LobbyUid is required. A null value throws with tag 1 instead of being left out,
            // which mirrors the check DeserializeFields_Static makes on read.
            if (message.LobbyUid == null) { throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.Battle), 1, "LobbyUid"); }
            // The nested LobbyUid is first encoded to a standalone byte array by its own
            // serializer, then written as a bytes field under tag 1.
            writer.WriteBytes(1, Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));
            // ApplicationId and Status are value types, so both are written even when zero, and
            // Status goes out as its int value. The encoding named on each write must match the
            // one passed to the reader for the same tag, or the value decodes differently.
            writer.WriteUInt64(2, message.ApplicationId, ProtoFieldEncoding.ZigZag64);
            writer.WriteInt32(3, (int)message.Status, ProtoFieldEncoding.Variant);
            // From here on the fields are nullable. A null value skips its tag entirely, so after
            // a round trip the property comes back null.
            if (message.CatLackCount != null)
            {
                writer.WriteUInt32(11, message.CatLackCount.Value, ProtoFieldEncoding.Variant);
            }
            if (message.MouseLackCount != null)
            {
                writer.WriteUInt32(12, message.MouseLackCount.Value, ProtoFieldEncoding.Variant);
            }
            if (message.BattleRoomId != null)
            {
                writer.WriteUInt64(13, message.BattleRoomId.Value, ProtoFieldEncoding.ZigZag64);
            }
            if (message.ServerAddress != null)
            {
                writer.WriteString(21, message.ServerAddress, ProtoFieldEncoding.Bits32);
            }
            // ServerPort is written as an Int32 varint and read back with a cast to UInt16.
            if (message.ServerPort != null)
            {
                writer.WriteInt32(22, message.ServerPort.Value, ProtoFieldEncoding.Variant);
            }
            if (message.LoginToken != null)
            {
                writer.WriteString(23, message.LoginToken, ProtoFieldEncoding.Bits32);
            }
            if (message.SceneName != null)
            {
                writer.WriteString(24, message.SceneName, ProtoFieldEncoding.Bits32);
            }
            if (message.ChatRoomId != null)
            {
                writer.WriteUInt64(25, message.ChatRoomId.Value, ProtoFieldEncoding.ZigZag64);
            }
            // GameResult is nested the same way as LobbyUid, but it is optional.
            if (message.GameResult != null)
            {
                writer.WriteBytes(31, Brivabex.Protocol.Battle.GameResult_Serializer.Serialize_Static(message.GameResult));
            }
            // HasLiked is a plain bool and is written on every call, false included.
            writer.WriteBool(32, message.HasLiked);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BattleSnapshot.Battle)message);
        }

        public byte[] Serialize(BattleSnapshot.Battle message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BattleSnapshot.Battle)message);
        }

        /// <summary>
        /// Reads fields in whatever order the stream holds them. A scalar tag that appears twice
        /// keeps its last value, and unknown tags fall to the default case and are skipped. The
        /// three flags record whether each required tag was seen. They are checked only after the
        /// loop, so the message is already partly filled when the exception is thrown.
        /// </summary>
        public static void DeserializeFields_Static(BattleSnapshot.Battle message, ProtoReader reader)
        {
            var checkLobbyUid = false;
            var checkApplicationId = false;
            var checkStatus = false;
            foreach (var f in reader)
            {
                switch (f.Tag)
                {
                    case 1:
                        {
                            // ToBytesRef yields the buffer, start and length of the embedded
                            // bytes, and the nested serializer parses that slice in place.
                            var local_ref = f.ToBytesRef();
                            message.LobbyUid = Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length); checkLobbyUid = true;
                        }
                        break;
                    case 2:
                        {
                            message.ApplicationId = f.ToUInt64(ProtoFieldEncoding.ZigZag64); checkApplicationId = true;
                        }
                        break;
                    case 3:
                        {
                            // Any int is accepted and cast; a number with no named BattleStatus
                            // member still becomes that enum value.
                            message.Status = (BattleSnapshot.BattleStatus)f.ToInt32(ProtoFieldEncoding.Variant); checkStatus = true;
                        }
                        break;
                    case 11:
                        {
                            message.CatLackCount = f.ToUInt32(ProtoFieldEncoding.Variant);
                        }
                        break;
                    case 12:
                        {
                            message.MouseLackCount = f.ToUInt32(ProtoFieldEncoding.Variant);
                        }
                        break;
                    case 13:
                        {
                            message.BattleRoomId = f.ToUInt64(ProtoFieldEncoding.ZigZag64);
                        }
                        break;
                    case 21:
                        {
                            message.ServerAddress = f.ToString(ProtoFieldEncoding.Bits32);
                        }
                        break;
                    case 22:
                        {
                            // The UInt16 cast keeps only the low 16 bits, so a stored 70000 reads
                            // back as 4464.
                            message.ServerPort = (UInt16)f.ToInt32(ProtoFieldEncoding.Variant);
                        }
                        break;
                    case 23:
                        {
                            message.LoginToken = f.ToString(ProtoFieldEncoding.Bits32);
                        }
                        break;
                    case 24:
                        {
                            message.SceneName = f.ToString(ProtoFieldEncoding.Bits32);
                        }
                        break;
                    case 25:
                        {
                            message.ChatRoomId = f.ToUInt64(ProtoFieldEncoding.ZigZag64);
                        }
                        break;
                    case 31:
                        {
                            var local_ref = f.ToBytesRef();
                            message.GameResult = Brivabex.Protocol.Battle.GameResult_Serializer.Deserialize_Static(local_ref.Buffer, local_ref.Start, local_ref.Length);
                        }
                        break;
                    case 32:
                        {
                            message.HasLiked = f.ToBool();
                        }
                        break;
                    default:
                        break;
                }
            }
            // Required tags are checked in tag order, so the exception names the lowest missing
            // one. For example, a stream holding only tag 3 reports tag 1, LobbyUid.
            if (!checkLobbyUid) { throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.Battle), 1, "LobbyUid"); }
            if (!checkApplicationId) { throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.Battle), 2, "ApplicationId"); }
            if (!checkStatus) { throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.Battle), 3, "Status"); }
        }

        /// <summary>
        /// Checks the slice before any parsing starts, then builds a fresh message and fills it.
        /// </summary>
        public static BattleSnapshot.Battle Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null buffer, an empty buffer or a zero length is treated as a message with no
            // fields, and is reported as a missing LobbyUid, the first required field.
            if (buffer == null || buffer.Length == 0 || length == 0) { throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.Battle), 1, "LobbyUid"); }
            // start must index inside the buffer, so a start equal to buffer.Length throws even
            // though the buffer is not empty.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // The slice must end within the buffer. With a 10-byte buffer, start 4 and length 7
            // give 11 > 10, so this throws for "length".
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            var message = new BattleSnapshot.Battle();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleSnapshot.Battle Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is forwarded as (null, 0, 0), so it ends in the missing-LobbyUid exception
        /// rather than failing on buffer.Length.
        /// </summary>
        public BattleSnapshot.Battle Deserialize(byte[] buffer)
        {
            if (buffer == null)
                return Deserialize_Static(null, 0, 0);
            else
                return Deserialize_Static(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// The explicit interface forms parse in the same way but return the message as object.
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
