/*
 * Converts a BattleSnapshot to and from a tagged binary field format through ProtoSharp's
 * ProtoWriter and ProtoReader, handing each nested message to its own serializer class.
 * Serialize_Static writes the present fields in tag order 1 to 9. DeserializeFields_Static reads
 * fields in whatever order they arrive and records which required fields it has seen. Only after
 * the loop ends does it reject the input if TutorialProgress or InBattleView is missing. All
 * instance and interface members delegate to the static methods, so the class keeps no state
 * beyond its constants.
 */
using System;
using System.Collections.Generic;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
    public class BattleSnapshot_Serializer : IProtoSerializer<BattleSnapshot>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance for callers that need an IProtoSerializer object. It holds no fields of
        /// its own, so one instance can serve every caller.
        /// </summary>
        public static readonly BattleSnapshot_Serializer Instance = new BattleSnapshot_Serializer();

        public static readonly Guid MetaId_Static = new Guid("734c2bab-fc60-3ede-9521-ef00ec2be8f0");
        public Guid MetaId { get { return MetaId_Static; } }

        /// <summary>
        /// MetaData and ReferenceMetaProviders both return null through IProtoMetaProvider, so code
        /// reading them must handle null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

        /// <summary>
        /// Builds the bytes in a local writer and returns them only once every field is written. A
        /// required-field or null-item exception therefore discards any fields already written and
        /// returns nothing.
        /// </summary>
        public static byte[] Serialize_Static(BattleSnapshot message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // Optional nested messages are skipped when null, so an absent value leaves no field
            // 1, 2, 3 or 9 in the output.
            if (message.@CurrentBattle != null)
            {
                writer.WriteBytes(1, BattleSnapshot_Battle_Serializer.Serialize_Static(message.@CurrentBattle));
            }
            if (message.@LastCompleteBattle != null)
            {
                writer.WriteBytes(2, BattleSnapshot_Battle_Serializer.Serialize_Static(message.@LastCompleteBattle));
            }
            if (message.@CurrentLobbyTeam != null)
            {
                writer.WriteBytes(3, BattleSnapshot_LobbyTeam_Serializer.Serialize_Static(message.@CurrentLobbyTeam));
            }
            if (message.@BattleLayout != null)
            {
                writer.WriteString(4, message.@BattleLayout, ProtoFieldEncoding.VariableOrEmbedded);
            }
            // TutorialProgress is required, so it is checked here rather than skipped. Fields 1 to
            // 4 may already be in the writer, but the throw means that writer is never returned.
            if (message.@TutorialProgress == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot), 5, "TutorialProgress");
            }
            writer.WriteBytes(5, BattleTutorialProgress_Serializer.Serialize_Static(message.@TutorialProgress));
            // Writes one field 6 entry per list item, in enumeration order. A null list writes
            // nothing, while a null item inside the list throws.
            if (message.@RecentTeamFriends != null)
            {
                foreach (BattleSnapshot.RecentTeamFriend messageItem in message.@RecentTeamFriends)
                {
                    if (messageItem == null)
                    {
                        throw new ProtoNullValueException();
                    }
                    writer.WriteBytes(6, BattleSnapshot_RecentTeamFriend_Serializer.Serialize_Static(messageItem));
                }
            }
            // LastWorldInvitationTime is nullable. Null writes no field 7; otherwise the
            // underlying long is written.
            if (message.@LastWorldInvitationTime != null)
            {
                writer.WriteInt64(7, message.@LastWorldInvitationTime.Value, ProtoFieldEncoding.Direct64);
            }
            // A bool always has a value, so field 8 is written every time, including when it is
            // false.
            writer.WriteBool(8, message.@InBattleView);
            if (message.@LastAbortBattle != null)
            {
                writer.WriteBytes(9, BattleSnapshot_Battle_Serializer.Serialize_Static(message.@LastAbortBattle));
            }
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// The cast throws InvalidCastException for an object of another type. A null object casts
        /// to null and then reaches the ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((BattleSnapshot)message);
        }

        public byte[] Serialize(BattleSnapshot message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((BattleSnapshot)message);
        }

        /// <summary>
        /// Fills an existing message from the reader. Tags with no case are ignored, so unknown
        /// fields are skipped. For a scalar or nested field that appears more than once, the last
        /// value wins.
        /// </summary>
        public static void DeserializeFields_Static(BattleSnapshot message, ProtoReader reader)
        {
            bool @match_hasTutorialProgress = false;
            // The list is replaced before any field is read. A message with no field 6 therefore
            // comes back with an empty list rather than null, so a null list that was serialized
            // returns as an empty one.
            message.@RecentTeamFriends = new List<BattleSnapshot.RecentTeamFriend>();
            ICollection<BattleSnapshot.RecentTeamFriend> @item_RecentTeamFriends = message.@RecentTeamFriends;
            bool @match_hasInBattleView = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        // The do/while(false) wrapper gives each case its own block, so every case
                        // can declare a local named reference without a clash.
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            // The nested battle is decoded from a slice of the same buffer
                            // described by Buffer, Start and Length.
                            message.@CurrentBattle = BattleSnapshot_Battle_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length);
                        } while (false);
                        break;
                    case 2:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            message.@LastCompleteBattle = BattleSnapshot_Battle_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length);
                        } while (false);
                        break;
                    case 3:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            message.@CurrentLobbyTeam = BattleSnapshot_LobbyTeam_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length);
                        } while (false);
                        break;
                    case 4:
                        message.@BattleLayout = fieldReader.ToString(ProtoFieldEncoding.VariableOrEmbedded);
                        break;
                    case 5:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            message.@TutorialProgress = BattleTutorialProgress_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length);
                            @match_hasTutorialProgress = true;
                        } while (false);
                        break;
                    case 6:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            // Each field 6 occurrence is appended through the alias to the list
                            // created above, which keeps the order of the input.
                            @item_RecentTeamFriends.Add(BattleSnapshot_RecentTeamFriend_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length));
                        } while (false);
                        break;
                    case 7:
                        message.@LastWorldInvitationTime = fieldReader.ToInt64(ProtoFieldEncoding.Direct64);
                        break;
                    case 8:
                        message.@InBattleView = fieldReader.ToBool();
                        @match_hasInBattleView = true;
                        break;
                    case 9:
                        do
                        {
                            ProtoBufferRef reference = fieldReader.ToBytesRef();
                            message.@LastAbortBattle = BattleSnapshot_Battle_Serializer.Deserialize_Static(reference.Buffer, reference.Start, reference.Length);
                        } while (false);
                        break;
                }
            }
            // These checks run after the whole input is read, so a required field may appear
            // anywhere in the stream.
            if (!@match_hasTutorialProgress)
            {
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot), 5, "TutorialProgress");
            }
            if (!@match_hasInBattleView)
            {
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot), 8, "InBattleView");
            }
        }

        /// <summary>
        /// Checks the range and then decodes. With a 10-byte buffer, start 4 and length 6 pass (4 +
        /// 6 = 10), while length 7 fails the length check (11 &gt; 10).
        /// </summary>
        public static BattleSnapshot Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input cannot contain the required TutorialProgress, so it is reported as that
            // missing field instead of an argument error.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(BattleSnapshot), 5, "TutorialProgress");
            }
            // This is reached only when length is non-zero, so start must index a real byte of the
            // buffer.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            BattleSnapshot message = new BattleSnapshot();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public BattleSnapshot Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is passed on as (null, 0, 0), so it gets the same missing-field exception
        /// as an empty buffer rather than a NullReferenceException.
        /// </summary>
        public BattleSnapshot Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }
}
