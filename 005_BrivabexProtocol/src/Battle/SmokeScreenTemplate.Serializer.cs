/*
 * Converts SmokeScreenTemplate objects to and from ProtoSharp byte buffers. The shared item fields
 * travel as a nested byte field at tag 127 through ItemTemplate_Serializer. ExistenceDuration is
 * written at tag 1 and SmokeBuffTemplateId at tag 2, and both are required when reading. Every
 * serialize and deserialize overload funnels into Serialize_Static or Deserialize_Static, and the
 * shared Instance holds no state.
 */
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	public class SmokeScreenTemplate_Serializer : IProtoSerializer<SmokeScreenTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly SmokeScreenTemplate_Serializer Instance = new SmokeScreenTemplate_Serializer();

		public readonly static Guid MetaId_Static = new Guid("03b98c9d-5125-3ae3-aa8f-4537056e12ee");
		public readonly static byte[] MetaData_Static = null;
		public readonly static ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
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

		public static byte[] Serialize_Static(SmokeScreenTemplate message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}

			var writer = new ProtoWriter();
			writer.WriteBytes(127, global::Brivabex.Protocol.Battle.ItemTemplate_Serializer.Serialize_Static(message));
			// ExistenceDuration is a value type and is always written, so output from this method
			// always carries tag 1.
			writer.WriteUInt32(1, message.ExistenceDuration, (ProtoFieldEncoding)1);
			// A null SmokeBuffTemplateId aborts with the exception type the reader uses for a
			// missing tag 2. The nested item bytes and tag 1 are already written by then, but no
			// buffer is returned.
			if (message.SmokeBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(SmokeScreenTemplate), 2, "SmokeBuffTemplateId");
			}
			else
			{
				writer.WriteString(2, message.SmokeBuffTemplateId, (ProtoFieldEncoding)4);
			}
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((SmokeScreenTemplate)message);
		}

		public byte[] Serialize(SmokeScreenTemplate message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((SmokeScreenTemplate)message);
		}

		public static void DeserializeFields_Static(SmokeScreenTemplate message, ProtoReader reader)
		{
			bool hasExistenceDuration = false;
			bool hasSmokeBuffTemplateId = false;

			// Tags other than 1, 2 and 127 are skipped. A repeated tag overwrites the earlier
			// value, so the last occurrence wins.
			foreach (var fieldReader in reader)
			{
				switch (fieldReader.Tag)
				{
					case 1:
						message.ExistenceDuration = fieldReader.ToUInt32((ProtoFieldEncoding)1);
						hasExistenceDuration = true;
						break;
					case 2:
						message.SmokeBuffTemplateId = fieldReader.ToString((ProtoFieldEncoding)4);
						hasSmokeBuffTemplateId = true;
						break;
					case 127:
						{
							var bufferRef = fieldReader.ToBytesRef();
							// A zero-length nested field is skipped, which leaves the shared item
							// fields as the object already holds them.
							if (bufferRef.Length > 0)
							{
								ProtoReader embedReader = new ProtoReader(bufferRef.Buffer, bufferRef.Start,
									bufferRef.Length);
								global::Brivabex.Protocol.Battle.ItemTemplate_Serializer.DeserializeFields_Static(message, embedReader);
							}
							break;
						}
				}
			}

			// The checks run after the loop, so field order does not matter. If both fields are
			// absent, tag 1 is the one reported.
			if (!hasExistenceDuration)
			{
				throw new ProtoMissingRequiredFieldException(typeof(SmokeScreenTemplate), 1, "ExistenceDuration");
			}
			if (!hasSmokeBuffTemplateId)
			{
				throw new ProtoMissingRequiredFieldException(typeof(SmokeScreenTemplate), 2, "SmokeBuffTemplateId");
			}
		}

		public static SmokeScreenTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// A null or empty buffer, or a zero length, is reported as a missing
			// ExistenceDuration. This happens before the range checks, so (buffer, 10, 0) on a
			// 10-byte buffer lands here.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				throw new ProtoMissingRequiredFieldException(typeof(SmokeScreenTemplate), 1, "ExistenceDuration");
			}

			// With a 10-byte buffer, start 10 fails here, and start 4 with length 7 fails below
			// because 11 > 10.
			if (start < 0 || start >= buffer.Length)
			{
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			var message = new SmokeScreenTemplate();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public SmokeScreenTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer is routed as (null, 0, 0) and ends in the missing-ExistenceDuration
		/// exception.
		/// </summary>
		public SmokeScreenTemplate Deserialize(byte[] buffer)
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
