/*
 * Converts a VehicleDriverSnapshot to and from ProtoSharp bytes. The snapshot's one required
 * field, CanDriveVehicle, is a nested boolean-property message under tag 1, encoded and decoded by
 * ChangableBooleanProperty_Serializer. Serializing checks for a null message and a null field
 * before writing. Deserializing checks the buffer span, builds a fresh snapshot and has
 * DeserializeFields_Static read the tags and insist that tag 1 appeared. Every instance and
 * object-typed member is a one-line forward to the static methods.
 */
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{


	public class VehicleDriverSnapshot_Serializer : ProtoSharp.IProtoSerializer<VehicleDriverSnapshot>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider {

		public static readonly VehicleDriverSnapshot_Serializer Instance = new VehicleDriverSnapshot_Serializer();

		public System.Guid MetaId {
			get {
				return MetaId_Static;
			}
		}
		public byte[] MetaData {
			get {
				return MetaData_Static;
			}
		}
		public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
			get {
				return ReferenceMetaProviders_Static;
			}
		}
		public static readonly System.Guid MetaId_Static = new System.Guid("6c880033-3adc-32bf-bc7d-c8bd8d0f730c");
		public static readonly byte[] MetaData_Static = null;
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public static byte[] Serialize_Static(Brivabex.Protocol.Battle.VehicleDriverSnapshot message)
		{
			if (message == null)
				throw new System.ArgumentNullException("message");
			ProtoSharp.ProtoWriter __writer = new ProtoSharp.ProtoWriter();
			// A null CanDriveVehicle has no encoding, so serialization stops with the field's tag
			// and name instead of emitting an empty message.
			if (message.CanDriveVehicle == null)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(VehicleDriverSnapshot), 1, "CanDriveVehicle");
			// The nested serializer runs before WriteBytes. Any exception it throws therefore
			// escapes before tag 1 is added to the writer.
			__writer.WriteBytes(1, ChangableBooleanProperty_Serializer.Serialize_Static(message.CanDriveVehicle));
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((Brivabex.Protocol.Battle.VehicleDriverSnapshot)message);
		}

		public byte[] Serialize(Brivabex.Protocol.Battle.VehicleDriverSnapshot message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((Brivabex.Protocol.Battle.VehicleDriverSnapshot)message);
		}

		public static void DeserializeFields_Static(Brivabex.Protocol.Battle.VehicleDriverSnapshot message, ProtoSharp.ProtoReader reader)
		{
			// This flag records whether tag 1 was decoded. The check after the loop uses it to
			// enforce the required field.
			bool __i_CanDriveVehicle__ = false;
			foreach (ProtoFieldReader __fieldReader in reader)
			{
				switch (__fieldReader.Tag)
				{
				case 1:
					ProtoSharp.ProtoBufferRef __c_CanDriveVehicle__ = __fieldReader.ToBytesRef();
					// Each occurrence of tag 1 replaces the previous CanDriveVehicle, so input
					// that repeats the tag keeps only its last value.
					message.CanDriveVehicle = ChangableBooleanProperty_Serializer.Deserialize_Static(__c_CanDriveVehicle__.Buffer, __c_CanDriveVehicle__.Start, __c_CanDriveVehicle__.Length);
					__i_CanDriveVehicle__ = true;
					break;
				}
			}
			if (!__i_CanDriveVehicle__)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(VehicleDriverSnapshot), 1, "CanDriveVehicle");
		}

		public static VehicleDriverSnapshot Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null or empty input fails before the range checks, with the same exception as a
			// message that lacks tag 1.
			if (buffer == null || buffer.Length == 0 || length == 0)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(VehicleDriverSnapshot), 1, "CanDriveVehicle");
			if (start < 0 || start >= buffer.Length)
				throw new System.ArgumentOutOfRangeException("start");
			// Negative lengths and spans that run past the buffer end are both rejected. For
			// example, in an 8-byte buffer, start 5 with length 4 fails because 5 + 4 = 9 exceeds
			// 8.
			if (length < 0 || start + length > buffer.Length)
				throw new System.ArgumentOutOfRangeException("length");
			VehicleDriverSnapshot __result__ = new VehicleDriverSnapshot();
			ProtoSharp.ProtoReader __reader__ = new ProtoSharp.ProtoReader(buffer, start, length);
			// Fields are decoded directly into the new object, which is returned only if the
			// required-field check passes.
			DeserializeFields_Static(__result__, __reader__);
			return __result__;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public VehicleDriverSnapshot Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public VehicleDriverSnapshot Deserialize(byte[] buffer)
		{
			// The whole-buffer overload reads from offset 0 to the end. A null buffer is sent
			// through the same path with length 0 so that it throws the missing-field exception.
			if (buffer == null)
				return Deserialize_Static(buffer, 0, 0);
			else
				return Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			// This overload repeats the typed whole-buffer logic for callers that use the
			// non-generic IProtoSerializer interface.
			if (buffer == null)
				return Deserialize_Static(buffer, 0, 0);
			else
				return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
