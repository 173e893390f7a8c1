/*
 * Converts an AliveSnapshot to and from ProtoSharp bytes. Serialize_Static writes four tagged
 * fields: two nested boolean-property messages encoded by ChangableBooleanProperty_Serializer, and
 * two unsigned integers. It refuses a message whose nested fields are null. Deserialize_Static
 * checks the buffer range, builds an empty AliveSnapshot and passes it to
 * DeserializeFields_Static, which fills it tag by tag and then demands that all four tags were
 * seen. Every instance member and object-typed overload only forwards to these static methods, so
 * the class keeps no per-instance state.
 */
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{


	public class AliveSnapshot_Serializer : ProtoSharp.IProtoSerializer<AliveSnapshot>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider {

		public static readonly AliveSnapshot_Serializer Instance = new AliveSnapshot_Serializer();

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
		public static readonly System.Guid MetaId_Static = new System.Guid("c27e0fbd-d046-3e6f-bab9-2f117df047c1");
		public static readonly byte[] MetaData_Static = null;
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public static byte[] Serialize_Static(Brivabex.Protocol.Battle.AliveSnapshot message)
		{
			if (message == null)
				throw new System.ArgumentNullException("message");
			ProtoSharp.ProtoWriter __writer = new ProtoSharp.ProtoWriter();
			// Each nested field is a reference, so a null one is rejected before its bytes are
			// produced. When this throws, the writer created above is simply abandoned.
			if (message.CanAttack == null)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AliveSnapshot), 1, "CanAttack");
			// The nested message is first encoded to its own byte array, then stored as a bytes
			// field under tag 1. DeserializeFields_Static reads that form back with ToBytesRef.
			__writer.WriteBytes(1, ChangableBooleanProperty_Serializer.Serialize_Static(message.CanAttack));
			if (message.CanBeAttacked == null)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AliveSnapshot), 2, "CanBeAttacked");
			__writer.WriteBytes(2, ChangableBooleanProperty_Serializer.Serialize_Static(message.CanBeAttacked));
			// The integer fields get no null test and are written on every call. The encoding
			// argument here must match the one given to ToUInt32 for the same tag when reading.
			__writer.WriteUInt32(3, message.DeathCount, (ProtoSharp.ProtoFieldEncoding)1);
			__writer.WriteUInt32(4, message.HP, (ProtoSharp.ProtoFieldEncoding)1);
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((Brivabex.Protocol.Battle.AliveSnapshot)message);
		}

		public byte[] Serialize(Brivabex.Protocol.Battle.AliveSnapshot message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((Brivabex.Protocol.Battle.AliveSnapshot)message);
		}

		public static void DeserializeFields_Static(Brivabex.Protocol.Battle.AliveSnapshot message, ProtoSharp.ProtoReader reader)
		{
			bool __i_CanAttack__ = false;
			bool __i_CanBeAttacked__ = false;
			bool __i_DeathCount__ = false;
			bool __i_HP__ = false;
			foreach (ProtoFieldReader __fieldReader in reader)
			{
				// A tag with no case is skipped. A repeated tag overwrites the earlier value, so
				// the last occurrence wins.
				switch (__fieldReader.Tag)
				{
				case 1:
					ProtoSharp.ProtoBufferRef __c_CanAttack__ = __fieldReader.ToBytesRef();
					message.CanAttack = ChangableBooleanProperty_Serializer.Deserialize_Static(__c_CanAttack__.Buffer, __c_CanAttack__.Start, __c_CanAttack__.Length);
					__i_CanAttack__ = true;
					break;
				case 2:
					ProtoSharp.ProtoBufferRef __c_CanBeAttacked__ = __fieldReader.ToBytesRef();
					message.CanBeAttacked = ChangableBooleanProperty_Serializer.Deserialize_Static(__c_CanBeAttacked__.Buffer, __c_CanBeAttacked__.Start, __c_CanBeAttacked__.Length);
					__i_CanBeAttacked__ = true;
					break;
				case 3:
					message.DeathCount = __fieldReader.ToUInt32((ProtoSharp.ProtoFieldEncoding)1);
					__i_DeathCount__ = true;
					break;
				case 4:
					message.HP = __fieldReader.ToUInt32((ProtoSharp.ProtoFieldEncoding)1);
					__i_HP__ = true;
					break;
				}
			}
			// These checks run after the whole input is read, in tag order. When several fields
			// are absent, the exception names the lowest missing tag.
			if (!__i_CanAttack__)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AliveSnapshot), 1, "CanAttack");
			if (!__i_CanBeAttacked__)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AliveSnapshot), 2, "CanBeAttacked");
			if (!__i_DeathCount__)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AliveSnapshot), 3, "DeathCount");
			if (!__i_HP__)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AliveSnapshot), 4, "HP");
		}

		public static AliveSnapshot Deserialize_Static(byte[] buffer, int start, int length)
		{
			// The null test comes before buffer.Length is read. Null or empty input is reported as
			// a missing first field rather than as an argument error.
			if (buffer == null || buffer.Length == 0 || length == 0)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(AliveSnapshot), 1, "CanAttack");
			if (start < 0 || start >= buffer.Length)
				throw new System.ArgumentOutOfRangeException("start");
			// Example with a 6-byte buffer: start 2 and length 5 passes the start check but fails
			// here, since 2 + 5 = 7 exceeds 6.
			if (length < 0 || start + length > buffer.Length)
				throw new System.ArgumentOutOfRangeException("length");
			AliveSnapshot __result__ = new AliveSnapshot();
			ProtoSharp.ProtoReader __reader__ = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(__result__, __reader__);
			return __result__;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public AliveSnapshot Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public AliveSnapshot Deserialize(byte[] buffer)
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
			if (buffer == null)
				return Deserialize_Static(buffer, 0, 0);
			else
				return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
