using System;
using System.Linq;


using ProtoSharp;
using ProtoSharp.Inspection;

using Brivabex.Protocol;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Messages {
	/// <summary>
	/// Serializer for PlayerRanking.
	/// </summary>
    public class PlayerRanking_Serializer : IProtoSerializer<PlayerRanking>, IProtoSerializer, IProtoMetaProvider {
		
		// for shared-instance only.
        /// <summary>
        /// Serializer instance.
        /// </summary>
        public static readonly PlayerRanking_Serializer Instance = 
			new PlayerRanking_Serializer();
		
		/// <summary>
		/// Gets the MetaId.
		/// </summary>
        public Guid MetaId { 
			// Returns the static id, so instance and static lookups always agree.
			get { return MetaId_Static; }
		}

        /// <summary>
        /// MetaId.
		/// Required as a separate Static field for access without instantiation.
        /// </summary>
        public static readonly Guid MetaId_Static = 
			new Guid("d9b1fabb-c8f1-3d80-b27b-4a1159d07a1d");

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
		public static byte[] Serialize_Static(PlayerRanking message) {

			// check input.
			if (message == null) {
				// A null message is an argument error, not a missing-field error.
				throw new ArgumentNullException("message");
			}

            // create writer & output.
			ProtoWriter writer = new ProtoWriter();

			// write fields: rankingsUid
            if (message.RankingsUid == null) {
                // RankingsUid is required. A null value throws before any bytes are returned, so a
                // partial message is never produced.
                throw new ProtoMissingRequiredFieldException(typeof(PlayerRanking), 1, "RankingsUid");
            }
            // The UID is serialized by its own serializer and embedded as a length-prefixed byte
            // field under tag 1.
            writer.WriteBytes(1, Brivabex.Protocol.Rankings.RankingsUid_Serializer.Serialize_Static(message.RankingsUid));

			// write fields: userId
            writer.WriteUInt64(2, message.UserId, ProtoFieldEncoding.Fixed);

			// write fields: score
            writer.WriteUInt32(3, message.Score, ProtoFieldEncoding.VarInt);

			// write fields: ranking
            writer.WriteUInt32(4, message.Ranking, ProtoFieldEncoding.VarInt);

			// write fields: isFinalVersion
            if (message.IsFinalVersion.HasValue) {
                // IsFinalVersion is optional. Nothing is written when it is null, and reading then
                // leaves the property null.
                writer.WriteBool(5, message.IsFinalVersion.Value);
            }

			// return.
			return writer.ToBytesBuffer();
		}

		/// <summary>
		/// A message of another type fails the cast. A null passes the cast and reaches the null
		/// check.
		/// </summary>
		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((PlayerRanking)message);
		}

        byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((PlayerRanking)message);
		}

        public byte[] Serialize(PlayerRanking message) {
			return Serialize_Static(message);
        }


		// deserializers.

		/// <summary>
		/// Deserializers the message fields from the given protobuffer reader.
		/// </summary>
		public static void DeserializeFields_Static(PlayerRanking message, ProtoReader reader) {

            // init fields read status.
            bool rankingsUidRead = false;
            // IsFinalVersion has no read flag because it is optional.
            bool userIdRead = false;
            bool scoreRead = false;
            bool rankingRead = false;
            
			// for each field from reader.
			foreach (ProtoFieldReader fieldReader in reader) {
				
				// check by tag.
				switch (fieldReader.Tag) {
					// A repeated tag overwrites the earlier value. Tags not listed here are
					// ignored.
					case 1: { // rankingsUid: BytesSerialized

						ProtoBufferRef rankingsUidBuffer = fieldReader.ToBytesRef();
						message.RankingsUid = Brivabex.Protocol.Rankings.RankingsUid_Serializer.Deserialize_Static(rankingsUidBuffer.Buffer, rankingsUidBuffer.Start, rankingsUidBuffer.Length);

                        rankingsUidRead = true;
					}
					break;

					case 2: { // userId: UInt64

						message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed);

                        userIdRead = true;
					}
					break;

					case 3: { // score: UInt32

						message.Score = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);

                        scoreRead = true;
					}
					break;

					case 4: { // ranking: UInt32

						message.Ranking = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);

                        rankingRead = true;
					}
					break;

					case 5: { // isFinalVersion: Boolean

						message.IsFinalVersion = fieldReader.ToBool();

					}
					break;

				}
			}

            // check post fields read constraints.
            if (!rankingsUidRead) {
                // These checks run only after every field is read, and the lowest missing tag is
                // the one reported.
                throw new ProtoMissingRequiredFieldException(typeof(PlayerRanking), 1, "RankingsUid");
            }
            if (!userIdRead) {
                throw new ProtoMissingRequiredFieldException(typeof(PlayerRanking), 2, "UserId");
            }
            if (!scoreRead) {
                throw new ProtoMissingRequiredFieldException(typeof(PlayerRanking), 3, "Score");
            }
            if (!rankingRead) {
                throw new ProtoMissingRequiredFieldException(typeof(PlayerRanking), 4, "Ranking");
            }
        }


		/// <summary>
		/// Deserialize the given message from the given buffer & indices.
		/// </summary>
		public static PlayerRanking Deserialize_Static(byte[] buffer, int start, int length) {

            // check input constraints.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                // Input with no bytes cannot hold any field, so it is reported as a missing first
                // required field rather than as an argument error.
                throw new ProtoMissingRequiredFieldException(typeof(PlayerRanking), 1, "RankingsUid");
            }
            
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}

			// The slice must end inside the buffer. With 10 bytes and start 4, a length of 6
			// passes and 7 throws.
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}

			// create resulted message.
			PlayerRanking message = new PlayerRanking();
			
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

        public PlayerRanking Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }


		/// <summary>
		/// Deserialize the given message from the given buffer from index 0 to its end.
		/// </summary>
        public PlayerRanking Deserialize(byte[] buffer) {
			if (buffer == null) {
				// A null buffer is passed on, so it gets the same missing-field error as an empty
				// one.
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
