/*
 * Converts HidableElementTemplate objects to and from a tagged binary form. The bytes
 * SceneElementTemplate_Serializer produces for the same object go under tag 127, and the single
 * own field, GroupId, goes under tag 1 as a varint. Reading reverses this in one pass over the
 * fields, unpacking tag 127 into the same object and failing if tag 1 never appeared. All instance
 * and interface members forward to the static Serialize_Static and Deserialize_Static.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using ProtoSharp.Rpc;
using ProtoSharp.Rpc.Transport;
namespace Brivabex.Protocol.Battle
{
	#pragma warning disable CS0618
	#pragma warning disable CS0612
	#pragma warning disable CS1591
	#pragma warning disable CS3021
	#pragma warning disable CS1574
	#pragma warning disable CS1570
	#pragma warning disable IDE1006
	public class HidableElementTemplate_Serializer : IProtoSerializer<HidableElementTemplate>, IProtoSerializer, IProtoMetaProvider
	{
		public static readonly HidableElementTemplate_Serializer Instance = new HidableElementTemplate_Serializer();
		public static readonly Guid MetaId_Static = new Guid("2fdc6cf7-eaed-3ada-8acd-97e5f5e092d5");
		public static readonly byte[] MetaData_Static = default;
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = default;
		public Guid MetaId
		{
			get
			{
				return MetaId_Static;
			}
		}
		public byte[] MetaData
		{
			get
			{
				return MetaData_Static;
			}
		}
		public IProtoMetaProvider[] ReferenceMetaProviders
		{
			get
			{
				return ReferenceMetaProviders_Static;
			}
		}
		
		public static byte[] Serialize_Static(HidableElementTemplate message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
			// GroupId is a uint, so there is no null check; it is written on every call, even when
			// it is zero.
			writer.WriteUInt32(1, message.GroupId, ProtoFieldEncoding.Varint);
			return writer.ToBytesBuffer();
		}
		
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((HidableElementTemplate)message);
		}
		
		public byte[] Serialize(HidableElementTemplate message)
		{
			return Serialize_Static(message);
		}
		
		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((HidableElementTemplate)message);
		}
		
		/// <summary>
		/// One flag tracks tag 1; any tag besides 1 and 127 is ignored, and a repeated tag 1 keeps
		/// its last value.
		/// </summary>
		public static void DeserializeFields_Static(HidableElementTemplate message, ProtoReader reader)
		{
			bool GroupIdInitialized = false;
			foreach (ProtoFieldReader fieldReader in reader)
			{
				switch (fieldReader.Tag)
				{
					case 1:
					{
						message.GroupId = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						GroupIdInitialized = true;
						break;
					}
					case 127:
					{
						ProtoBufferRef parentBufferRef = fieldReader.ToBytesRef();
						// A zero-length tag 127 payload is skipped, so the inherited fields keep
						// whatever the object already held.
						if (parentBufferRef.Length > 0)
						{
							ProtoReader parentReader = new ProtoReader(parentBufferRef.Buffer, parentBufferRef.Start, parentBufferRef.Length);
							Brivabex.Protocol.Battle.SceneElementTemplate_Serializer.DeserializeFields_Static(message, parentReader);
						}
						break;
					}
				}
			}
			if (!GroupIdInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(HidableElementTemplate), 1, "GroupId");
			}
		}
		
		public static HidableElementTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Input with no bytes cannot hold tag 1, so it is reported as GroupId missing rather
			// than as an argument error.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				throw new ProtoMissingRequiredFieldException(typeof(HidableElementTemplate), 1, "GroupId");
			}
			if (start < 0 || start >= buffer.Length)
			{
				throw new ArgumentOutOfRangeException("start");
			}
			// The slice must fit: a 6-byte buffer with start 2 and length 4 reads bytes 2 to 5,
			// while length 5 gives 7 > 6 and throws.
			if (length < 0 || start + length > buffer.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}
			HidableElementTemplate message = new HidableElementTemplate();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}
		
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		
		public HidableElementTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		
		public HidableElementTemplate Deserialize(byte[] buffer)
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
		
		/// <summary>
		/// A null buffer is forwarded as (null, 0, 0), so it ends in the missing-GroupId exception
		/// rather than a null dereference.
		/// </summary>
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
