/*
 * Converts a ThumbnailsGeneratedEvent, a result code plus an IconStatus, to tagged binary fields
 * and back. Serialize_Static puts the Event base fields in a nested bytes field at tag 127, then
 * writes R at tag 1 and ProcessStatus at tag 2 as ZigZag integers. Deserialize_Static validates
 * the range, creates an empty event and fills it through DeserializeFields_Static. That method
 * takes tags in any order, delegates tag 127 to Event_Serializer and requires both tags 1 and 2.
 * The generic, object-typed and explicit interface members forward to the static methods.
 */
using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// Processor's IconsGeneratedEvent 
	/// </summary>
	public class ThumbnailsGeneratedEvent_Serializer : IProtoSerializer<ThumbnailsGeneratedEvent>, IProtoSerializer, IProtoMetaProvider
	{
		/// <summary>
		/// Stateless, so one instance serves all callers.
		/// </summary>
		public static readonly ThumbnailsGeneratedEvent_Serializer Instance = new ThumbnailsGeneratedEvent_Serializer();
		public byte[] Serialize(ThumbnailsGeneratedEvent message) { return Serialize_Static(message); }
		public ThumbnailsGeneratedEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		public ThumbnailsGeneratedEvent Deserialize(byte[] buffer) { if (null == buffer) return Deserialize_Static(null, 0, 0); else return Deserialize_Static(buffer, 0, unchecked(buffer.Length)); }


		public Guid MetaId { get { return MetaId_Static; } }
		public byte[] MetaData { get { return MetaData_Static; } }
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static readonly Guid MetaId_Static = new Guid("df748fa6-5f98-3ec2-984c-74894608f699");
		public static readonly byte[] MetaData_Static = null;
		/// <summary>
		/// This type supplies no metadata bytes and no referenced providers.
		/// </summary>
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;


		public static byte[] Serialize_Static(ThumbnailsGeneratedEvent message)
		{
			// The object overloads cast before calling here, so a null object also ends in this
			// exception, while an object of another type throws InvalidCastException at the cast.
			if (message == null) throw new ArgumentNullException("message");


			ProtoWriter __writer = new ProtoWriter();
			__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
			// ZigZag maps 0, -1, 1 to 0, 1, 2, so Result.Error (1) is written as 2; the reader
			// decodes with the same setting.
			__writer.WriteInt32(1, unchecked((int)message.R), ProtoFieldEncoding.ZigZag);
			__writer.WriteInt32(2, unchecked((int)message.ProcessStatus), ProtoFieldEncoding.ZigZag);
			return __writer.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message) { return Serialize_Static((ThumbnailsGeneratedEvent)message); }
		byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((ThumbnailsGeneratedEvent)message); }


		public static void DeserializeFields_Static(ThumbnailsGeneratedEvent message, ProtoReader reader)
		{
			bool __is_ThumbnailsGeneratedEvent_R = false;
			bool __is_ThumbnailsGeneratedEvent_ProcessStatus = false;
			foreach (var __field_info in reader)
			{
				switch (__field_info.Tag)
				{
					case 1: // ThumbnailsGeneratedEvent.R
						message.R = (ThumbnailsGeneratedEvent.Result)__field_info.ToInt32(ProtoFieldEncoding.ZigZag);
						__is_ThumbnailsGeneratedEvent_R = true;
						break;
					case 2: // ThumbnailsGeneratedEvent.ProcessStatus
						// The int is cast to IconStatus without checking that it is a defined
						// member.
						message.ProcessStatus = (IconStatus)__field_info.ToInt32(ProtoFieldEncoding.ZigZag);
						__is_ThumbnailsGeneratedEvent_ProcessStatus = true;
						break;
					case 127: // ThumbnailsGeneratedEvent.Event
						{
							var __reader_ThumbnailsGeneratedEvent_Event= __field_info.ToBytesRef();
							// An empty nested payload is skipped, leaving the base Event fields at
							// their defaults.
							if (__reader_ThumbnailsGeneratedEvent_Event.Length > 0)
							{
								var _reader = new ProtoReader(__reader_ThumbnailsGeneratedEvent_Event.Buffer, __reader_ThumbnailsGeneratedEvent_Event.Start, __reader_ThumbnailsGeneratedEvent_Event.Length);
								Event_Serializer.DeserializeFields_Static(message, _reader);
							}
						}
						break;
				}
			}
			// Flags rather than values decide presence, because Success is 0; if both fields are
			// missing, the error names tag 1.
			if (!__is_ThumbnailsGeneratedEvent_R)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ThumbnailsGeneratedEvent), 1, "R");
			}
			if (!__is_ThumbnailsGeneratedEvent_ProcessStatus)
			{
				throw new ProtoMissingRequiredFieldException(typeof(ThumbnailsGeneratedEvent), 2, "ProcessStatus");
			}
		}


		public static ThumbnailsGeneratedEvent Deserialize_Static(byte[] buffer, int start, int length)
		{
			// Null or empty input, or a zero length, is reported as missing R rather than as an
			// argument error.
			if (null == buffer || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(ThumbnailsGeneratedEvent), 1, "R");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new ThumbnailsGeneratedEvent();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		object IProtoSerializer.Deserialize(byte[] buffer) { if (null == buffer) return Deserialize_Static(null, 0, 0); else return Deserialize_Static(buffer, 0, unchecked(buffer.Length)); }


	}
}
