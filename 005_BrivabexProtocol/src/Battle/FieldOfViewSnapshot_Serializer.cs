/*
 * Converts a FieldOfViewSnapshot to and from ProtoSharp bytes. The message carries one required
 * field, Radius, which is itself a nested message encoded by ChangableFloatProperty_Serializer.
 * Writing rejects a null Radius and stores its encoded bytes under tag 1. Reading validates the
 * buffer range, creates a fresh snapshot and lets DeserializeFields_Static scan the tags and
 * confirm that tag 1 appeared. The instance methods and object-typed overloads forward to this
 * static pair.
 */
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{


	public class FieldOfViewSnapshot_Serializer : ProtoSharp.IProtoSerializer<FieldOfViewSnapshot>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider {

		public static readonly FieldOfViewSnapshot_Serializer Instance = new FieldOfViewSnapshot_Serializer();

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
		public static readonly System.Guid MetaId_Static = new System.Guid("adfc2c3c-0e1b-32e0-91dd-c317c920e304");
		public static readonly byte[] MetaData_Static = null;
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public static byte[] Serialize_Static(Brivabex.Protocol.Battle.FieldOfViewSnapshot message)
		{
			if (message == null)
				throw new System.ArgumentNullException("message");
			ProtoSharp.ProtoWriter __writer = new ProtoSharp.ProtoWriter();
			// Radius is required, so a null value throws with its tag and name here. This stops
			// the writer from producing bytes that the reader below would reject.
			if (message.Radius == null)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FieldOfViewSnapshot), 1, "Radius");
			// Radius uses the float-property serializer, unlike the boolean-property fields of the
			// neighbouring snapshot messages.
			__writer.WriteBytes(1, ChangableFloatProperty_Serializer.Serialize_Static(message.Radius));
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((Brivabex.Protocol.Battle.FieldOfViewSnapshot)message);
		}

		public byte[] Serialize(Brivabex.Protocol.Battle.FieldOfViewSnapshot message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((Brivabex.Protocol.Battle.FieldOfViewSnapshot)message);
		}

		public static void DeserializeFields_Static(Brivabex.Protocol.Battle.FieldOfViewSnapshot message, ProtoSharp.ProtoReader reader)
		{
			// Only tag 1 is tracked. Any other tag is passed over by the switch without error.
			bool __i_Radius__ = false;
			foreach (ProtoFieldReader __fieldReader in reader)
			{
				switch (__fieldReader.Tag)
				{
				case 1:
					ProtoSharp.ProtoBufferRef __c_Radius__ = __fieldReader.ToBytesRef();
					message.Radius = ChangableFloatProperty_Serializer.Deserialize_Static(__c_Radius__.Buffer, __c_Radius__.Start, __c_Radius__.Length);
					__i_Radius__ = true;
					break;
				}
			}
			// Input that ends without tag 1 throws here, including input that holds only
			// unrecognised tags.
			if (!__i_Radius__)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FieldOfViewSnapshot), 1, "Radius");
		}

		public static FieldOfViewSnapshot Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Radius is the only required field, so null or empty input is reported with its tag
			// and name before the range checks run.
			if (buffer == null || buffer.Length == 0 || length == 0)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(FieldOfViewSnapshot), 1, "Radius");
			// Together the two range checks require 0 <= start < buffer.Length and start + length
			// <= buffer.Length. For example, a 10-byte buffer accepts start 4 with length 6, but
			// not with length 7.
			if (start < 0 || start >= buffer.Length)
				throw new System.ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length)
				throw new System.ArgumentOutOfRangeException("length");
			FieldOfViewSnapshot __result__ = new FieldOfViewSnapshot();
			ProtoSharp.ProtoReader __reader__ = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(__result__, __reader__);
			return __result__;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public FieldOfViewSnapshot Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public FieldOfViewSnapshot Deserialize(byte[] buffer)
		{
			// A null buffer is forwarded with length 0, so it reaches the missing-field branch
			// instead of having its Length read.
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
