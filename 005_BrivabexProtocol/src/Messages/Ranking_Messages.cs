/*
 * Converts the two ranking query messages to and from a tagged binary form using ProtoSharp's
 * ProtoWriter and ProtoReader. Serialize_Static writes each field under its tag number, and nested
 * RankingsUid values are stored as byte blobs produced by RankingsUid_Serializer. On read,
 * DeserializeFields_Static walks the fields, dispatches on the tag, and only checks required
 * fields after the loop. Every instance and interface method forwards to the static methods.
 * Deserialize_Static validates the buffer range before it fills a newly constructed message. A
 * null or empty buffer is reported as a missing first required field, not as an argument error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Brivabex.Protocol.Rankings;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages {
	//>-------------------------------------------------------------------------
	public class QueryWorldRanking_Serializer : IProtoSerializer<QueryWorldRanking> {

		/// <summary>
		/// Shared stateless instance for callers that need an IProtoSerializer object; all its work
		/// is done by the static methods.
		/// </summary>
		public static readonly QueryWorldRanking_Serializer Instance = new QueryWorldRanking_Serializer();

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		/// <summary>
		/// Fixed identifier returned through MetaId; it must stay stable so that type lookups by id
		/// keep matching.
		/// </summary>
		public static readonly Guid MetaId_Static = new Guid(new byte[] {
			0xa8,0xd1,0x17,0x55,0x5d,0x2d,0x34,0x8f,0x89,0x3b,0xbb,0xc2,0x68,0x20,0x64,0x1d
		});

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		/// <summary>
		/// Both metadata members are null for this serializer, so interface callers reading
		/// MetaData or ReferenceMetaProviders get null.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		
		#region Serializers
		public static byte[] Serialize_Static(QueryWorldRanking message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoWriter();
			// UserId is a non-nullable value, so it is always written, even when it is 0; this is
			// what lets the reader's required-field check pass for any message written here.
			writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.Variant);
			// A null RankingUids array writes nothing. Otherwise each element becomes its own
			// tag-2 entry, in array order. A null element throws ProtoNullValueException partway
			// through, and the partly filled writer is dropped.
			if (message.RankingUids != null) {
				foreach (Brivabex.Protocol.Rankings.RankingsUid __item in message.RankingUids) {
					if (__item == null) {
						throw new ProtoNullValueException();
					}
					byte[] buffer = Brivabex.Protocol.Rankings.RankingsUid_Serializer.Serialize_Static(__item);
					writer.WriteBytes(2, buffer);
				}
			}
			return writer.ToBytesBuffer();
		}

		/// <summary>
		/// The cast throws InvalidCastException for a wrong type; a null passes the cast and then
		/// fails with ArgumentNullException.
		/// </summary>
		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((QueryWorldRanking)message);
		}

		/// <summary>
		/// Serialize the given message to a byte buffer.
		/// </summary>
		public byte[] Serialize(QueryWorldRanking message) {
			return Serialize_Static(message);
		}
		
		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((QueryWorldRanking)message);
		}
		#endregion

		#region Deserializers
		public static void DeserializeFields_Static(QueryWorldRanking message, ProtoReader reader) {
			Boolean __Has_UserId = false;
			// Items are gathered in a list and copied to an array after the loop, so the result
			// always has a non-null array. A message written with a null RankingUids therefore
			// reads back with an empty array.
			ICollection<Brivabex.Protocol.Rankings.RankingsUid> __list_RankingUids = new List<Brivabex.Protocol.Rankings.RankingsUid>();
			foreach (var __field in reader) {
				// Tags not listed in the switch are ignored; if tag 1 appears twice, the last
				// value wins.
				switch ((Int32)__field.Tag) {
				case 1:
					message.UserId = __field.ToUInt64(ProtoFieldEncoding.Variant);
					__Has_UserId = true;
					break;
				case 2:
					{
						var __subBuffer = __field.ToBytesRef();
						var __item = Brivabex.Protocol.Rankings.RankingsUid_Serializer.Deserialize_Static(__subBuffer.Buffer, __subBuffer.Start, __subBuffer.Length);
						__list_RankingUids.Add(__item);
					}
					break;
				}
			}
			// Fields may arrive in any order, so presence can only be judged after every field has
			// been read.
			if (!__Has_UserId) {
				throw new ProtoMissingRequiredFieldException(typeof(QueryWorldRanking), 1, "UserId");
			}
			message.RankingUids = __list_RankingUids.ToArray();
		}

		public static QueryWorldRanking Deserialize_Static(byte[] buffer, int start, int length) {
			// A null buffer or zero length is reported as a missing UserId. This check runs before
			// the start check, so start 99 with length 0 still gives this exception.
			if (buffer == null || (buffer.Length == 0 || length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(QueryWorldRanking), 1, "UserId");
			}
			if (start < 0 || (start >= buffer.Length)) {
				throw new ArgumentOutOfRangeException("start");
			}
			// For example, with a 10-byte buffer, start 4 and length 7 give 11 > 10 and throw for
			// "length".
			if (length < 0 || (start + length > buffer.Length)) {
				throw new ArgumentOutOfRangeException("length");
			}
			QueryWorldRanking message = new QueryWorldRanking();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Deserialize an instance of <see cref="QueryWorldRanking"/> from the given byte buffer.
		/// </summary>
		public QueryWorldRanking Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}
		
		/// <summary>
		/// Deserialize an instance of <see cref="QueryWorldRanking"/> from the given byte buffer.
		/// </summary>
		public QueryWorldRanking Deserialize(byte[] buffer) {
			// Routing null through Deserialize_Static gives the same missing-field exception as an
			// empty buffer, not a NullReferenceException.
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}
		
		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
		#endregion
	} // class QueryWorldRanking_Serializer

	//>-------------------------------------------------------------------------
	public class QueryWorldRankings_Serializer : IProtoSerializer<QueryWorldRankings> {

		public static readonly QueryWorldRankings_Serializer Instance = new QueryWorldRankings_Serializer();

		public Guid MetaId {
			get { return MetaId_Static; }
		}

		public static readonly Guid MetaId_Static = new Guid(new byte[] {
			0x7b,0xe9,0x21,0x62,0x49,0x67,0x37,0x6e,0xbf,0xc7,0xfb,0x4c,0xe4,0xf0,0x55,0x3d
		});

		public byte[] MetaData {
			get { return MetaData_Static; }
		}

		public static readonly byte[] MetaData_Static = null;

		public IProtoMetaProvider[] ReferenceMetaProviders {
			get { return ReferenceMetaProviders_Static; }
		}

		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
		
		#region Serializers
		public static byte[] Serialize_Static(QueryWorldRankings message) {
			if (message == null) {
				throw new ArgumentNullException("message");
			}
			var writer = new ProtoWriter();
			// RankingsUid is required and is checked before any bytes are written.
			if (message.RankingsUid == null) {
				throw new ProtoMissingRequiredFieldException(typeof(QueryWorldRankings), 1, "RankingsUid");
			}
			{
				byte[] buffer = Brivabex.Protocol.Rankings.RankingsUid_Serializer.Serialize_Static(message.RankingsUid);
				writer.WriteBytes(1, buffer);
			}
			// The reader decodes tag 2 with the same Fixed32 encoding, so the two sides must
			// change together.
			writer.WriteUInt32(2, message.TopCount, ProtoFieldEncoding.Fixed32);
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((QueryWorldRankings)message);
		}

		/// <summary>
		/// Serialize the given message to a byte buffer.
		/// </summary>
		public byte[] Serialize(QueryWorldRankings message) {
			return Serialize_Static(message);
		}
		
		byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((QueryWorldRankings)message);
		}
		#endregion

		#region Deserializers
		public static void DeserializeFields_Static(QueryWorldRankings message, ProtoReader reader) {
			Boolean __Has_RankingsUid = false;
			Boolean __Has_TopCount = false;
			foreach (var __field in reader) {
				switch ((Int32)__field.Tag) {
				case 1:
					{
						var __subBuffer = __field.ToBytesRef();
						message.RankingsUid = Brivabex.Protocol.Rankings.RankingsUid_Serializer.Deserialize_Static(__subBuffer.Buffer, __subBuffer.Start, __subBuffer.Length);
						__Has_RankingsUid = true;
					}
					break;
				case 2:
					message.TopCount = __field.ToUInt32(ProtoFieldEncoding.Fixed32);
					__Has_TopCount = true;
					break;
				}
			}
			// RankingsUid is checked first, so when both fields are absent only RankingsUid is
			// reported.
			if (!__Has_RankingsUid) {
				throw new ProtoMissingRequiredFieldException(typeof(QueryWorldRankings), 1, "RankingsUid");
			}
			if (!__Has_TopCount) {
				throw new ProtoMissingRequiredFieldException(typeof(QueryWorldRankings), 2, "TopCount");
			}
		}

		public static QueryWorldRankings Deserialize_Static(byte[] buffer, int start, int length) {
			// An empty buffer is reported as missing RankingsUid, the first required field.
			if (buffer == null || (buffer.Length == 0 || length == 0)) {
				throw new ProtoMissingRequiredFieldException(typeof(QueryWorldRankings), 1, "RankingsUid");
			}
			if (start < 0 || (start >= buffer.Length)) {
				throw new ArgumentOutOfRangeException("start");
			}
			if (length < 0 || (start + length > buffer.Length)) {
				throw new ArgumentOutOfRangeException("length");
			}
			QueryWorldRankings message = new QueryWorldRankings();
			var reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}

		/// <summary>
		/// Deserialize an instance of <see cref="QueryWorldRankings"/> from the given byte buffer.
		/// </summary>
		public QueryWorldRankings Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}
		
		/// <summary>
		/// Deserialize an instance of <see cref="QueryWorldRankings"/> from the given byte buffer.
		/// </summary>
		public QueryWorldRankings Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}

		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}
		
		object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
		}
		#endregion
	} // class QueryWorldRankings_Serializer

} // namespace Brivabex.Protocol.Messages
