/*
 * Converts PoisonTemplate objects to and from ProtoSharp byte buffers. The shared item fields
 * travel as a nested byte field at tag 127 through ItemTemplate_Serializer. PoisonBuffTemplateId
 * is written at tag 1 and PoisonBuffDuration at tag 2, and both are required on both paths. Every
 * serialize and deserialize overload funnels into Serialize_Static or Deserialize_Static, and the
 * shared Instance holds no state.
 */
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	public class PoisonTemplate_Serializer : IProtoSerializer<PoisonTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly PoisonTemplate_Serializer Instance = new PoisonTemplate_Serializer();

		public readonly static Guid MetaId_Static = new Guid("7c28a7ce-668b-30c2-a42c-5498d0555a67");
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

		public static byte[] Serialize_Static(PoisonTemplate message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}

			var writer = new ProtoWriter();
			writer.WriteBytes(127, global::Brivabex.Protocol.Battle.ItemTemplate_Serializer.Serialize_Static(message));
			// A null PoisonBuffTemplateId aborts with the same exception type the reader throws
			// for a missing tag 1. The nested item bytes are already written at that point, but no
			// buffer is returned.
			if (message.PoisonBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(PoisonTemplate), 1, "PoisonBuffTemplateId");
			}
			else
			{
				writer.WriteString(1, message.PoisonBuffTemplateId, (ProtoFieldEncoding)4);
			}
			// PoisonBuffDuration is a value type and is always written, so only the string field
			// can make serialization fail.
			writer.WriteUInt32(2, message.PoisonBuffDuration, (ProtoFieldEncoding)1);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((PoisonTemplate)message);
		}

		public byte[] Serialize(PoisonTemplate message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((PoisonTemplate)message);
		}

		public static void DeserializeFields_Static(PoisonTemplate message, ProtoReader reader)
		{
			bool hasPoisonBuffTemplateId = false;
			bool hasPoisonBuffDuration = false;

			// Tags other than 1, 2 and 127 are skipped. A repeated tag overwrites the earlier
			// value, so the last occurrence wins.
			foreach (var fieldReader in reader)
			{
				switch (fieldReader.Tag)
				{
					case 1:
						message.PoisonBuffTemplateId = fieldReader.ToString((ProtoFieldEncoding)4);
						hasPoisonBuffTemplateId = true;
						break;
					case 2:
						message.PoisonBuffDuration = fieldReader.ToUInt32((ProtoFieldEncoding)1);
						hasPoisonBuffDuration = true;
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
			if (!hasPoisonBuffTemplateId)
			{
				throw new ProtoMissingRequiredFieldException(typeof(PoisonTemplate), 1, "PoisonBuffTemplateId");
			}
			if (!hasPoisonBuffDuration)
			{
				throw new ProtoMissingRequiredFieldException(typeof(PoisonTemplate), 2, "PoisonBuffDuration");
			}
		}

		public static PoisonTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// A null or empty buffer, or a zero length, is reported as a missing
			// PoisonBuffTemplateId. This test comes before the start and length range checks.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				throw new ProtoMissingRequiredFieldException(typeof(PoisonTemplate), 1, "PoisonBuffTemplateId");
			}

			// For a 10-byte buffer, start 10 fails here, and start 4 with length 7 fails below
			// because 11 > 10.
			if (start < 0 || start >= buffer.Length)
			{
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			var message = new PoisonTemplate();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public PoisonTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer is routed as (null, 0, 0) and ends in the missing-field exception above.
		/// </summary>
		public PoisonTemplate Deserialize(byte[] buffer)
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
