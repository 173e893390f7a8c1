using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


using ProtoSharp;
using ProtoSharp.Inspection;

using Brivabex.Protocol;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Messages {
	/// <summary>
	/// Serializer for LobbySnapshot.MatchStats.
	/// </summary>
    public class LobbySnapshot_MatchStats_Serializer : IProtoSerializer<LobbySnapshot.MatchStats>, IProtoSerializer, IProtoMetaProvider {
		
		// for shared-instance only.
        /// <summary>
        /// Serializer instance.
        /// </summary>
        public static readonly LobbySnapshot_MatchStats_Serializer Instance = 
			new LobbySnapshot_MatchStats_Serializer();
		
		/// <summary>
		/// Gets the MetaId.
		/// </summary>
        public Guid MetaId { 
			// Returns the static id, so instance and static access agree.
			get { return MetaId_Static; }
		}

        /// <summary>
        /// MetaId.
		/// Required as a separate Static field for access without instantiation.
        /// </summary>
        public static readonly Guid MetaId_Static = 
			new Guid("710b70b3-9768-32eb-9bb5-8fb7aa8e5235");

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
		public static byte[] Serialize_Static(LobbySnapshot.MatchStats message) {

			// check input.
			if (message == null) {
				throw new ArgumentNullException("message");
			}

            // create writer & output.
			ProtoWriter writer = new ProtoWriter();

			// write fields: playerLevel
            writer.WriteUInt32(1, message.PlayerLevel, ProtoFieldEncoding.VarInt);

			// write fields: ladderTierIndex
            writer.WriteUInt32(2, message.LadderTierIndex, ProtoFieldEncoding.VarInt);

			// write fields: ladderCups
            writer.WriteUInt32(3, message.LadderCups, ProtoFieldEncoding.VarInt);

			// write fields: entries
            if (message.Entries != null) {
                // Each entry is written as its own tag-4 field, in list order. A null list writes
                // no entries.
                foreach (LobbySnapshot.MatchStatsEntry item in message.Entries) {
                    // A null element throws and aborts the whole serialization, so no bytes are
                    // returned.
                    if (item == null) {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(4, LobbySnapshot_MatchStatsEntry_Serializer.Serialize_Static(item));
                }
            }

			// return.
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((LobbySnapshot.MatchStats)message);
		}

        byte[] IProtoSerializer.Serialize(object message) {
			// Casting throws for another type. A null reaches the ArgumentNullException.
			return Serialize_Static((LobbySnapshot.MatchStats)message);
		}

        public byte[] Serialize(LobbySnapshot.MatchStats message) {
			return Serialize_Static(message);
        }


		// deserializers.

		/// <summary>
		/// Deserializers the message fields from the given protobuffer reader.
		/// </summary>
		public static void DeserializeFields_Static(LobbySnapshot.MatchStats message, ProtoReader reader) {

			// list converters for 'repeated'.
            ICollection<LobbySnapshot.MatchStatsEntry> entriesIndex = new List<LobbySnapshot.MatchStatsEntry>();

            // init fields read status.
            bool playerLevelRead = false;
            // Entries needs no read flag. It is collected in a list and set as an array only after
            // the required checks.
            bool ladderTierIndexRead = false;
            bool ladderCupsRead = false;
            
			// for each field from reader.
			foreach (ProtoFieldReader fieldReader in reader) {
				
				// check by tag.
				switch (fieldReader.Tag) {
					// A repeated tag overwrites the earlier value. Unlisted tags are ignored.
					case 1: { // playerLevel: UInt32

						message.PlayerLevel = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);

                        playerLevelRead = true;
					}
					break;

					case 2: { // ladderTierIndex: UInt32

						message.LadderTierIndex = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);

                        ladderTierIndexRead = true;
					}
					break;

					case 3: { // ladderCups: UInt32

						message.LadderCups = fieldReader.ToUInt32(ProtoFieldEncoding.VarInt);

                        ladderCupsRead = true;
					}
					break;

					// Each tag-4 field adds one entry, so wire order becomes array order. With
					// none, Entries ends up an empty array rather than null, so a null list
					// written out reads back empty.
					case 4: { // entries: BytesSerializedList

						ProtoBufferRef entriesBuffer = fieldReader.ToBytesRef();
                        // Each entry goes through its own serializer, so an exception inside one
                        // entry fails the whole MatchStats read.
                        entriesIndex.Add(Brivabex.Protocol.Messages.LobbySnapshot_MatchStatsEntry_Serializer.Deserialize_Static(entriesBuffer.Buffer, entriesBuffer.Start, entriesBuffer.Length));

					}
					break;

				}
			}

            // check post fields read constraints.
            if (!playerLevelRead) {
                // Checks run after all fields are read. The lowest missing tag is reported.
                throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.MatchStats), 1, "PlayerLevel");
            }
            if (!ladderTierIndexRead) {
                throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.MatchStats), 2, "LadderTierIndex");
            }
            if (!ladderCupsRead) {
                throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.MatchStats), 3, "LadderCups");
            }

            // set lists.
            message.Entries = entriesIndex.ToArray();
        }


		/// <summary>
		/// Deserialize the given message from the given buffer & indices.
		/// </summary>
		public static LobbySnapshot.MatchStats Deserialize_Static(byte[] buffer, int start, int length) {

            // check input constraints.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                // Empty or null input is reported as a missing PlayerLevel, the first required
                // field.
                throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.MatchStats), 1, "PlayerLevel");
            }
            
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}

			// With 10 bytes and start 3, a length of 7 passes and 8 throws.
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}

			// create resulted message.
			LobbySnapshot.MatchStats message = new LobbySnapshot.MatchStats();
			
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

        public LobbySnapshot.MatchStats Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }


		/// <summary>
		/// Deserialize the given message from the given buffer from index 0 to its end.
		/// </summary>
        public LobbySnapshot.MatchStats Deserialize(byte[] buffer) {
			if (buffer == null) {
				// Null is forwarded, so it fails like an empty buffer.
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
