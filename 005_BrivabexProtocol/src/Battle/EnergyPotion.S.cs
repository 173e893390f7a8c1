/*
 * Converts two templates, EnergyPotionSpawnableAreaTemplate and EnergyPotionSpawnerTemplate, to
 * and from a tagged binary form using ProtoWriter and ProtoReader. Each serializer nests the bytes
 * SceneElementTemplate_Serializer produces for the same object under tag 127 and writes its own
 * fields after them. On reading, tag 127 is unpacked into the same object by
 * SceneElementTemplate_Serializer, while the other tags set properties directly. Every own field
 * of both templates is required: serialization rejects null strings, and deserialization rejects a
 * message lacking any of them. Each class exposes a singleton and routes its instance and
 * interface methods to its own static pair.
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
	/// <summary>
	/// Serializer for the spawnable-area template; its own fields use tags 1 to 7, and every one of
	/// them must be present when reading.
	/// </summary>
	public class EnergyPotionSpawnableAreaTemplate_Serializer : IProtoSerializer<EnergyPotionSpawnableAreaTemplate>, IProtoSerializer, IProtoMetaProvider
	{
		/// <summary>
		/// The class holds no instance data, so this single object can be shared by every caller
		/// that needs an IProtoSerializer.
		/// </summary>
		public static readonly EnergyPotionSpawnableAreaTemplate_Serializer Instance = new EnergyPotionSpawnableAreaTemplate_Serializer();
		public static readonly Guid MetaId_Static = new Guid("5cb39c54-4979-37f6-9358-5ff9bd00c616");
		/// <summary>
		/// Initialised with default, so MetaData and ReferenceMetaProviders both return null.
		/// </summary>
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
		
		/// <summary>
		/// Rejects a null message, then writes the base blob followed by tags 1 to 7 into a new
		/// writer and returns the resulting buffer.
		/// </summary>
		public static byte[] Serialize_Static(EnergyPotionSpawnableAreaTemplate message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			
			ProtoWriter writer = new ProtoWriter();
			// Tag 127 is written first, but a reader does not depend on that position because
			// DeserializeFields_Static dispatches on each tag as it arrives.
			writer.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
			// Float fields are written without an encoding argument, while the uint counts at tags
			// 2 and 3 are written as varints, so small counts take fewer bytes.
			writer.WriteFloat(1, message.Radius);
			writer.WriteUInt32(2, message.GetSpawnPositionRetryCount, ProtoFieldEncoding.Varint);
			writer.WriteUInt32(3, message.MaxEnergyPotionSpawnCount, ProtoFieldEncoding.Varint);
			writer.WriteFloat(4, message.BlockLayerOffset);
			// Group is the only reference-typed field here; a null value throws with tag 5 before
			// the string is written, and the float fields after it are never reached.
			if (message.Group == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnableAreaTemplate), 5, "Group");
			}
			writer.WriteString(5, message.Group, ProtoFieldEncoding.Utf8);
			writer.WriteFloat(6, message.CharacterRadius);
			writer.WriteFloat(7, message.EnergyRadius);
			return writer.ToBytesBuffer();
		}
		
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((EnergyPotionSpawnableAreaTemplate)message);
		}
		
		public byte[] Serialize(EnergyPotionSpawnableAreaTemplate message)
		{
			return Serialize_Static(message);
		}
		
		/// <summary>
		/// The interface form casts the object, so the wrong type throws InvalidCastException and
		/// null falls through to the ArgumentNullException check.
		/// </summary>
		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((EnergyPotionSpawnableAreaTemplate)message);
		}
		
		/// <summary>
		/// Populates an existing object field by field, with seven flags recording which required
		/// tags arrived. Unlisted tags are ignored, and repeated tags overwrite earlier values.
		/// </summary>
		public static void DeserializeFields_Static(EnergyPotionSpawnableAreaTemplate message, ProtoReader reader)
		{
			bool RadiusInitialized = false;
			bool GetSpawnPositionRetryCountInitialized = false;
			bool MaxEnergyPotionSpawnCountInitialized = false;
			bool BlockLayerOffsetInitialized = false;
			bool GroupInitialized = false;
			bool CharacterRadiusInitialized = false;
			bool EnergyRadiusInitialized = false;
			foreach (ProtoFieldReader fieldReader in reader)
			{
				switch (fieldReader.Tag)
				{
					case 1:
					{
						message.Radius = fieldReader.ToFloat();
						RadiusInitialized = true;
						break;
					}
					case 2:
					{
						message.GetSpawnPositionRetryCount = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						GetSpawnPositionRetryCountInitialized = true;
						break;
					}
					case 3:
					{
						message.MaxEnergyPotionSpawnCount = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						MaxEnergyPotionSpawnCountInitialized = true;
						break;
					}
					case 4:
					{
						message.BlockLayerOffset = fieldReader.ToFloat();
						BlockLayerOffsetInitialized = true;
						break;
					}
					case 5:
					{
						message.Group = fieldReader.ToString(ProtoFieldEncoding.Utf8);
						GroupInitialized = true;
						break;
					}
					case 6:
					{
						message.CharacterRadius = fieldReader.ToFloat();
						CharacterRadiusInitialized = true;
						break;
					}
					case 7:
					{
						message.EnergyRadius = fieldReader.ToFloat();
						EnergyRadiusInitialized = true;
						break;
					}
					case 127:
					{
						ProtoBufferRef parentBufferRef = fieldReader.ToBytesRef();
						// A zero-length tag 127 payload is skipped, so the inherited fields stay
						// as the object already held them.
						if (parentBufferRef.Length > 0)
						{
							ProtoReader parentReader = new ProtoReader(parentBufferRef.Buffer, parentBufferRef.Start, parentBufferRef.Length);
							Brivabex.Protocol.Battle.SceneElementTemplate_Serializer.DeserializeFields_Static(message, parentReader);
						}
						break;
					}
				}
			}
			// Validation happens after the loop and stops at the first missing tag in numeric
			// order; a message lacking only tags 5 and 7 reports Group.
			if (!RadiusInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnableAreaTemplate), 1, "Radius");
			}
			if (!GetSpawnPositionRetryCountInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnableAreaTemplate), 2, "GetSpawnPositionRetryCount");
			}
			if (!MaxEnergyPotionSpawnCountInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnableAreaTemplate), 3, "MaxEnergyPotionSpawnCount");
			}
			if (!BlockLayerOffsetInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnableAreaTemplate), 4, "BlockLayerOffset");
			}
			if (!GroupInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnableAreaTemplate), 5, "Group");
			}
			if (!CharacterRadiusInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnableAreaTemplate), 6, "CharacterRadius");
			}
			if (!EnergyRadiusInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnableAreaTemplate), 7, "EnergyRadius");
			}
		}
		
		public static EnergyPotionSpawnableAreaTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// An empty or null input cannot contain tag 1, so it is reported as Radius missing
			// rather than as a bad argument.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnableAreaTemplate), 1, "Radius");
			}
			if (start < 0 || start >= buffer.Length)
			{
				throw new ArgumentOutOfRangeException("start");
			}
			// The slice must fit the buffer: an 8-byte buffer read from start 0 with length 8 is
			// accepted, while start 3 with length 6 reaches byte 9 and throws for length.
			if (length < 0 || start + length > buffer.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}
			EnergyPotionSpawnableAreaTemplate message = new EnergyPotionSpawnableAreaTemplate();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}
		
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		
		public EnergyPotionSpawnableAreaTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		
		/// <summary>
		/// Passing null forwards (null, 0, 0), which produces the missing-Radius exception instead
		/// of reading buffer.Length.
		/// </summary>
		public EnergyPotionSpawnableAreaTemplate Deserialize(byte[] buffer)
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
	/// <summary>
	/// Serializer for the spawner template; its own fields use tags 1 to 6, with two required
	/// strings at tags 3 and 4 and varint counts elsewhere.
	/// </summary>
	public class EnergyPotionSpawnerTemplate_Serializer : IProtoSerializer<EnergyPotionSpawnerTemplate>, IProtoSerializer, IProtoMetaProvider
	{
		/// <summary>
		/// One shared, stateless instance; every instance member forwards to the static methods
		/// below.
		/// </summary>
		public static readonly EnergyPotionSpawnerTemplate_Serializer Instance = new EnergyPotionSpawnerTemplate_Serializer();
		public static readonly Guid MetaId_Static = new Guid("2adfa785-c07a-3a75-b9bd-3b94db0a340d");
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
		
		/// <summary>
		/// Writes the base blob under tag 127, then tags 1 to 6. Because EnergyPotionId is checked
		/// before Group, a message with both null reports tag 3.
		/// </summary>
		public static byte[] Serialize_Static(EnergyPotionSpawnerTemplate message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			
			ProtoWriter writer = new ProtoWriter();
			writer.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
			writer.WriteUInt32(1, message.ExtraPotionCount, ProtoFieldEncoding.Varint);
			writer.WriteUInt32(2, message.GetSpawnPositionRetryCount, ProtoFieldEncoding.Varint);
			// A null EnergyPotionId throws; an empty string is written like any other value.
			if (message.EnergyPotionId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnerTemplate), 3, "EnergyPotionId");
			}
			writer.WriteString(3, message.EnergyPotionId, ProtoFieldEncoding.Utf8);
			if (message.Group == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnerTemplate), 4, "Group");
			}
			writer.WriteString(4, message.Group, ProtoFieldEncoding.Utf8);
			writer.WriteUInt32(5, message.MaxPotionCount, ProtoFieldEncoding.Varint);
			writer.WriteUInt32(6, message.SpawnTime, ProtoFieldEncoding.Varint);
			return writer.ToBytesBuffer();
		}
		
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((EnergyPotionSpawnerTemplate)message);
		}
		
		public byte[] Serialize(EnergyPotionSpawnerTemplate message)
		{
			return Serialize_Static(message);
		}
		
		/// <summary>
		/// Casting here means a mismatched object type throws InvalidCastException before any field
		/// is written.
		/// </summary>
		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((EnergyPotionSpawnerTemplate)message);
		}
		
		/// <summary>
		/// Reads fields in arrival order into an existing object, tracking the six required tags
		/// with local flags. Tags not listed are skipped, and a repeated tag keeps its last value.
		/// </summary>
		public static void DeserializeFields_Static(EnergyPotionSpawnerTemplate message, ProtoReader reader)
		{
			bool ExtraPotionCountInitialized = false;
			bool GetSpawnPositionRetryCountInitialized = false;
			bool EnergyPotionIdInitialized = false;
			bool GroupInitialized = false;
			bool MaxPotionCountInitialized = false;
			bool SpawnTimeInitialized = false;
			foreach (ProtoFieldReader fieldReader in reader)
			{
				switch (fieldReader.Tag)
				{
					case 1:
					{
						message.ExtraPotionCount = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						ExtraPotionCountInitialized = true;
						break;
					}
					case 2:
					{
						message.GetSpawnPositionRetryCount = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						GetSpawnPositionRetryCountInitialized = true;
						break;
					}
					case 3:
					{
						message.EnergyPotionId = fieldReader.ToString(ProtoFieldEncoding.Utf8);
						EnergyPotionIdInitialized = true;
						break;
					}
					case 4:
					{
						message.Group = fieldReader.ToString(ProtoFieldEncoding.Utf8);
						GroupInitialized = true;
						break;
					}
					case 5:
					{
						message.MaxPotionCount = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						MaxPotionCountInitialized = true;
						break;
					}
					case 6:
					{
						message.SpawnTime = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						SpawnTimeInitialized = true;
						break;
					}
					case 127:
					{
						ProtoBufferRef parentBufferRef = fieldReader.ToBytesRef();
						// A zero-length tag 127 payload is skipped, leaving the inherited fields
						// unchanged on the object.
						if (parentBufferRef.Length > 0)
						{
							ProtoReader parentReader = new ProtoReader(parentBufferRef.Buffer, parentBufferRef.Start, parentBufferRef.Length);
							Brivabex.Protocol.Battle.SceneElementTemplate_Serializer.DeserializeFields_Static(message, parentReader);
						}
						break;
					}
				}
			}
			// Each required tag is checked in numeric order once the reader is exhausted, so the
			// first missing tag determines the exception.
			if (!ExtraPotionCountInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnerTemplate), 1, "ExtraPotionCount");
			}
			if (!GetSpawnPositionRetryCountInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnerTemplate), 2, "GetSpawnPositionRetryCount");
			}
			if (!EnergyPotionIdInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnerTemplate), 3, "EnergyPotionId");
			}
			if (!GroupInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnerTemplate), 4, "Group");
			}
			if (!MaxPotionCountInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnerTemplate), 5, "MaxPotionCount");
			}
			if (!SpawnTimeInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnerTemplate), 6, "SpawnTime");
			}
		}
		
		public static EnergyPotionSpawnerTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null, empty or zero-length input has no fields, so it surfaces as ExtraPotionCount,
			// tag 1, missing.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				throw new ProtoMissingRequiredFieldException(typeof(EnergyPotionSpawnerTemplate), 1, "ExtraPotionCount");
			}
			// start must index a real byte: with a 5-byte buffer, start 5 throws for start, since
			// zero length was already rejected above.
			if (start < 0 || start >= buffer.Length)
			{
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || start + length > buffer.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}
			EnergyPotionSpawnerTemplate message = new EnergyPotionSpawnerTemplate();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}
		
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		
		public EnergyPotionSpawnerTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		
		/// <summary>
		/// A null buffer becomes (null, 0, 0), giving the missing-field exception rather than a
		/// null dereference.
		/// </summary>
		public EnergyPotionSpawnerTemplate Deserialize(byte[] buffer)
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
