/*
 * Converts QueryUserSnapshotAck messages to and from ProtoSharp's tagged binary form: a result
 * code under tag 1 and an optional nested user snapshot under tag 2. Serialize_Static builds the
 * bytes, and Deserialize_Static checks the range before DeserializeFields_Static fills a new
 * message. The other methods forward to these static ones, so the shared Instance holds no state,
 * and reading fails when tag 1 is absent.
 */
using System;
namespace Brivabex.Protocol.Messages
{
	public class QueryUserSnapshotAck_Serializer : ProtoSharp.IProtoSerializer<Brivabex.Protocol.Messages.QueryUserSnapshotAck>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		/// <summary>
		/// Single shared instance, since no method reads instance state.
		/// </summary>
		public static readonly QueryUserSnapshotAck_Serializer Instance = new QueryUserSnapshotAck_Serializer();
		public static readonly System.Guid MetaId_Static = new System.Guid("9b623172-a2a8-3226-83bc-8adb26399715");
		public System.Guid MetaId
		{
			get
			{
				return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.MetaId_Static;
			}
		}
		/// <summary>
		/// Both metadata properties return null, as these static fields are never assigned.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData
		{
			get
			{
				return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.MetaData_Static;
			}
		}
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
		{
			get
			{
				return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.ReferenceMetaProviders_Static;
			}
		}
		/// <summary>
		/// Throws on a null message, always writes R, and writes the snapshot only when it is
		/// non-null.
		/// </summary>
		public static byte[] Serialize_Static(Brivabex.Protocol.Messages.QueryUserSnapshotAck message)
		{
			if (message == null)
			{
				throw new System.ArgumentNullException("message");
			}
			ProtoSharp.ProtoWriter protoWriter = new ProtoSharp.ProtoWriter();
			protoWriter.WriteInt32(1, (int)message.R, ProtoSharp.ProtoFieldEncoding.VarInt);
			if (message.UserSnapshot != null)
			{
				// The snapshot is encoded into its own byte array and stored as one bytes field,
				// and reading decodes that field through UserSnapshot_Serializer.
				protoWriter.WriteBytes(2, Brivabex.Protocol.Messages.UserSnapshot_Serializer.Serialize_Static(message.UserSnapshot));
			}
			return protoWriter.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message)
		{
			return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.Serialize_Static((Brivabex.Protocol.Messages.QueryUserSnapshotAck)message);
		}
		public byte[] Serialize(Brivabex.Protocol.Messages.QueryUserSnapshotAck message)
		{
			return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.Serialize_Static(message);
		}
		byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
		{
			return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.Serialize_Static((Brivabex.Protocol.Messages.QueryUserSnapshotAck)message);
		}
		/// <summary>
		/// Reads tags in any order. Unknown tags are skipped, and a repeated tag keeps its last
		/// value.
		/// </summary>
		public static void DeserializeFields_Static(Brivabex.Protocol.Messages.QueryUserSnapshotAck message, ProtoSharp.ProtoReader reader)
		{
			// Only R is required, so a message without a snapshot decodes with UserSnapshot left
			// as the new instance leaves it.
			bool hasR = false;
			foreach (ProtoSharp.ProtoFieldReader protoFieldReader in reader)
			{
				switch (protoFieldReader.Tag)
				{
				case 1:
					message.R = (Brivabex.Protocol.Messages.QueryUserSnapshotAck.Result)protoFieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
					hasR = true;
					break;
				case 2:
				{
					ProtoSharp.ProtoBufferRef protoBufferRef = protoFieldReader.ToBytesRef();
					// Decodes the nested snapshot from the slice that the field reader reports.
					message.UserSnapshot = Brivabex.Protocol.Messages.UserSnapshot_Serializer.Deserialize_Static(protoBufferRef.Buffer, protoBufferRef.Start, protoBufferRef.Length);
					break;
				}
				}
			}
			// The check runs after the loop, so it sees R whichever position its tag had.
			if (!hasR)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Messages.QueryUserSnapshotAck), 1, "R");
			}
		}
		public static Brivabex.Protocol.Messages.QueryUserSnapshotAck Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null, empty or zero-length input is reported as a missing R, before start and length
			// are checked.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Messages.QueryUserSnapshotAck), 1, "R");
			}
			// For a 5-byte buffer, start must be 0 to 4.
			if (start < 0 || start >= buffer.Length)
			{
				throw new System.ArgumentOutOfRangeException("start");
			}
			// The slice must end within the buffer: for a 5-byte buffer, start 2 with length 3
			// passes and length 4 throws.
			if (length < 0 || start + length > buffer.Length)
			{
				throw new System.ArgumentOutOfRangeException("length");
			}
			Brivabex.Protocol.Messages.QueryUserSnapshotAck queryUserSnapshotAck = new Brivabex.Protocol.Messages.QueryUserSnapshotAck();
			ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
			Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.DeserializeFields_Static(queryUserSnapshotAck, reader);
			return queryUserSnapshotAck;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.Deserialize_Static(buffer, start, length);
		}
		public Brivabex.Protocol.Messages.QueryUserSnapshotAck Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// Turns null into (null, 0, 0), which ends in the missing-field exception above.
		/// </summary>
		public Brivabex.Protocol.Messages.QueryUserSnapshotAck Deserialize(byte[] buffer)
		{
			if (buffer == null)
			{
				return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.Deserialize_Static(null, 0, 0);
			}
			return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}
		object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// Same null handling as the typed Deserialize overload.
		/// </summary>
		object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null)
			{
				return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.Deserialize_Static(null, 0, 0);
			}
			return Brivabex.Protocol.Messages.QueryUserSnapshotAck_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
