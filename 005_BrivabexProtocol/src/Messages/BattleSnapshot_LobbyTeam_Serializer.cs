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
	/// Serializer for BattleSnapshot.LobbyTeam.
	/// </summary>
    public class BattleSnapshot_LobbyTeam_Serializer : IProtoSerializer<BattleSnapshot.LobbyTeam>, IProtoSerializer, IProtoMetaProvider {
		
		// for shared-instance only.
        /// <summary>
        /// Serializer instance.
        /// </summary>
        public static readonly BattleSnapshot_LobbyTeam_Serializer Instance = 
			new BattleSnapshot_LobbyTeam_Serializer();
		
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
			new Guid("6e2d9470-1c93-3b6e-97f8-12b42848d89b");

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
		public static byte[] Serialize_Static(BattleSnapshot.LobbyTeam message) {

			// check input.
			if (message == null) {
				throw new ArgumentNullException("message");
			}

            // create writer & output.
			ProtoWriter writer = new ProtoWriter();

			// write fields: lobbyTeamUid
            if (message.LobbyTeamUid == null) {
                // LobbyTeamUid is required. A null value throws before any bytes are returned.
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.LobbyTeam), 1, "LobbyTeamUid");
            }
            // The UID is embedded as its own serializer's output, length-prefixed under tag 1.
            writer.WriteBytes(1, Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Serialize_Static(message.LobbyTeamUid));

			// write fields: leaderUserId
            writer.WriteUInt64(2, message.LeaderUserId, ProtoFieldEncoding.Fixed);

			// write fields: chatRoomId
            writer.WriteUInt64(3, message.ChatRoomId, ProtoFieldEncoding.Fixed);

			// write fields: status
            writer.WriteInt32(4, (int)message.Status, ProtoFieldEncoding.VarInt);

			// write fields: members
            if (message.Members != null) {
                // Each member is written as its own tag-5 field, in list order, through the
                // TeamSlot serializer of LobbyTeamSnapshot. A null list writes nothing.
                foreach (LobbyTeamSnapshot.TeamSlot item in message.Members) {
                    // A null member throws and aborts the whole serialization.
                    if (item == null) {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(5, LobbyTeamSnapshot_TeamSlot_Serializer.Serialize_Static(item));
                }
            }

			// return.
			return writer.ToBytesBuffer();
		}

		public static byte[] SerializeObject_Static(object message) {
			return Serialize_Static((BattleSnapshot.LobbyTeam)message);
		}

        /// <summary>
        /// Casting throws for another type. A null reaches the ArgumentNullException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message) {
			return Serialize_Static((BattleSnapshot.LobbyTeam)message);
		}

        public byte[] Serialize(BattleSnapshot.LobbyTeam message) {
			return Serialize_Static(message);
        }


		// deserializers.

		/// <summary>
		/// Deserializers the message fields from the given protobuffer reader.
		/// </summary>
		public static void DeserializeFields_Static(BattleSnapshot.LobbyTeam message, ProtoReader reader) {

			// list converters for 'repeated'.
            ICollection<LobbyTeamSnapshot.TeamSlot> membersIndex = new List<LobbyTeamSnapshot.TeamSlot>();

            // init fields read status.
            bool lobbyTeamUidRead = false;
            // Members has no read flag, because zero members is valid.
            bool leaderUserIdRead = false;
            bool chatRoomIdRead = false;
            bool statusRead = false;
            
			// for each field from reader.
			foreach (ProtoFieldReader fieldReader in reader) {
				
				// check by tag.
				switch (fieldReader.Tag) {
					// A repeated tag overwrites the earlier value. Tags not listed here are
					// ignored.
					case 1: { // lobbyTeamUid: BytesSerialized

						ProtoBufferRef lobbyTeamUidBuffer = fieldReader.ToBytesRef();
						message.LobbyTeamUid = Brivabex.Protocol.LobbyTeams.LobbyTeamUid_Serializer.Deserialize_Static(lobbyTeamUidBuffer.Buffer, lobbyTeamUidBuffer.Start, lobbyTeamUidBuffer.Length);

                        lobbyTeamUidRead = true;
					}
					break;

					// The encoding passed here must match the Fixed encoding used when writing.
					case 2: { // leaderUserId: UInt64

						message.LeaderUserId = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed);

                        leaderUserIdRead = true;
					}
					break;

					case 3: { // chatRoomId: UInt64

						message.ChatRoomId = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed);

                        chatRoomIdRead = true;
					}
					break;

					case 4: { // status: Enum

						// The cast does not check that the number is a defined TeamStatus member.
						message.Status = (LobbyTeamSnapshot.TeamStatus)fieldReader.ToInt32(ProtoFieldEncoding.VarInt);

                        statusRead = true;
					}
					break;

					case 5: { // members: BytesSerializedList

						// Each tag-5 field appends one member, so wire order is kept. With none,
						// Members becomes an empty array rather than null.
						ProtoBufferRef membersBuffer = fieldReader.ToBytesRef();
                        // An exception inside one member fails the whole LobbyTeam read.
                        membersIndex.Add(Brivabex.Protocol.Messages.LobbyTeamSnapshot_TeamSlot_Serializer.Deserialize_Static(membersBuffer.Buffer, membersBuffer.Start, membersBuffer.Length));

					}
					break;

				}
			}

            // check post fields read constraints.
            if (!lobbyTeamUidRead) {
                // These checks follow the full read and report the lowest missing tag. Members is
                // set only when they all pass.
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.LobbyTeam), 1, "LobbyTeamUid");
            }
            if (!leaderUserIdRead) {
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.LobbyTeam), 2, "LeaderUserId");
            }
            if (!chatRoomIdRead) {
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.LobbyTeam), 3, "ChatRoomId");
            }
            if (!statusRead) {
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.LobbyTeam), 4, "Status");
            }

            // set lists.
            message.Members = membersIndex.ToArray();
        }


		/// <summary>
		/// Deserialize the given message from the given buffer & indices.
		/// </summary>
		public static BattleSnapshot.LobbyTeam Deserialize_Static(byte[] buffer, int start, int length) {

            // check input constraints.
            if (buffer == null || buffer.Length == 0 || length == 0) {
                // Empty or null input is reported as a missing LobbyTeamUid, the first required
                // field.
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot.LobbyTeam), 1, "LobbyTeamUid");
            }
            
			// start must index an existing byte of the buffer.
			if (start < 0 || start >= buffer.Length) {
				throw new ArgumentOutOfRangeException("start");
			}

			// With 12 bytes and start 5, a length of 7 passes and 8 throws.
			if (length < 0 || (start + length) > buffer.Length) {
				throw new ArgumentOutOfRangeException("length");
			}

			// create resulted message.
			BattleSnapshot.LobbyTeam message = new BattleSnapshot.LobbyTeam();
			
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

        public BattleSnapshot.LobbyTeam Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }


		/// <summary>
		/// Deserialize the given message from the given buffer from index 0 to its end.
		/// </summary>
        public BattleSnapshot.LobbyTeam Deserialize(byte[] buffer) {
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
