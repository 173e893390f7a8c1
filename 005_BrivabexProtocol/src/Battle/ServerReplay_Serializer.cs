/*
 * Converts ServerReplay messages to and from the ProtoSharp wire format. Serialization writes
 * FileName as tag 1, the nested scene settings as tag 2, each frame as its own tag 3 entry and
 * RandomSeed as tag 4. The nested messages are handed to their own serializers and their bytes are
 * embedded. Deserialization first checks the buffer range, then walks the fields, rebuilds the
 * frame list and records which required fields appeared. The instance members and the explicit
 * interface methods all forward to the static methods, so the shared Instance holds no per-call
 * state.
 */
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle
{
    public class ServerReplay_Serializer : IProtoSerializer<ServerReplay>, ProtoSharp.IProtoSerializer, IProtoMetaProvider
    {
    	/// <summary>
    	/// Single shared instance; the class has no instance fields, so every call through it
    	/// behaves exactly like the static methods.
    	/// </summary>
    	public static readonly ServerReplay_Serializer Instance = new ServerReplay_Serializer();
        
		public Guid MetaId { get { return MetaId_Static; } }
		
		public static readonly Guid MetaId_Static = new Guid("81ca8956-fb33-30d3-9e41-c9c5ae818441");
        
		public byte[] MetaData { get { return MetaData_Static; } }
		
		/// <summary>
		/// Left null, so MetaData reports no metadata, and ReferenceMetaProviders likewise reports
		/// no referenced providers.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;
        
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
		
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public static byte[] Serialize_Static(ServerReplay message)
        {
            if (message == null)
            {
                throw new System.ArgumentNullException("message");
            }
            var writer = new ProtoWriter();
            // FileName and SceneSettings are required: a null value throws before any bytes are
            // returned, and the exception reports the tag number and the field name.
            if (message.FileName == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ServerReplay), 1, "FileName");
            }
            writer.WriteString(1, message.FileName, ProtoFieldEncoding.Chars);
            if (message.SceneSettings == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ServerReplay), 2, "SceneSettings");
            }
            // The nested settings are serialized on their own and written as a length-delimited
            // bytes field, so the reader must pass that slice back to
            // BattleSceneSettings_Serializer.
            writer.WriteBytes(2, BattleSceneSettings_Serializer.Serialize_Static(message.SceneSettings));
            // A null Frames list writes no tag 3 entries at all, which reads back as an empty
            // list; a null element inside the list throws instead of being skipped.
            var frames = message.Frames;
            if (frames != null)
            {
                foreach (var frames_item in frames)
                {
                    if (frames_item == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    // Each frame becomes a separate tag 3 field in list order; for example, three
                    // frames produce three tag 3 entries.
                    writer.WriteBytes(3, ServerReplay_Frame_Serializer.Serialize_Static(frames_item));
                }
            }
            // RandomSeed is a value type and is always written, even when it is 0, which satisfies
            // the required-field check on reading.
            writer.WriteInt32(4, message.RandomSeed, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // A null argument casts to null and reaches the ArgumentNullException in
            // Serialize_Static; an object of another type throws InvalidCastException.
            return Serialize_Static((ServerReplay) message);
        }

        public byte[] Serialize(ServerReplay message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((ServerReplay) message);
        }

        public static void DeserializeFields_Static(ServerReplay message, ProtoReader reader)
        {
            bool foundField_FileName = false;
            bool foundField_SceneSettings = false;
            // Frames is replaced with a fresh list before reading, so any previous contents are
            // discarded and a message with no tag 3 fields ends with an empty, non-null list.
            message.Frames = new List<ServerReplay.Frame>();
            var ref_Frames = message.Frames;
            bool foundField_RandomSeed = false;
            foreach (var field in reader)
            {
                // Tags other than 1 to 4 fall through the switch and are ignored; if tag 1, 2 or 4
                // repeats, the last value read wins.
                switch (field.Tag)
                {
                    case 1:
                    {
                        message.FileName = field.ToString(ProtoFieldEncoding.Chars);
                        foundField_FileName = true;
                        break;
                    }
                    case 2:
                    {
                        ProtoBufferRef bufferRef = field.ToBytesRef();
                        message.SceneSettings = BattleSceneSettings_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length);
                        foundField_SceneSettings = true;
                        break;
                    }
                    case 3:
                    {
                        ProtoBufferRef bufferRef = field.ToBytesRef();
                        ref_Frames.Add(ServerReplay_Frame_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }
                    case 4:
                    {
                        message.RandomSeed = field.ToInt32(ProtoFieldEncoding.Varint);
                        foundField_RandomSeed = true;
                        break;
                    }
                }
            }
            // Required fields are checked only after the whole buffer is read, in tag order, so
            // the exception names the first one that is missing.
            if (!foundField_FileName)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ServerReplay), 1, "FileName");
            }
            if (!foundField_SceneSettings)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ServerReplay), 2, "SceneSettings");
            }
            if (!foundField_RandomSeed)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ServerReplay), 4, "RandomSeed");
            }
        }

        public static ServerReplay Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null, empty or zero-length input can hold no fields, so it is reported as a
            // missing FileName, the first required field, rather than as an argument error.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(ServerReplay), 1, "FileName");
            }
            // The slice must lie inside buffer: for a 10-byte buffer, start 4 with length 6 is
            // accepted, while length 7 or start 10 throws.
            if (start < 0 || start >= buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            var message = new ServerReplay();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ServerReplay Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public ServerReplay Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                // A null buffer goes through the zero-length path, so it raises the missing
                // FileName exception instead of ArgumentNullException.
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
