/*
 * Converts PickableItemTemplate objects to and from ProtoSharp byte buffers. On both paths the
 * shared item fields travel as one nested byte field at tag 127, handled by
 * ItemTemplate_Serializer. The four string collections are written as repeated string fields at
 * tags 1, 2, 5 and 6, with PickerRole at tag 3 and UnlockLevel at tag 4. Decoding gathers the
 * repeated strings into temporary lists and assigns them as arrays only after the whole buffer has
 * been read. Every serialize and deserialize overload funnels into Serialize_Static or
 * Deserialize_Static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	public class PickableItemTemplate_Serializer : IProtoSerializer<PickableItemTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly PickableItemTemplate_Serializer Instance = new PickableItemTemplate_Serializer();

		public readonly static Guid MetaId_Static = new Guid("6dfc91b2-0c5c-3aaf-ac4f-3f79f56f7dfd");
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

		public static byte[] Serialize_Static(PickableItemTemplate message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}

			var writer = new ProtoWriter();
			writer.WriteBytes(127, global::Brivabex.Protocol.Battle.ItemTemplate_Serializer.Serialize_Static(message));
			// A null collection writes nothing, and so does an empty one. The reader turns an
			// absent tag into an empty array, so null does not survive a round trip.
			if (message.CanImmuneBuffSkills != null)
			{
				foreach (var item in message.CanImmuneBuffSkills)
				{
					writer.WriteString(1, item, (ProtoFieldEncoding)4);
				}
			}
			if (message.CanInterruptSkills != null)
			{
				foreach (var item in message.CanInterruptSkills)
				{
					writer.WriteString(2, item, (ProtoFieldEncoding)4);
				}
			}
			// PickerRole is cast to int for writing and cast back to CharacterFlags when read. It
			// is always written, but the reader does not check it as required.
			writer.WriteInt32(3, (int)message.PickerRole, (ProtoFieldEncoding)1);
			writer.WriteUInt32(4, message.UnlockLevel, (ProtoFieldEncoding)1);
			if (message.CanImmuneItems != null)
			{
				foreach (var item in message.CanImmuneItems)
				{
					writer.WriteString(5, item, (ProtoFieldEncoding)4);
				}
			}
			if (message.CanInterruptItems != null)
			{
				foreach (var item in message.CanInterruptItems)
				{
					writer.WriteString(6, item, (ProtoFieldEncoding)4);
				}
			}
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((PickableItemTemplate)message);
		}

		public byte[] Serialize(PickableItemTemplate message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((PickableItemTemplate)message);
		}

		public static void DeserializeFields_Static(PickableItemTemplate message, ProtoReader reader)
		{
			// Each repeated field collects into its own list because its values may be spread
			// across the buffer between other tags. For example, tags 1, 3, 1 give
			// CanImmuneBuffSkills two entries.
			ICollection<string> canImmuneBuffSkills = new List<string>();
			ICollection<string> canInterruptSkills = new List<string>();
			bool hasUnlockLevel = false;
			ICollection<string> canImmuneItems = new List<string>();
			ICollection<string> canInterruptItems = new List<string>();

			// Unknown tags are skipped. For the scalar tags 3 and 4 a repeat overwrites the
			// earlier value, while the string tags append.
			foreach (var fieldReader in reader)
			{
				switch (fieldReader.Tag)
				{
					case 1:
						canImmuneBuffSkills.Add(fieldReader.ToString((ProtoFieldEncoding)4));
						break;
					case 2:
						canInterruptSkills.Add(fieldReader.ToString((ProtoFieldEncoding)4));
						break;
					case 3:
						message.PickerRole = (global::Brivabex.Protocol.Battle.CharacterFlags)fieldReader.ToInt32((ProtoFieldEncoding)1);
						break;
					case 4:
						message.UnlockLevel = fieldReader.ToUInt32((ProtoFieldEncoding)1);
						hasUnlockLevel = true;
						break;
					case 5:
						canImmuneItems.Add(fieldReader.ToString((ProtoFieldEncoding)4));
						break;
					case 6:
						canInterruptItems.Add(fieldReader.ToString((ProtoFieldEncoding)4));
						break;
					case 127:
						{
							var bufferRef = fieldReader.ToBytesRef();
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

			// The arrays are assigned even when no matching tag appeared, so these properties come
			// back as empty arrays, never null.
			message.CanImmuneBuffSkills = canImmuneBuffSkills.ToArray();

			message.CanInterruptSkills = canInterruptSkills.ToArray();

			// This check sits between the array assignments. If UnlockLevel is missing, the object
			// already holds the base fields and the first two arrays when the exception leaves,
			// but not CanImmuneItems or CanInterruptItems.
			if (!hasUnlockLevel)
			{
				throw new ProtoMissingRequiredFieldException(typeof(PickableItemTemplate), 4, "UnlockLevel");
			}
			message.CanImmuneItems = canImmuneItems.ToArray();

			message.CanInterruptItems = canInterruptItems.ToArray();
		}

		public static PickableItemTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input is reported as a missing UnlockLevel, the only field this type checks as
			// required.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				throw new ProtoMissingRequiredFieldException(typeof(PickableItemTemplate), 4, "UnlockLevel");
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

			var message = new PickableItemTemplate();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public PickableItemTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer becomes (null, 0, 0) and so ends in the missing-UnlockLevel exception.
		/// </summary>
		public PickableItemTemplate Deserialize(byte[] buffer)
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
