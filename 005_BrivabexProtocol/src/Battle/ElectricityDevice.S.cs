/*
 * Converts ElectricityDeviceTemplate objects to and from a tagged binary form, writing with
 * ProtoWriter and reading with ProtoReader. Serialization first embeds, under tag 127, the bytes
 * SceneElementTemplate_Serializer produces for the same object, then writes the device's own
 * fields under tags 1 to 12. Deserialization walks the fields in whatever order they arrive and
 * passes the tag 127 payload back to SceneElementTemplate_Serializer to fill the same object.
 * Afterwards it rejects the message if any of tags 1 to 10 never appeared. Every public and
 * interface entry point funnels into Serialize_Static or Deserialize_Static, so the class keeps no
 * per-call state.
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
	public class ElectricityDeviceTemplate_Serializer : IProtoSerializer<ElectricityDeviceTemplate>, IProtoSerializer, IProtoMetaProvider
	{
		/// <summary>
		/// Shared instance for callers that need an IProtoSerializer object; every member forwards
		/// to static methods, so one instance can serve all callers.
		/// </summary>
		public static readonly ElectricityDeviceTemplate_Serializer Instance = new ElectricityDeviceTemplate_Serializer();
		public static readonly Guid MetaId_Static = new Guid("6c48af80-e1ed-3d93-abf1-cfdc3b41cc9e");
		/// <summary>
		/// Both metadata fields are initialised with default, so MetaData and
		/// ReferenceMetaProviders return null for arrays of these types.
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
		/// Throws ArgumentNullException for a null message; otherwise builds a fresh writer on each
		/// call and returns its buffer, so separate calls share no writer.
		/// </summary>
		public static byte[] Serialize_Static(ElectricityDeviceTemplate message)
		{
			if (message == null)
			{
				throw new ArgumentNullException("message");
			}
			
			ProtoWriter writer = new ProtoWriter();
			// The base-type fields travel as one length-delimited blob under tag 127, and
			// DeserializeFields_Static later unpacks that blob with a separate reader.
			writer.WriteBytes(127, SceneElementTemplate_Serializer.Serialize_Static(message));
			// Direction is widened to int and written as a varint; on reading, the int is cast
			// straight back to the enum, so any value is kept as-is, including values no named
			// member has.
			writer.WriteInt32(1, (int)message.Direction, ProtoFieldEncoding.Varint);
			writer.WriteUInt32(2, message.AutoOpenDuration, ProtoFieldEncoding.Varint);
			writer.WriteUInt32(3, message.AutoCloseDuration, ProtoFieldEncoding.Varint);
			writer.WriteUInt32(4, message.OpenLockDuration, ProtoFieldEncoding.Varint);
			writer.WriteUInt32(5, message.CloseLockDuration, ProtoFieldEncoding.Varint);
			writer.WriteBool(6, message.InitialOpen);
			writer.WriteFloat(7, message.TriggerSize);
			// StunBuffTemplateId is required, so a null value aborts serialization with its tag 8
			// before anything more is written; an empty string passes this check.
			if (message.StunBuffTemplateId == null)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 8, "StunBuffTemplateId");
			}
			writer.WriteString(8, message.StunBuffTemplateId, ProtoFieldEncoding.Utf8);
			writer.WriteUInt32(9, message.StunBuffDuration, ProtoFieldEncoding.Varint);
			writer.WriteFloat(10, message.HitDistance);
			// Tags 11 and 12 are optional: a null value omits the field, and when the field is
			// absent the reader leaves the property holding whatever the object already had.
			if (message.CanImmuneBuffSkills != null)
			{
				writer.WriteString(11, message.CanImmuneBuffSkills, ProtoFieldEncoding.Utf8);
			}
			if (message.CanInterruptSkills != null)
			{
				writer.WriteString(12, message.CanInterruptSkills, ProtoFieldEncoding.Utf8);
			}
			return writer.ToBytesBuffer();
		}
		
		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((ElectricityDeviceTemplate)message);
		}
		
		public byte[] Serialize(ElectricityDeviceTemplate message)
		{
			return Serialize_Static(message);
		}
		
		/// <summary>
		/// The explicit interface form casts its argument, so a non-ElectricityDeviceTemplate
		/// object throws InvalidCastException and a null one reaches the ArgumentNullException
		/// check.
		/// </summary>
		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((ElectricityDeviceTemplate)message);
		}
		
		/// <summary>
		/// Fills an existing object from reader, keeping one local flag per required tag to record
		/// whether that tag was seen. Tags the switch does not list are skipped, and a tag that
		/// appears twice keeps its last value.
		/// </summary>
		public static void DeserializeFields_Static(ElectricityDeviceTemplate message, ProtoReader reader)
		{
			bool DirectionInitialized = false;
			bool AutoOpenDurationInitialized = false;
			bool AutoCloseDurationInitialized = false;
			bool OpenLockDurationInitialized = false;
			bool CloseLockDurationInitialized = false;
			bool InitialOpenInitialized = false;
			bool TriggerSizeInitialized = false;
			bool StunBuffTemplateIdInitialized = false;
			bool StunBuffDurationInitialized = false;
			bool HitDistanceInitialized = false;
			foreach (ProtoFieldReader fieldReader in reader)
			{
				switch (fieldReader.Tag)
				{
					case 1:
					{
						message.Direction = (ElectricityDevice.Direction)fieldReader.ToInt32(ProtoFieldEncoding.Varint);
						DirectionInitialized = true;
						break;
					}
					case 2:
					{
						message.AutoOpenDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						AutoOpenDurationInitialized = true;
						break;
					}
					case 3:
					{
						message.AutoCloseDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						AutoCloseDurationInitialized = true;
						break;
					}
					case 4:
					{
						message.OpenLockDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						OpenLockDurationInitialized = true;
						break;
					}
					case 5:
					{
						message.CloseLockDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						CloseLockDurationInitialized = true;
						break;
					}
					case 6:
					{
						message.InitialOpen = fieldReader.ToBool();
						InitialOpenInitialized = true;
						break;
					}
					case 7:
					{
						message.TriggerSize = fieldReader.ToFloat();
						TriggerSizeInitialized = true;
						break;
					}
					case 8:
					{
						message.StunBuffTemplateId = fieldReader.ToString(ProtoFieldEncoding.Utf8);
						StunBuffTemplateIdInitialized = true;
						break;
					}
					case 9:
					{
						message.StunBuffDuration = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
						StunBuffDurationInitialized = true;
						break;
					}
					case 10:
					{
						message.HitDistance = fieldReader.ToFloat();
						HitDistanceInitialized = true;
						break;
					}
					// No flag is kept for tags 11 and 12 because the final checks do not require
					// them.
					case 11:
					{
						message.CanImmuneBuffSkills = fieldReader.ToString(ProtoFieldEncoding.Utf8);
						break;
					}
					case 12:
					{
						message.CanInterruptSkills = fieldReader.ToString(ProtoFieldEncoding.Utf8);
						break;
					}
					case 127:
					{
						ProtoBufferRef parentBufferRef = fieldReader.ToBytesRef();
						// An empty tag 127 payload is skipped, leaving the inherited fields as the
						// object already held them.
						if (parentBufferRef.Length > 0)
						{
							ProtoReader parentReader = new ProtoReader(parentBufferRef.Buffer, parentBufferRef.Start, parentBufferRef.Length);
							Brivabex.Protocol.Battle.SceneElementTemplate_Serializer.DeserializeFields_Static(message, parentReader);
						}
						break;
					}
				}
			}
			// Checks run in tag order only after the whole buffer is read, so if tags 1 and 4 are
			// both missing, the exception names Direction, tag 1.
			if (!DirectionInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 1, "Direction");
			}
			if (!AutoOpenDurationInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 2, "AutoOpenDuration");
			}
			if (!AutoCloseDurationInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 3, "AutoCloseDuration");
			}
			if (!OpenLockDurationInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 4, "OpenLockDuration");
			}
			if (!CloseLockDurationInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 5, "CloseLockDuration");
			}
			if (!InitialOpenInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 6, "InitialOpen");
			}
			if (!TriggerSizeInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 7, "TriggerSize");
			}
			if (!StunBuffTemplateIdInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 8, "StunBuffTemplateId");
			}
			if (!StunBuffDurationInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 9, "StunBuffDuration");
			}
			if (!HitDistanceInitialized)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 10, "HitDistance");
			}
		}
		
		public static ElectricityDeviceTemplate Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null, empty or zero-length input carries no fields at all, so it is reported as the
			// first required field missing rather than as an argument error.
			if (buffer == null || buffer.Length == 0 || length == 0)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ElectricityDeviceTemplate), 1, "Direction");
			}
			if (start < 0 || start >= buffer.Length)
			{
				throw new ArgumentOutOfRangeException("start");
			}
			// start plus length must stay inside buffer. With a 10-byte buffer, start 4 and length
			// 7 give 11 > 10 and throw for length, while start 4 and length 6 reads bytes 4
			// through 9.
			if (length < 0 || start + length > buffer.Length)
			{
				throw new ArgumentOutOfRangeException("length");
			}
			ElectricityDeviceTemplate message = new ElectricityDeviceTemplate();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}
		
		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		
		public ElectricityDeviceTemplate Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}
		
		/// <summary>
		/// A null buffer is forwarded as (null, 0, 0), so it ends in the missing-field exception
		/// instead of dereferencing buffer.Length.
		/// </summary>
		public ElectricityDeviceTemplate Deserialize(byte[] buffer)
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
