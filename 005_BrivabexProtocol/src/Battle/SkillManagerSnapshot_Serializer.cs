/*
 * Converts a SkillManagerSnapshot to and from ProtoSharp bytes. The snapshot holds one required
 * nested field, CanUseSkill, encoded by ChangableBooleanProperty_Serializer under tag 1.
 * Serialize_Static checks for a null message and a null CanUseSkill, then wraps the nested bytes.
 * Deserialize_Static validates start and length, creates an empty snapshot and fills it through
 * DeserializeFields_Static, which throws if tag 1 never appears. All other members are thin
 * forwards to these static methods.
 */
using System;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{


	public class SkillManagerSnapshot_Serializer : ProtoSharp.IProtoSerializer<SkillManagerSnapshot>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider {

		/// <summary>
		/// The class has no instance fields, so this single shared object can serve any caller that
		/// needs the generic or non-generic ProtoSharp interface.
		/// </summary>
		public static readonly SkillManagerSnapshot_Serializer Instance = new SkillManagerSnapshot_Serializer();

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
		public static readonly System.Guid MetaId_Static = new System.Guid("cf52fb96-cbd9-3475-bb22-e6ede619021a");
		public static readonly byte[] MetaData_Static = null;
		public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public static byte[] Serialize_Static(Brivabex.Protocol.Battle.SkillManagerSnapshot message)
		{
			if (message == null)
				throw new System.ArgumentNullException("message");
			ProtoSharp.ProtoWriter __writer = new ProtoSharp.ProtoWriter();
			// The message itself is checked first and CanUseSkill second. A null message therefore
			// gives ArgumentNullException rather than the missing-field exception.
			if (message.CanUseSkill == null)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(SkillManagerSnapshot), 1, "CanUseSkill");
			__writer.WriteBytes(1, ChangableBooleanProperty_Serializer.Serialize_Static(message.CanUseSkill));
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			// The cast throws InvalidCastException for an object of another type. A null argument
			// passes the cast and is then rejected by Serialize_Static.
			return Serialize_Static((Brivabex.Protocol.Battle.SkillManagerSnapshot)message);
		}

		public byte[] Serialize(Brivabex.Protocol.Battle.SkillManagerSnapshot message)
		{
			return Serialize_Static(message);
		}

		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((Brivabex.Protocol.Battle.SkillManagerSnapshot)message);
		}

		public static void DeserializeFields_Static(Brivabex.Protocol.Battle.SkillManagerSnapshot message, ProtoSharp.ProtoReader reader)
		{
			// Set only when tag 1 is decoded, this flag is the sole record of presence, because
			// the object is created without CanUseSkill.
			bool __i_CanUseSkill__ = false;
			foreach (ProtoFieldReader __fieldReader in reader)
			{
				switch (__fieldReader.Tag)
				{
				case 1:
					ProtoSharp.ProtoBufferRef __c_CanUseSkill__ = __fieldReader.ToBytesRef();
					// The start and length from the bytes reference limit decoding to the nested
					// message's own bytes within the reader's buffer.
					message.CanUseSkill = ChangableBooleanProperty_Serializer.Deserialize_Static(__c_CanUseSkill__.Buffer, __c_CanUseSkill__.Start, __c_CanUseSkill__.Length);
					__i_CanUseSkill__ = true;
					break;
				}
			}
			// The required-field check happens only after every tag has been read, so a missing
			// CanUseSkill is detected at the end of the input.
			if (!__i_CanUseSkill__)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(SkillManagerSnapshot), 1, "CanUseSkill");
		}

		public static SkillManagerSnapshot Deserialize_Static(byte[] buffer, int start, int length)
		{
			// An empty span is rejected before any object is built, using the same exception that
			// a missing tag 1 would cause.
			if (buffer == null || buffer.Length == 0 || length == 0)
				throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(SkillManagerSnapshot), 1, "CanUseSkill");
			if (start < 0 || start >= buffer.Length)
				throw new System.ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length)
				throw new System.ArgumentOutOfRangeException("length");
			// The result is created only after all argument checks pass, and it is returned only
			// if DeserializeFields_Static completes without throwing.
			SkillManagerSnapshot __result__ = new SkillManagerSnapshot();
			ProtoSharp.ProtoReader __reader__ = new ProtoSharp.ProtoReader(buffer, start, length);
			DeserializeFields_Static(__result__, __reader__);
			return __result__;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public SkillManagerSnapshot Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public SkillManagerSnapshot Deserialize(byte[] buffer)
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
