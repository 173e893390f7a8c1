using System;
using System.Linq;


using ProtoSharp;
using ProtoSharp.Inspection;

using Brivabex.Protocol;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Messages {
	/// <summary>
	/// Serializer for WorldInvitationSentEvent.
	/// </summary>
    public class WorldInvitationSentEvent_Serializer : IProtoSerializer<WorldInvitationSentEvent>, IProtoSerializer, IProtoMetaProvider {
		
		// for shared-instance only.
        /// <summary>
        /// Serializer instance.
        /// </summary>
        public static readonly WorldInvitationSentEvent_Serializer Instance = 
			new WorldInvitationSentEvent_Serializer();
		
		/// <summary>
		/// Gets the MetaId.
		/// </summary>
        public Guid MetaId { 
			get { return MetaId_Static; }
		}

        /// <summary>
        /// MetaId.
		/// Required as a separate Static field for access without instantiation.
        /// </summary>
        public static readonly Guid MetaId_Static = 
			new Guid("b2b318ce-ba98-3c23-895d-c960380b4c4b");

		/// <summary>
		/// Gets the MetaData.
		/// </summary>
        public byte[] MetaData { 
			get { return MetaData_Static; }
		}

        /// <summary>
        /// MetaData.
		/// Required as a separate Static field for access without instantiation.
        /// </summary>
        public static readonly byte[] MetaData_Static = 
			null;

		// ReferenceMetaProviders.
        /// <summary>
        /// Gets the ReferenceMetaProviders.
        /// </summary>
        public IProtoMetaProvider[] ReferenceMetaProviders {
            get { return ReferenceMetaProviders_Static; }
        }

		/// <summary>
		/// Static placeholder for ReferenceMetaProviders.
		/// Required as a separate Static field for access without instantiation.
		/// </summary>
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static =
			null;

		// Serializers.

		/// <summary>
		/// Serializes the given message instance.
		/// </summary>
		public static byte[] Serialize_Static(WorldInvitationSentEvent message) {

			// check input.
			if (message == null) {
				throw new ArgumentNullException("message");
			}

            // create writer & output.
			ProtoWriter writer = new ProtoWriter();

			// write current event.
			writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));

						// write fields: r
            writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.VarInt);

			// return.
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((WorldInvitationSentEvent)message);
		}

        byte[] IProtoSerializer.Serialize(object message) {
			// Casting throws for a different type. A null reaches the ArgumentNullException.
			return Serialize_Static((WorldInvitationSentEvent)message);
		}

        public byte[] Serialize(WorldInvitationSentEvent message) {
			return Serialize_Static(message);
        }


		// deserializers.

		/// <summary>
		/// Deserializers the message fields from the given protobuffer reader.
		/// </summary>
		public static void DeserializeFields_Static(WorldInvitationSentEvent message, ProtoReader reader) {

            // init fields read status.
            bool rRead = false;
            
			// for each field from reader.
			foreach (ProtoFieldReader fieldReader in reader) {
				
				// check by tag.
				switch (fieldReader.Tag) {
					// Tag 127 carries the inherited Event fields as one length-prefixed blob.
					case 127: { // ExtensionField for: Event

						// get as buffer ref.
						ProtoBufferRef buffer = fieldReader.ToBytesRef();
						
						// only if has length.
						if (buffer.Length > 0) {
							
							// wrap a reader over the buffer.
							ProtoReader subReader = new ProtoReader(buffer.Buffer, buffer.Start, buffer.Length);
							
							// deserialize into extended message.
							Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, subReader);
						}
					}
					break;

					case 1: { // r: Enum

						// The cast accepts numbers that are not defined Result members.
						message.R = (WorldInvitationSentEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.VarInt);

                        rRead = true;
					}
					break;

				}
			}

            // check post fields read constraints.
            if (!rRead) {
                // Only R is checked at this level. A message with no tag 127 still deserializes,
                // and its Event members stay as constructed.
                throw new ProtoMissingRequiredFieldException(typeof(WorldInvitationSentEvent), 1, "R");
            }
        }


		/// <summary>
		/// Deserialize the given message from the given buffer & indices.
		/// </summary>
		public static WorldInvitationSentEvent Deserialize_Static(byte[] buffer, int start, int length) {

            // check input constraints.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                // Empty or null input is reported as a missing R, because no bytes can hold the
                // required field.
                throw new ProtoMissingRequiredFieldException(typeof(WorldInvitationSentEvent), 1, "R");
            }
            
			// start must index an existing byte of the buffer.
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}

			// With a 6-byte buffer and start 2, a length of 4 passes and 5 throws.
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}

			// create resulted message.
			WorldInvitationSentEvent message = new WorldInvitationSentEvent();
			
			// create reader.
			ProtoReader reader = new ProtoReader(buffer, start, length);
			
			// perform fields deserialization.
			DeserializeFields_Static(message, reader);
			
			// return.
			return message;
		}

		public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
			return Deserialize_Static(buffer, start, length);
		}

        public WorldInvitationSentEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }


		/// <summary>
		/// Deserialize the given message from the given buffer from index 0 to its end.
		/// </summary>
        public WorldInvitationSentEvent Deserialize(byte[] buffer) {
			if (buffer == null) {
				// Null takes the same path as empty input and throws the missing-field error.
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
        }

        object IProtoSerializer.Deserialize(byte[] buffer) {
			if (buffer == null) {
				return Deserialize_Static(null, 0, 0);
			}
			else {
				return Deserialize_Static(buffer, 0, buffer.Length);
			}
        }
		
	}
	
}
