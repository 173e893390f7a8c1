/*
 * Converts SkillItemTemplate objects to and from ProtoSharp byte buffers. The shared item fields
 * travel as a nested byte field at tag 127 through ItemTemplate_Serializer. The four string
 * collections are written as repeated string fields at tags 1 to 4. No field is required, so
 * decoding never throws a missing-field exception, and empty input yields a fresh object instead
 * of failing. Every serialize and deserialize overload funnels into Serialize_Static or
 * Deserialize_Static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	public class SkillItemTemplate_Serializer : IProtoSerializer<SkillItemTemplate>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly SkillItemTemplate_Serializer Instance = new SkillItemTemplate_Serializer();

		public readonly static Guid MetaId_Static = new Guid("04ec5c30-526b-3af5-beb9-fdf18f4c46f2");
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

		public static byte[] Serialize_Static(SkillItemTemplate message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}

			var writer = new ProtoWriter();
			writer.WriteBytes(127, global::Brivabex.Protocol.Battle.ItemTemplate_Serializer.Serialize_Static(message));
			// A null collection and an empty one both write nothing. The reader turns an absent
			// tag into an empty array, so null does not survive a round trip.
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
			if (message.CanImmuneItems != null)
			{
				foreach (var item in message.CanImmuneItems)
				{
					writer.WriteString(3, item, (ProtoFieldEncoding)4);
				}
			}
			if (message.CanInterruptItems != null)
			{
				foreach (var item in message.CanInterruptItems)
				{
					writer.WriteString(4, item, (ProtoFieldEncoding)4);
				}
			}
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((SkillItemTemplate)message);
		}

		public byte[] Serialize(SkillItemTemplate message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((SkillItemTemplate)message);
		}

		public static void DeserializeFields_Static(SkillItemTemplate message, ProtoReader reader)
		{
			// Each repeated field collects into its own list because its values may be interleaved
			// with other tags. For example, tags 1, 2, 1 give CanImmuneBuffSkills two entries and
			// CanInterruptSkills one.
			ICollection<string> canImmuneBuffSkills = new List<string>();
			ICollection<string> canInterruptSkills = new List<string>();
			ICollection<string> canImmuneItems = new List<string>();
			ICollection<string> canInterruptItems = new List<string>();

			// Tags outside 1 to 4 and 127 are skipped, and the string tags append in the order
			// they appear.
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
						canImmuneItems.Add(fieldReader.ToString((ProtoFieldEncoding)4));
						break;
					case 4:
						canInterruptItems.Add(fieldReader.ToString((ProtoFieldEncoding)4));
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

			// The arrays are assigned even when no matching tag appeared, so after a real read
			// these properties are empty arrays, never null.
			message.CanImmuneBuffSkills = canImmuneBuffSkills.ToArray();

			message.CanInterruptSkills = canInterruptSkills.ToArray();

			message.CanImmuneItems = canImmuneItems.ToArray();

			message.CanInterruptItems = canInterruptItems.ToArray();
		}

		public static SkillItemTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input returns a new SkillItemTemplate without reading anything. Its
			// collections then keep whatever the constructor sets rather than the empty arrays
			// DeserializeFields_Static would assign.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				return new SkillItemTemplate();
			}

			// This is reached only for non-empty input. With a 10-byte buffer, start 10 fails
			// here, and start 4 with length 7 fails below because 11 > 10.
			if (start < 0 || start >= buffer.Length)
			{
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length) > buffer.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}

			var message = new SkillItemTemplate();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public SkillItemTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// A null buffer becomes (null, 0, 0) and so returns a new, unread SkillItemTemplate rather
		/// than throwing.
		/// </summary>
		public SkillItemTemplate Deserialize(byte[] buffer)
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
