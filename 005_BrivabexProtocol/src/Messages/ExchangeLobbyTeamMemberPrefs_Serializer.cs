/*
 * Converts an ExchangeLobbyTeamMemberPrefs message to and from ProtoSharp's tagged fields. Its
 * only content is the Members array, written as repeated nested byte fields under tag 1.
 * ChangeLobbyTeamMemberPrefs_TeamSlot_Serializer encodes and decodes each entry, so this class
 * only frames the entries and collects them. The static methods do the work; the instance and
 * interface methods forward to them, and the static Instance gives callers one shared serializer
 * object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;

namespace Brivabex.Protocol.Messages
{
	public class ExchangeLobbyTeamMemberPrefs_Serializer : IProtoSerializer<ExchangeLobbyTeamMemberPrefs>, IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
	{
		public static readonly ExchangeLobbyTeamMemberPrefs_Serializer Instance = new ExchangeLobbyTeamMemberPrefs_Serializer();

		public static readonly System.Guid MetaId_Static = new Guid("ddb7992e-a115-3a35-8806-410c7af63eed");
		public static readonly byte[] MetaData_Static = null;
		public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

		public Guid MetaId
		{
			get { return MetaId_Static; }
		}

		public byte[] MetaData
		{
			get { return MetaData_Static; }
		}

		public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
		{
			get { return ReferenceMetaProviders_Static; }
		}

		/// <summary>
		/// Writes one tag-1 field per member, in array order. A null Members array writes no fields
		/// at all. A null element throws ProtoNullValueException instead of being skipped.
		/// </summary>
		public static byte[] Serialize_Static(ExchangeLobbyTeamMemberPrefs message)
		{
			if (message == null)
				throw new ArgumentNullException("message");
			var __writer = new ProtoWriter();
			if (message.Members != null)
			{
				foreach (var x in message.Members)
				{
					if (x == null) throw new ProtoNullValueException();
					__writer.WriteBytes(1, ChangeLobbyTeamMemberPrefs_TeamSlot_Serializer.Serialize_Static(x));
				}
			}
			return __writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message)
		{
			return Serialize_Static((ExchangeLobbyTeamMemberPrefs)message);
		}

		public byte[] Serialize(ExchangeLobbyTeamMemberPrefs message)
		{
			return Serialize_Static(message);
		}

		/// <summary>
		/// A null object casts to null and then reaches the ArgumentNullException check. An object
		/// of another type throws InvalidCastException at the cast.
		/// </summary>
		byte[] IProtoSerializer.Serialize(object message)
		{
			return Serialize_Static((ExchangeLobbyTeamMemberPrefs)message);
		}

		/// <summary>
		/// Gathers every tag-1 entry into a list and skips all other tags. It then always assigns
		/// an array, so after this method runs Members is never null; it is empty when no entry was
		/// read.
		/// </summary>
		public static void DeserializeFields_Static(ExchangeLobbyTeamMemberPrefs message, ProtoReader reader)
		{
			System.Collections.Generic.ICollection<ChangeLobbyTeamMemberPrefs.TeamSlot> __MembersValues = new System.Collections.Generic.List<ChangeLobbyTeamMemberPrefs.TeamSlot>();
			foreach (var __item in reader)
			{
				switch (__item.Tag)
				{
					case 1:
						{
							var __value = __item.ToBytesRef();
							__MembersValues.Add(ChangeLobbyTeamMemberPrefs_TeamSlot_Serializer.Deserialize_Static(__value.Buffer, __value.Start, __value.Length));
						}
						break;
				}
			}
			message.Members = __MembersValues.ToArray();
		}

		public static ExchangeLobbyTeamMemberPrefs Deserialize_Static(byte[] buffer, int start, int length)
		{
			// This message has no required field, so empty input is not an error here. A null or
			// empty buffer, or a zero length, returns a fresh message without running
			// DeserializeFields_Static, so Members keeps whatever the constructor sets.
			if (buffer == null || buffer.Length == 0 || length == 0) return new ExchangeLobbyTeamMemberPrefs();
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			// For a 10-byte buffer, start 4 with length 6 reads the last six bytes; length 7 would
			// run past the end and throws.
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new ExchangeLobbyTeamMemberPrefs();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ExchangeLobbyTeamMemberPrefs Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		public ExchangeLobbyTeamMemberPrefs Deserialize(byte[] buffer)
		{
			// A null buffer takes the empty-input path and yields an empty message rather than an
			// exception.
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
		{
			return Deserialize_Static(buffer, start, length);
		}

		object IProtoSerializer.Deserialize(byte[] buffer)
		{
			if (buffer == null) return Deserialize_Static(null, 0, 0);
			return Deserialize_Static(buffer, 0, buffer.Length);
		}
	}
}
