/*
 * Converts an IconProcessStatusChangedEvent to tagged binary fields and back. Serialize_Static
 * first embeds the Event base fields as nested bytes under tag 127. It then writes R as tag 1 and
 * ProcessStatus as tag 2, both as ZigZag integers. Deserialize_Static checks the buffer range,
 * creates an empty message and passes it to DeserializeFields_Static. That method reads tags in
 * any order, routes tag 127 to Event_Serializer and throws if tag 1 or 2 never appeared. The
 * instance, object-typed and explicit interface members all forward to these static methods.
 */
using Brivabex.Protocol.EventSourcing;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// Event for updating IconStatus
	/// </summary>
	public class IconProcessStatusChangedEvent_Serializer : IProtoSerializer<IconProcessStatusChangedEvent>, IProtoSerializer, IProtoMetaProvider
	{
		/// <summary>
		/// One shared instance is enough because the class keeps no per-call state; every member
		/// reads only static members.
		/// </summary>
		public static readonly IconProcessStatusChangedEvent_Serializer Instance = new IconProcessStatusChangedEvent_Serializer();
		public byte[] Serialize(IconProcessStatusChangedEvent message) { return Serialize_Static(message); }
		public IconProcessStatusChangedEvent Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		/// <summary>
		/// A null buffer is not rejected here but forwarded as (null, 0, 0), so it ends in the
		/// missing-R exception from Deserialize_Static rather than an ArgumentNullException.
		/// </summary>
		public IconProcessStatusChangedEvent Deserialize(byte[] buffer) { if (null == buffer) return Deserialize_Static(null, 0, 0); else return Deserialize_Static(buffer, 0, unchecked(buffer.Length)); }


		public Guid MetaId { get { return MetaId_Static; } }
		public byte[] MetaData { get { return MetaData_Static; } }
		public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

		public static readonly Guid MetaId_Static = new Guid("6bafc814-00de-33a0-bd78-1504c9b38c99");
		/// <summary>
		/// No metadata bytes and no referenced providers are supplied, so MetaData and
		/// ReferenceMetaProviders return null.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;


		public static byte[] Serialize_Static(IconProcessStatusChangedEvent message)
		{
			if (message == null) throw new ArgumentNullException("message");


			ProtoWriter __writer = new ProtoWriter();
			// The base Event fields travel as one nested bytes field at tag 127, written before
			// the subclass fields; DeserializeFields_Static reverses this through
			// Event_Serializer.
			__writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
			// The enum is cast to int and ZigZag-encoded, which maps 0, -1, 1 to 0, 1, 2, so
			// Result.Error (1) goes out as 2; the tag 1 reader uses the same setting.
			__writer.WriteInt32(1, unchecked((int)message.R), ProtoFieldEncoding.ZigZag);
			__writer.WriteInt32(2, unchecked((int)message.ProcessStatus), ProtoFieldEncoding.ZigZag);
			return __writer.ToBytesBuffer();
		}
		public static byte[] SerializeObject_Static(object message) { return Serialize_Static((IconProcessStatusChangedEvent)message); }
		byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((IconProcessStatusChangedEvent)message); }


		public static void DeserializeFields_Static(IconProcessStatusChangedEvent message, ProtoReader reader)
		{
			bool __is_IconProcessStatusChangedEvent_R = false;
			bool __is_IconProcessStatusChangedEvent_ProcessStatus = false;
			// Tags may arrive in any order; a repeated tag overwrites the earlier value, and tags
			// not listed in the switch are ignored here.
			foreach (var __field_info in reader)
			{
				switch (__field_info.Tag)
				{
					case 1: // IconProcessStatusChangedEvent.R
						// No range check is made, so an integer outside Result is kept as an
						// undefined enum value.
						message.R = (IconProcessStatusChangedEvent.Result)__field_info.ToInt32(ProtoFieldEncoding.ZigZag);
						__is_IconProcessStatusChangedEvent_R = true;
						break;
					case 2: // IconProcessStatusChangedEvent.ProcessStatus
						message.ProcessStatus = (IconStatus)__field_info.ToInt32(ProtoFieldEncoding.ZigZag);
						__is_IconProcessStatusChangedEvent_ProcessStatus = true;
						break;
					case 127: // IconProcessStatusChangedEvent.Event
						{
							var __reader_IconProcessStatusChangedEvent_Event= __field_info.ToBytesRef();
							// An empty nested payload is skipped, leaving the base Event fields at
							// their defaults.
							if (__reader_IconProcessStatusChangedEvent_Event.Length > 0)
							{
								var _reader = new ProtoReader(__reader_IconProcessStatusChangedEvent_Event.Buffer, __reader_IconProcessStatusChangedEvent_Event.Start, __reader_IconProcessStatusChangedEvent_Event.Length);
								Event_Serializer.DeserializeFields_Static(message, _reader);
							}
						}
						break;
				}
			}
			// Presence is judged by the flags, not by value, because 0 (Success) is a legal value;
			// the first missing field in tag order is the one reported.
			if (!__is_IconProcessStatusChangedEvent_R)
			{
				throw new ProtoMissingRequiredFieldException(typeof(IconProcessStatusChangedEvent), 1, "R");
			}
			if (!__is_IconProcessStatusChangedEvent_ProcessStatus)
			{
				throw new ProtoMissingRequiredFieldException(typeof(IconProcessStatusChangedEvent), 2, "ProcessStatus");
			}
		}


		public static IconProcessStatusChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
		{
			// A null or empty buffer, or a zero length, is reported as a missing R field rather
			// than as an argument error.
			if (null == buffer || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(IconProcessStatusChangedEvent), 1, "R");
			if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
			if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
			var message = new IconProcessStatusChangedEvent();
			ProtoReader reader = new ProtoReader(buffer, start, length);
			DeserializeFields_Static(message, reader);
			return message;
		}
		public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
		object IProtoSerializer.Deserialize(byte[] buffer) { if (null == buffer) return Deserialize_Static(null, 0, 0); else return Deserialize_Static(buffer, 0, unchecked(buffer.Length)); }


	}
}
