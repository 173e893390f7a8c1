/*
 * Converts a TimeBombTransporterSnapshot to and from ProtoSharp bytes. Its single required field,
 * CanTransportTimeBomb, is a nested boolean-property message stored under tag 1. Serialize_Static
 * refuses a null message or a null field, encodes the nested value with
 * ChangableBooleanProperty_Serializer and wraps the result as bytes. Deserialize_Static checks the
 * span, creates a new snapshot and runs DeserializeFields_Static, which throws after the scan if
 * tag 1 never appeared.
 */
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{


	public class TimeBombTransporterSnapshot_Serializer : ProtoSharp.IProtoSerializer<TimeBombTransporterSnapshot>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider {

		/// <summary>
		/// A single reusable object for interface-based callers. Every member it exposes delegates
		/// to static methods, so it holds no data of its own.
		/// </summary>
		public static readonly TimeBombTransporterSnapshot_Serializer Instance = new TimeBombTransporterSnapshot_Serializer();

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
		public static readonly System.Guid MetaId_Static = new System.Guid("3e2711a9-5fd7-30ff-a65d-9cc03c52bbb8");
		public static readonly byte[] MetaData_Static = null;
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public static byte[] Serialize_Static(Brivabex.Protocol.Battle.TimeBombTransporterSnapshot message)
		{
			if (message == null)
				throw new System.ArgumentNullException("message");
			ProtoSharp.ProtoWriter __writer = new ProtoSharp.ProtoWriter();
			// This null check and the missing-field check in DeserializeFields_Static enforce the
			// same rule from both directions: tag 1 must exist on the wire.
			if (message.CanTransportTimeBomb == null)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(TimeBombTransporterSnapshot), 1, "CanTransportTimeBomb");
			// The writer receives the nested message's complete encoded bytes. The reader later
			// hands exactly that byte range back to the nested deserializer.
			__writer.WriteBytes(1, ChangableBooleanProperty_Serializer.Serialize_Static(message.CanTransportTimeBomb));
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((Brivabex.Protocol.Battle.TimeBombTransporterSnapshot)message);
		}

		public byte[] Serialize(Brivabex.Protocol.Battle.TimeBombTransporterSnapshot message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			// The explicit interface method casts the object. A value of another type throws
			// InvalidCastException before any bytes are written.
			return Serialize_Static((Brivabex.Protocol.Battle.TimeBombTransporterSnapshot)message);
		}

		public static void DeserializeFields_Static(Brivabex.Protocol.Battle.TimeBombTransporterSnapshot message, ProtoSharp.ProtoReader reader)
		{
			// The presence flag starts false and changes only in case 1, so the result of the
			// final check depends entirely on whether that case ran.
			bool __i_CanTransportTimeBomb__ = false;
			foreach (ProtoFieldReader __fieldReader in reader)
			{
				switch (__fieldReader.Tag)
				{
				case 1:
					// ToBytesRef yields the buffer, offset and length of this field's payload.
					// These values are passed straight to the nested deserializer without copying
					// them here.
					ProtoSharp.ProtoBufferRef __c_CanTransportTimeBomb__ = __fieldReader.ToBytesRef();
					message.CanTransportTimeBomb = ChangableBooleanProperty_Serializer.Deserialize_Static(__c_CanTransportTimeBomb__.Buffer, __c_CanTransportTimeBomb__.Start, __c_CanTransportTimeBomb__.Length);
					__i_CanTransportTimeBomb__ = true;
					break;
				}
			}
			// Any input that lacks tag 1, such as one made only of unknown tags, throws here after
			// the loop ends.
			if (!__i_CanTransportTimeBomb__)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(TimeBombTransporterSnapshot), 1, "CanTransportTimeBomb");
		}

		public static TimeBombTransporterSnapshot Deserialize_Static(byte[] buffer, int start, int length)
		{
			// A zero length is rejected here even when the buffer itself is non-empty.
			if (buffer == null || buffer.Length == 0 || length == 0)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(TimeBombTransporterSnapshot), 1, "CanTransportTimeBomb");
			// Start must index an existing byte. In a 4-byte buffer, start 4 throws even though
			// the length check that follows would otherwise catch it.
			if (start < 0 || start >= buffer.Length)
				throw new System.ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length)
				throw new System.ArgumentOutOfRangeException("length");
			TimeBombTransporterSnapshot __result__ = new TimeBombTransporterSnapshot();
			ProtoSharp.ProtoReader __reader__ = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(__result__, __reader__);
			return __result__;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public TimeBombTransporterSnapshot Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public TimeBombTransporterSnapshot Deserialize(byte[] buffer)
		{
			// Passing length 0 for a null buffer sends it into the first check of
			// Deserialize_Static, which throws the missing-field exception.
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
