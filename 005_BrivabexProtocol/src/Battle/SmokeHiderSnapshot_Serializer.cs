/*
 * Converts a SmokeHiderSnapshot to and from ProtoSharp bytes. The snapshot has a required nested
 * field, IsHiding (tag 1, encoded by ChangableBooleanProperty_Serializer), and an optional
 * LastSmokeEntityId (tag 2, an unsigned integer). Writing demands IsHiding and emits tag 2 only
 * when the id has a value. Reading validates the buffer range, then DeserializeFields_Static fills
 * both fields but enforces presence only for IsHiding. Instance members and object overloads
 * forward to the static methods.
 */
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{


	public class SmokeHiderSnapshot_Serializer : ProtoSharp.IProtoSerializer<SmokeHiderSnapshot>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider {

		public static readonly SmokeHiderSnapshot_Serializer Instance = new SmokeHiderSnapshot_Serializer();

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
		public static readonly System.Guid MetaId_Static = new System.Guid("f673e835-8409-36b7-8d29-5402e5b56d84");
		public static readonly byte[] MetaData_Static = null;
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public static byte[] Serialize_Static(Brivabex.Protocol.Battle.SmokeHiderSnapshot message)
		{
			if (message == null)
				throw new System.ArgumentNullException("message");
			ProtoSharp.ProtoWriter __writer = new ProtoSharp.ProtoWriter();
			// IsHiding is the only field whose absence stops serialization. The optional id below
			// never does.
			if (message.IsHiding == null)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(SmokeHiderSnapshot), 1, "IsHiding");
			__writer.WriteBytes(1, ChangableBooleanProperty_Serializer.Serialize_Static(message.IsHiding));
			// Tag 2 is written only when the nullable id has a value, and .Value is read only
			// after that test. A message without an id therefore yields bytes that contain only
			// tag 1.
			if (message.LastSmokeEntityId != null)
				__writer.WriteUInt32(2, message.LastSmokeEntityId.Value, (ProtoSharp.ProtoFieldEncoding)1);
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((Brivabex.Protocol.Battle.SmokeHiderSnapshot)message);
		}

		public byte[] Serialize(Brivabex.Protocol.Battle.SmokeHiderSnapshot message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((Brivabex.Protocol.Battle.SmokeHiderSnapshot)message);
		}

		public static void DeserializeFields_Static(Brivabex.Protocol.Battle.SmokeHiderSnapshot message, ProtoSharp.ProtoReader reader)
		{
			// There is no flag for tag 2 because it is optional. When tag 2 is absent,
			// LastSmokeEntityId keeps whatever a newly constructed SmokeHiderSnapshot holds.
			bool __i_IsHiding__ = false;
			foreach (ProtoFieldReader __fieldReader in reader)
			{
				switch (__fieldReader.Tag)
				{
				case 1:
					ProtoSharp.ProtoBufferRef __c_IsHiding__ = __fieldReader.ToBytesRef();
					message.IsHiding = ChangableBooleanProperty_Serializer.Deserialize_Static(__c_IsHiding__.Buffer, __c_IsHiding__.Start, __c_IsHiding__.Length);
					__i_IsHiding__ = true;
					break;
				case 2:
					// The integer read converts implicitly to the nullable property. Any tag-2
					// value, including zero, leaves the id with a value after reading.
					message.LastSmokeEntityId = __fieldReader.ToUInt32((ProtoSharp.ProtoFieldEncoding)1);
					break;
				}
			}
			// Only IsHiding is enforced, so input carrying tag 2 alone still fails here.
			if (!__i_IsHiding__)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(SmokeHiderSnapshot), 1, "IsHiding");
		}

		public static SmokeHiderSnapshot Deserialize_Static(byte[] buffer, int start, int length)
		{
			// The missing-field exception for empty input names IsHiding, because it is the first
			// required field.
			if (buffer == null || buffer.Length == 0 || length == 0)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(SmokeHiderSnapshot), 1, "IsHiding");
			if (start < 0 || start >= buffer.Length)
				throw new System.ArgumentOutOfRangeException("start");
			// For example, start 3 with length -1 fails here even inside the buffer. Start 3 with
			// length 4 in a 6-byte buffer also fails, since 3 + 4 = 7 exceeds 6.
			if (length < 0 || start + length > buffer.Length)
				throw new System.ArgumentOutOfRangeException("length");
			SmokeHiderSnapshot __result__ = new SmokeHiderSnapshot();
			ProtoSharp.ProtoReader __reader__ = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(__result__, __reader__);
			return __result__;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public SmokeHiderSnapshot Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public SmokeHiderSnapshot Deserialize(byte[] buffer)
		{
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
			// The non-generic path applies the same null handling as the typed overload and
			// returns the snapshot as object.
			if (buffer == null)
				return Deserialize_Static(buffer, 0, 0);
			else
				return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
