// Serializers for types that existing serializers call by name, written in the style of the
// generated ones.
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Utils;
using System.Xml.Serialization;

namespace Brivabex.Protocol.ObjectStorage
{
	/// <summary>
	/// Serializer for ObjectStorageConfig.IconConfig. Each call creates its own writer or reader, so the shared Instance
	/// keeps no per-call state.
	/// </summary>
	public class ObjectStorageConfig_IconConfig_Serializer : IProtoSerializer<ObjectStorageConfig.IconConfig>, IProtoSerializer, IProtoMetaProvider
	{
		/// <summary>
		/// Shared instance for callers that need an IProtoSerializer object. Every instance member
		/// only forwards to the static methods, which hold all the logic.
		/// </summary>
		public static readonly ObjectStorageConfig_IconConfig_Serializer Instance = new ObjectStorageConfig_IconConfig_Serializer();
		/// <summary>
		/// Fixed identifier returned through MetaId. MetaData and ReferenceMetaProviders are
		/// readonly null here, so they are always null for this type.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid("9ab30a00-ecca-9c6c-a3f0-ce3ac155cd04");
		public static readonly byte[] MetaData_Static = null;
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId { get { return MetaId_Static; } }
		public byte[] MetaData { get { return MetaData_Static; } }
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		/// <summary>
		/// Builds the wire form in two parts: the members inherited from ObjectConfig go first as
		/// one embedded block under tag 127, then each thumbnail style follows as its own tag 1
		/// entry.
		/// </summary>
		public static byte[] Serialize_Static(ObjectStorageConfig.IconConfig message)
		{
			if (message == null) throw new ArgumentNullException("message");

			var writer = new ProtoWriter();
			// Tag 127 gives the inherited fields their own tag space. ObjectConfig numbers
			// MaxProcessors as 1, which would otherwise clash with ThumbnailStyles on tag 1 here.
			writer.WriteBytes(127, ObjectStorageConfig_ObjectConfig_Serializer.Serialize_Static(message));
			// A null array writes nothing, and after a round trip it comes back as an empty array
			// rather than null.
			if (message.ThumbnailStyles != null)
			{
				foreach (var item in message.ThumbnailStyles)
				{
					// One null entry aborts the whole call, and no partial buffer is returned.
					if (item == null) throw new ProtoNullValueException();
					// Repeated field: three styles produce three separate tag 1 entries, each an
					// embedded ImageStyle message encoded through the generic ProtoSerializer
					// entry point.
					writer.WriteBytes(1, ProtoSerializer<ObjectStorageConfig.ImageStyle>.Serialize(item));
				}
			}
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((ObjectStorageConfig.IconConfig)message);
		}

		public byte[] Serialize(ObjectStorageConfig.IconConfig message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((ObjectStorageConfig.IconConfig)message);
		}

		/// <summary>
		/// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
		/// a single field keeps its last value, and required fields are checked after the loop.
		/// </summary>
		public static void DeserializeFields_Static(ObjectStorageConfig.IconConfig message, ProtoReader reader)
		{
			// Items are gathered in a list because their count is unknown until the reader is
			// exhausted. They keep their wire order.
			var list_ThumbnailStyles = new List<ObjectStorageConfig.ImageStyle>();
			foreach (ProtoFieldReader field in reader)
			{
				switch (field.Tag)
				{
					case 1:
					{
						var bytes = field.ToBytesRef();
						list_ThumbnailStyles.Add(ProtoSerializer<ObjectStorageConfig.ImageStyle>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length));
						break;
					}
					case 127:
					{
						var bytes = field.ToBytesRef();
						// A zero-length base block is skipped, which leaves the inherited fields
						// at their defaults. A non-empty block is decoded straight into this same
						// message, so the inherited members land on the IconConfig itself.
						if (bytes.Length > 0)
							ObjectStorageConfig_ObjectConfig_Serializer.DeserializeFields_Static(message, new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length));
						break;
					}
				}
			}
			// Assigned even when no tag 1 was seen, so a message decoded through the field loop
			// always has a non-null array, possibly empty.
			message.ThumbnailStyles = list_ThumbnailStyles.ToArray();
		}

		public static ObjectStorageConfig.IconConfig Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input returns a fresh IconConfig without running the field loop, so
			// ThumbnailStyles stays null here instead of becoming an empty array. Nothing is
			// required for this type.
			if (buffer == null || buffer.Length == 0 || length == 0) return new ObjectStorageConfig.IconConfig();
			// The range checks apply only to non-empty input. For example, with a 10-byte buffer,
			// start 10 fails here, and start 4 with length 7 fails on the next line because 4 + 7
			// > 10.
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

			var message = new ObjectStorageConfig.IconConfig();
			DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ObjectStorageConfig.IconConfig Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ObjectStorageConfig.IconConfig Deserialize(byte[] buffer)
		{
			// A null buffer is sent down the empty-input path instead of being read for its
			// length.
			return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			return Deserialize(buffer);
		}
	}

	/// <summary>
	/// Serializer for ObjectStorageConfig. Each call creates its own writer or reader, so the shared Instance
	/// keeps no per-call state.
	/// </summary>
	public class ObjectStorageConfig_Serializer : IProtoSerializer<ObjectStorageConfig>, IProtoSerializer, IProtoMetaProvider
	{
		public static readonly ObjectStorageConfig_Serializer Instance = new ObjectStorageConfig_Serializer();
		public static readonly Guid MetaId_Static = new Guid("d21653b7-0f47-ead6-3128-9a37dd36a6d0");
		public static readonly byte[] MetaData_Static = null;
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId { get { return MetaId_Static; } }
		public byte[] MetaData { get { return MetaData_Static; } }
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static byte[] Serialize_Static(ObjectStorageConfig message)
		{
			if (message == null) throw new ArgumentNullException("message");

			var writer = new ProtoWriter();
			// Icon is required: a null Icon throws before any bytes are written. CdnBaseUrl is
			// optional and is simply left out when null.
			if (message.Icon == null) throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig), 1, "Icon");
			writer.WriteBytes(1, ProtoSerializer<ObjectStorageConfig.IconConfig>.Serialize(message.Icon));
			if (message.CdnBaseUrl != null)
				writer.WriteString(2, message.CdnBaseUrl, ProtoFieldEncoding.LengthDelimited);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((ObjectStorageConfig)message);
		}

		public byte[] Serialize(ObjectStorageConfig message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((ObjectStorageConfig)message);
		}

		/// <summary>
		/// Tags may arrive in any order and unknown tags are skipped. A repeated field appends,
		/// a single field keeps its last value, and required fields are checked after the loop.
		/// </summary>
		public static void DeserializeFields_Static(ObjectStorageConfig message, ProtoReader reader)
		{
			// Presence is tracked by this flag rather than by testing Icon, so only what the input
			// actually holds counts toward the required check.
			bool has_Icon = false;
			foreach (ProtoFieldReader field in reader)
			{
				switch (field.Tag)
				{
					case 1:
					{
						var bytes = field.ToBytesRef();
						// If tag 1 repeats, each occurrence is decoded in full and the last one
						// replaces the earlier ones.
						message.Icon = ProtoSerializer<ObjectStorageConfig.IconConfig>.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
						has_Icon = true;
						break;
					}
					case 2:
					{
						// With tag 2 absent, CdnBaseUrl keeps the value it had on the fresh
						// message, which is null.
						message.CdnBaseUrl = field.ToString(ProtoFieldEncoding.LengthDelimited);
						break;
					}
				}
			}
			// Runs only after the whole input has been read, so a missing Icon is reported even
			// when a CdnBaseUrl was present.
			if (!has_Icon) throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig), 1, "Icon");
		}

		public static ObjectStorageConfig Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Empty input cannot hold the required fields; it is reported before the range checks.
			if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ObjectStorageConfig), 1, "Icon");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");

			var message = new ObjectStorageConfig();
			DeserializeFields_Static(message, new ProtoReader(buffer, start, length));
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ObjectStorageConfig Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ObjectStorageConfig Deserialize(byte[] buffer)
		{
			// With a null buffer this throws the missing-Icon error. IconConfig's serializer
			// instead returns an empty object in that case.
			return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			return Deserialize(buffer);
		}
	}
}
