using System;
using System.Linq;


using ProtoSharp;
using ProtoSharp.Inspection;

using Brivabex.Protocol;
using Brivabex.Protocol.Messages;

namespace Brivabex.Protocol.Messages {
	/// <summary>
	/// Serializer for ValidateBattleStatus.
	/// </summary>
    public class ValidateBattleStatus_Serializer : IProtoSerializer<ValidateBattleStatus>, IProtoSerializer, IProtoMetaProvider {
		
		// for shared-instance only.
        /// <summary>
        /// Serializer instance.
        /// </summary>
        public static readonly ValidateBattleStatus_Serializer Instance = 
			new ValidateBattleStatus_Serializer();
		
		/// <summary>
		/// Gets the MetaId.
		/// </summary>
        public Guid MetaId { 
			// Returns the static id, so instance and static access give the same value.
			get { return MetaId_Static; }
		}

        /// <summary>
        /// MetaId.
		/// Required as a separate Static field for access without instantiation.
        /// </summary>
        public static readonly Guid MetaId_Static = 
			new Guid("ac4f3ab7-93cb-35dc-b430-64483cfe3380");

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
		public static byte[] Serialize_Static(ValidateBattleStatus message) {

			// check input.
			if (message == null) {
				throw new ArgumentNullException("message");
			}

            // create writer & output.
			ProtoWriter writer = new ProtoWriter();

			// write fields: lobbyTeamUid
            if (message.LobbyTeamUid == null) {
                // LobbyTeamUid is required. A null value throws and no bytes are returned.
                throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatus), 1, "LobbyTeamUid");
            }
            // The UID is embedded as its own serializer's output, length-prefixed under tag 1.
            writer.WriteBytes(1, Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Serialize_Static(message.LobbyTeamUid));

			// write fields: userId
            writer.WriteUInt64(2, message.UserId, ProtoFieldEncoding.Fixed);

			// write fields: battleTeamPref
            writer.WriteInt32(3, (int)message.BattleTeamPref, ProtoFieldEncoding.VarInt);

			// write fields: battleCharacterPref
            writer.WriteInt32(4, (int)message.BattleCharacterPref, ProtoFieldEncoding.VarInt);

			// return.
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((ValidateBattleStatus)message);
		}

        /// <summary>
        /// Casting throws for a different message type. A null gets past the cast and reaches the
        /// ArgumentNullException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((ValidateBattleStatus)message);
		}

        public byte[] Serialize(ValidateBattleStatus message) {
			return Serialize_Static(message);
        }


		// deserializers.

		/// <summary>
		/// Deserializers the message fields from the given protobuffer reader.
		/// </summary>
		public static void DeserializeFields_Static(ValidateBattleStatus message, ProtoReader reader) {

            // init fields read status.
            bool lobbyTeamUidRead = false;
            bool userIdRead = false;
            // Every field of this message is required, so each one has a read flag.
            bool battleTeamPrefRead = false;
            bool battleCharacterPrefRead = false;
            
			// for each field from reader.
			foreach (ProtoFieldReader fieldReader in reader) {
				
				// check by tag.
				switch (fieldReader.Tag) {
					// A later occurrence of a tag replaces the earlier value. Unknown tags are
					// skipped.
					case 1: { // lobbyTeamUid: BytesSerialized

						ProtoBufferRef lobbyTeamUidBuffer = fieldReader.ToBytesRef();
						message.LobbyTeamUid = Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Deserialize_Static(lobbyTeamUidBuffer.Buffer, lobbyTeamUidBuffer.Start, lobbyTeamUidBuffer.Length);

                        lobbyTeamUidRead = true;
					}
					break;

					case 2: { // userId: UInt64

						message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed);

                        userIdRead = true;
					}
					break;

					case 3: { // battleTeamPref: Enum

						// The cast does not check that the number names a defined BattleTeamPref
						// member, so other values come through as plain numbers.
						message.BattleTeamPref = (Brivabex.Protocol.Lobbies.BattleTeamPref)fieldReader.ToInt32(ProtoFieldEncoding.VarInt);

                        battleTeamPrefRead = true;
					}
					break;

					case 4: { // battleCharacterPref: Enum

						message.BattleCharacterPref = (Brivabex.Protocol.Lobbies.BattleCharacterPref)fieldReader.ToInt32(ProtoFieldEncoding.VarInt);

                        battleCharacterPrefRead = true;
					}
					break;

				}
			}

            // check post fields read constraints.
            if (!lobbyTeamUidRead) {
                // Required checks follow the whole read, and the lowest missing tag is the one
                // reported.
                throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatus), 1, "LobbyTeamUid");
            }
            if (!userIdRead) {
                throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatus), 2, "UserId");
            }
            if (!battleTeamPrefRead) {
                throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatus), 3, "BattleTeamPref");
            }
            if (!battleCharacterPrefRead) {
                throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatus), 4, "BattleCharacterPref");
            }
        }


		/// <summary>
		/// Deserialize the given message from the given buffer & indices.
		/// </summary>
		public static ValidateBattleStatus Deserialize_Static(byte[] buffer, int start, int length) {

            // check input constraints.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                // Empty or null input throws as a missing LobbyTeamUid, the first required field.
                throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatus), 1, "LobbyTeamUid");
            }
            
			// start must point at an existing byte. With 8 bytes, only 0 to 7 are accepted.
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}

			// start plus length must not pass the end of the buffer.
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}

			// create resulted message.
			ValidateBattleStatus message = new ValidateBattleStatus();
			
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

        public ValidateBattleStatus Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }


		/// <summary>
		/// Deserialize the given message from the given buffer from index 0 to its end.
		/// </summary>
        public ValidateBattleStatus Deserialize(byte[] buffer) {
			if (buffer == null) {
				// Null is forwarded, so callers see the same exception as for empty input.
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
