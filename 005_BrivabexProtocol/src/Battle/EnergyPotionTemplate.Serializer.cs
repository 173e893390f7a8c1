/*
 * Converts EnergyPotionTemplate objects to and from ProtoSharp byte buffers. Serialize_Static
 * writes the shared item fields as one nested byte field at tag 127, produced by
 * ItemTemplate_Serializer, and then writes Energy at tag 1 and EatScore at tag 2.
 * DeserializeFields_Static reverses this: it decodes tag 127 back into the same object through
 * ItemTemplate_Serializer. Every serialize and deserialize overload funnels into these static
 * methods, and the shared Instance holds no state of its own.
 */
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	public class EnergyPotionTemplate_Serializer : IProtoSerializer<EnergyPotionTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly EnergyPotionTemplate_Serializer Instance = new EnergyPotionTemplate_Serializer();

		/// <summary>
		/// Fixed identifier reported through MetaId. MetaData and ReferenceMetaProviders are both
		/// reported as null.
		/// </summary>
		public readonly static Guid MetaId_Static = new Guid("a3150cf6-c267-3e55-8cd1-4f28c940828a");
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

		public static byte[] Serialize_Static(EnergyPotionTemplate message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}

			var writer = new ProtoWriter();
			writer.WriteBytes(127, global::Brivabex.Protocol.Battle.ItemTemplate_Serializer.Serialize_Static(message));
			// Energy and EatScore are value types and are written unconditionally, so this
			// method's output always carries both required tags.
			writer.WriteUInt32(1, message.Energy, (ProtoFieldEncoding)1);
			writer.WriteUInt32(2, message.EatScore, (ProtoFieldEncoding)1);
			return writer.ToBytesBuffer();
		}

		/// <summary>
		/// A null argument casts to null and reaches the ArgumentNullException. An object of
		/// another type fails the cast with InvalidCastException.
		/// </summary>
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((EnergyPotionTemplate)message);
		}

		public byte[] Serialize(EnergyPotionTemplate message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((EnergyPotionTemplate)message);
		}

		public static void DeserializeFields_Static(EnergyPotionTemplate message, ProtoReader reader)
		{
			bool hasEnergy = false;
			bool hasEatScore = false;

			// Tags not listed below fall through the switch and are skipped. A repeated tag 1 or 2
			// overwrites the earlier value, so the last occurrence wins.
			foreach (var fieldReader in reader)
			{
				switch (fieldReader.Tag)
				{
					case 1:
						message.Energy = fieldReader.ToUInt32((ProtoFieldEncoding)1);
						hasEnergy = true;
						break;
					case 2:
						message.EatScore = fieldReader.ToUInt32((ProtoFieldEncoding)1);
						hasEatScore = true;
						break;
					case 127:
						{
							var bufferRef = fieldReader.ToBytesRef();
							// A zero-length nested field is skipped, which leaves the shared item
							// fields as the new object already holds them.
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

			// The required checks run only after the whole buffer has been read, so the order of
			// fields in the input does not matter.
			if (!hasEnergy)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionTemplate), 1, "Energy");
			}
			if (!hasEatScore)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionTemplate), 2, "EatScore");
			}
		}

		public static EnergyPotionTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// A null or empty buffer, or a zero length, is reported as a missing Energy field
			// rather than as a bad argument. This test comes before the range checks, so (buffer,
			// 10, 0) on a 10-byte buffer lands here.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionTemplate), 1, "Energy");
			}

			// With a 10-byte buffer, start 10 fails here, while start 4 with length 7 fails the
			// next check because 11 > 10.
			if (start < 0 || start >= buffer.Length)
			{
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			var message = new EnergyPotionTemplate();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public EnergyPotionTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public EnergyPotionTemplate Deserialize(byte[] buffer)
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
