/*
 * Converts LoginUserAck messages to and from ProtoSharp's tagged binary form. Serialize_Static
 * writes tags 1 to 5 and passes the nested user snapshot to UserSnapshot_Serializer.
 * Deserialize_Static checks the buffer range and has DeserializeFields_Static fill a new message
 * from the tags. The instance and interface methods all forward to these static methods, so the
 * shared Instance holds no state, and reading fails unless tags 1 and 5 are both present.
 */
using System;
namespace Brivabex.Protocol.Messages
{
	public class LoginUserAck_Serializer : ProtoSharp.IProtoSerializer<Brivabex.Protocol.Messages.LoginUserAck>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		/// <summary>
		/// One shared instance, usable wherever an IProtoSerializer object is needed, since no
		/// method reads instance fields.
		/// </summary>
		public static readonly LoginUserAck_Serializer Instance = new LoginUserAck_Serializer();
		public static readonly System.Guid MetaId_Static = new System.Guid("c855a2df-4cfe-3104-b59e-9ddf2022a36e");
		public System.Guid MetaId
		{
			get
			{
				return Brivabex.Protocol.Messages.LoginUserAck_Serializer.MetaId_Static;
			}
		}
		/// <summary>
		/// MetaData and ReferenceMetaProviders both return null from static fields that are never
		/// assigned.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;
		public byte[] MetaData
		{
			get
			{
				return Brivabex.Protocol.Messages.LoginUserAck_Serializer.MetaData_Static;
			}
		}
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
		{
			get
			{
				return Brivabex.Protocol.Messages.LoginUserAck_Serializer.ReferenceMetaProviders_Static;
			}
		}
		/// <summary>
		/// Writes R and ServerTimestamp on every call and writes tags 2 to 4 only when they are
		/// non-null, so readers see a null for any skipped field.
		/// </summary>
		public static byte[] Serialize_Static(Brivabex.Protocol.Messages.LoginUserAck message)
		{
			if (message == null)
			{
				throw new System.ArgumentNullException("message");
			}
			ProtoSharp.ProtoWriter protoWriter = new ProtoSharp.ProtoWriter();
			// The enum is cast to int and written as a varint, and the reader casts it back
			// without range checks.
			protoWriter.WriteInt32(1, (int)message.R, ProtoSharp.ProtoFieldEncoding.VarInt);
			if (message.SessionToken != null)
			{
				protoWriter.WriteString(2, message.SessionToken, ProtoSharp.ProtoFieldEncoding.Length);
			}
			if (message.UserSnapshot != null)
			{
				// The snapshot is encoded to its own byte array first and then written as one
				// bytes field, and the reader decodes it through UserSnapshot_Serializer.
				protoWriter.WriteBytes(3, Brivabex.Protocol.Messages.UserSnapshot_Serializer.Serialize_Static(message.UserSnapshot));
			}
			if (message.DevCdnAddress != null)
			{
				protoWriter.WriteString(4, message.DevCdnAddress, ProtoSharp.ProtoFieldEncoding.Length);
			}
			// Fixed64 always takes eight bytes, whatever the timestamp's value.
			protoWriter.WriteInt64(5, message.ServerTimestamp, ProtoSharp.ProtoFieldEncoding.Fixed64);
			return protoWriter.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message)
		{
			return Brivabex.Protocol.Messages.LoginUserAck_Serializer.Serialize_Static((Brivabex.Protocol.Messages.LoginUserAck)message);
		}
		public byte[] Serialize(Brivabex.Protocol.Messages.LoginUserAck message)
		{
			return Brivabex.Protocol.Messages.LoginUserAck_Serializer.Serialize_Static(message);
		}
		byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
		{
			return Brivabex.Protocol.Messages.LoginUserAck_Serializer.Serialize_Static((Brivabex.Protocol.Messages.LoginUserAck)message);
		}
		/// <summary>
		/// Fills an existing message from the reader's fields. Unknown tags are skipped because the
		/// switch has no default, and a repeated tag overwrites the earlier value.
		/// </summary>
		public static void DeserializeFields_Static(Brivabex.Protocol.Messages.LoginUserAck message, ProtoSharp.ProtoReader reader)
		{
			// These flags record whether the two fields that the writer always emits were seen, so
			// that a message missing either is rejected once the loop ends.
			bool hasR = false;
			bool hasServerTimestamp = false;
			foreach (ProtoSharp.ProtoFieldReader protoFieldReader in reader)
			{
				switch (protoFieldReader.Tag)
				{
				case 1:
					message.R = (Brivabex.Protocol.Messages.LoginUserAck.Result)protoFieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.VarInt);
					hasR = true;
					break;
				case 2:
					message.SessionToken = protoFieldReader.ToString(ProtoSharp.ProtoFieldEncoding.Length);
					break;
				case 3:
				{
					ProtoSharp.ProtoBufferRef protoBufferRef = protoFieldReader.ToBytesRef();
					// The nested snapshot is decoded in place from the slice that the field reader
					// reports.
					message.UserSnapshot = Brivabex.Protocol.Messages.UserSnapshot_Serializer.Deserialize_Static(protoBufferRef.Buffer, protoBufferRef.Start, protoBufferRef.Length);
					break;
				}
				case 4:
					message.DevCdnAddress = protoFieldReader.ToString(ProtoSharp.ProtoFieldEncoding.Length);
					break;
				case 5:
					message.ServerTimestamp = protoFieldReader.ToInt64(ProtoSharp.ProtoFieldEncoding.Fixed64);
					hasServerTimestamp = true;
					break;
				}
			}
			// The checks run only after every field is read, so the order of tags on the wire does
			// not matter.
			if (!hasR)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Messages.LoginUserAck), 1, "R");
			}
			if (!hasServerTimestamp)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Messages.LoginUserAck), 5, "ServerTimestamp");
			}
		}
		public static Brivabex.Protocol.Messages.LoginUserAck Deserialize_Static(byte[] buffer, int start, int length)
		{
			// A null or empty buffer, or a zero length, is reported as a missing R field rather
			// than as an argument error.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(Brivabex.Protocol.Messages.LoginUserAck), 1, "R");
			}
			// start must index into the buffer: for a 10-byte buffer, start 10 throws.
			if (start < 0 || start >= buffer.Length)
			{
				throw new System.ArgumentOutOfRangeException("start");
			}
			// The slice must fit: for a 10-byte buffer, start 4 with length 6 passes, and length 7
			// reaches 11 and throws.
			if (length < 0 || start + length > buffer.Length)
			{
				throw new System.ArgumentOutOfRangeException("length");
			}
			Brivabex.Protocol.Messages.LoginUserAck loginUserAck = new Brivabex.Protocol.Messages.LoginUserAck();
			ProtoSharp.ProtoReader reader = new ProtoSharp.ProtoReader(buffer, start, length);
			Brivabex.Protocol.Messages.LoginUserAck_Serializer.DeserializeFields_Static(loginUserAck, reader);
			return loginUserAck;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Messages.LoginUserAck_Serializer.Deserialize_Static(buffer, start, length);
		}
		public Brivabex.Protocol.Messages.LoginUserAck Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Messages.LoginUserAck_Serializer.Deserialize_Static(buffer, start, length);
		}
		/// <summary>
		/// A null buffer is passed as (null, 0, 0), so it ends in the same missing-field exception
		/// as an empty one.
		/// </summary>
		public Brivabex.Protocol.Messages.LoginUserAck Deserialize(byte[] buffer)
		{
			if (buffer == null)
			{
				return Brivabex.Protocol.Messages.LoginUserAck_Serializer.Deserialize_Static(null, 0, 0);
			}
			return Brivabex.Protocol.Messages.LoginUserAck_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}
		object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Brivabex.Protocol.Messages.LoginUserAck_Serializer.Deserialize_Static(buffer, start, length);
		}
		object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null)
			{
				return Brivabex.Protocol.Messages.LoginUserAck_Serializer.Deserialize_Static(null, 0, 0);
			}
			return Brivabex.Protocol.Messages.LoginUserAck_Serializer.Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
