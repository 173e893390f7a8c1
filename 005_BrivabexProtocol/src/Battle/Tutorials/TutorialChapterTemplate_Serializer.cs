/*
 * Encodes a TutorialChapterTemplate as protocol-buffer bytes and decodes it back, enforcing that
 * every scalar and string field is present. Nested teams and AI players are delegated to
 * TeamSettings_Serializer and the AIPlayerTemplate serializer, with one length-delimited entry per
 * element. Decoding first reads every field in whatever order it arrives and remembers which ones
 * were seen. Only after the buffer is exhausted does it check them, throwing
 * ProtoMissingRequiredFieldException for the first one missing. The static methods hold the logic,
 * and the instance and object-typed members forward to them for use through the ProtoSharp
 * interfaces.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
namespace Brivabex.Protocol.Battle.Tutorials
{
    public class TutorialChapterTemplate_Serializer : ProtoSharp.IProtoSerializer<TutorialChapterTemplate>, ProtoSharp.IProtoSerializer, ProtoSharp.Inspection.IProtoMetaProvider
    {
        /// <summary>
        /// Shared instance; the type keeps no per-call state.
        /// </summary>
        public static readonly TutorialChapterTemplate_Serializer Instance = new TutorialChapterTemplate_Serializer();

        /// <summary>
        /// Constant identifier returned by MetaId for this message type.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("bcba71dd-49be-34d6-a21e-ee42be794ced");
        public System.Guid MetaId
        { get { return MetaId_Static; } }

        /// <summary>
        /// No metadata bytes or referenced providers are supplied, so both properties return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        { get { return MetaData_Static; } }

        public static readonly ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders
        { get { return ReferenceMetaProviders_Static; } }

        #region Serialize

        public static byte[] Serialize_Static(TutorialChapterTemplate message)
        {
            // A null message throws ArgumentNullException before anything is written.
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            var writer = new ProtoSharp.ProtoWriter();
            // Gameplay and room size are cast to byte before widening to Int32, and decoding casts
            // back through byte, so only the low eight bits of each value survive the round trip;
            // a value of 300 would come back as 44.
            writer.WriteInt32(2, (byte)message.BattleGameplay, ProtoSharp.ProtoFieldEncoding.Variable);
            writer.WriteInt32(3, (byte)message.BattleRoomSize, ProtoSharp.ProtoFieldEncoding.Variable);
            // Required strings are checked before they are written: a null Scene,
            // ControllerTypeName or CharacterTemplateId throws ProtoMissingRequiredFieldException
            // naming the field and its tag, and nothing is returned.
            if (message.Scene == null)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 4, "Scene");
            }
            writer.WriteString(4, message.Scene, ProtoSharp.ProtoFieldEncoding.Length);
            if (message.ControllerTypeName == null)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 5, "ControllerTypeName");
            }
            writer.WriteString(5, message.ControllerTypeName, ProtoSharp.ProtoFieldEncoding.Length);
            // Unsigned scalars use variable-length encoding, so small durations and levels take
            // fewer bytes; the discount rate is written as a float.
            writer.WriteUInt32(6, message.GameTotalDuration, ProtoSharp.ProtoFieldEncoding.Variable);
            writer.WriteFloat(7, message.SkillCostDiscountRate);
            // A null Teams writes no entries, while a null team element throws
            // ProtoNullValueException. Each team is a separate tag-8 entry with its own encoded
            // bytes.
            if (message.Teams != null)
            {
                foreach (var item in message.Teams)
                {
                    if (item == null)
                    {
                        throw new ProtoSharp.ProtoNullValueException();
                    }
                    writer.WriteBytes(8, Brivabex.Protocol.Battle.TeamSettings_Serializer.Serialize_Static(item));
                }
            }
            // Team id and role are written as their int values, without the byte narrowing used
            // for tags 2 and 3.
            writer.WriteInt32(11, (int)message.BattleTeamId, ProtoSharp.ProtoFieldEncoding.Variable);
            if (message.CharacterTemplateId == null)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 12, "CharacterTemplateId");
            }
            writer.WriteString(12, message.CharacterTemplateId, ProtoSharp.ProtoFieldEncoding.Length);
            writer.WriteInt32(13, (int)message.CharacterRole, ProtoSharp.ProtoFieldEncoding.Variable);
            writer.WriteUInt32(14, message.PlayerLevel, ProtoSharp.ProtoFieldEncoding.Variable);
            // Friendly and enemy AI players share one element serializer but use tags 15 and 16,
            // which is how decoding tells the two sides apart.
            if (message.FriendPlayers != null)
            {
                foreach (var item in message.FriendPlayers)
                {
                    if (item == null)
                    {
                        throw new ProtoSharp.ProtoNullValueException();
                    }
                    writer.WriteBytes(15, Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate_AIPlayerTemplate_Serializer.Serialize_Static(item));
                }
            }
            if (message.EnemyPlayers != null)
            {
                foreach (var item in message.EnemyPlayers)
                {
                    if (item == null)
                    {
                        throw new ProtoSharp.ProtoNullValueException();
                    }
                    writer.WriteBytes(16, Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate_AIPlayerTemplate_Serializer.Serialize_Static(item));
                }
            }
            // Id is written last even though it has tag 1; the decoder's switch accepts fields in
            // any order, so output order does not affect reading.
            writer.WriteUInt32(1, message.Id, ProtoSharp.ProtoFieldEncoding.Variable);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            // A non-TutorialChapterTemplate argument throws InvalidCastException.
            return Serialize_Static((TutorialChapterTemplate)message);
        }

        public byte[] Serialize(TutorialChapterTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] ProtoSharp.IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((TutorialChapterTemplate)message);
        }

        #endregion

        #region Deserialize

        public static void DeserializeFields_Static(TutorialChapterTemplate message, ProtoSharp.ProtoReader reader)
        {
            // One flag per required field records whether its tag was seen. Repeated fields need
            // no flag, because absence just means an empty array.
            bool hasBattleGameplay = false;
            bool hasBattleRoomSize = false;
            bool hasScene = false;
            bool hasControllerTypeName = false;
            bool hasGameTotalDuration = false;
            bool hasSkillCostDiscountRate = false;
            // Repeated entries are gathered here across the whole read, because their tags may
            // appear anywhere and more than once.
            ICollection<Brivabex.Protocol.Battle.TeamSettings> teams = new List<Brivabex.Protocol.Battle.TeamSettings>();
            bool hasBattleTeamId = false;
            bool hasCharacterTemplateId = false;
            bool hasCharacterRole = false;
            bool hasPlayerLevel = false;
            ICollection<Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate.AIPlayerTemplate> friendPlayers = new List<Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate.AIPlayerTemplate>();
            ICollection<Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate.AIPlayerTemplate> enemyPlayers = new List<Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate.AIPlayerTemplate>();
            bool hasId = false;
            foreach (var fieldReader in reader)
            {
                // Tags without a case, such as 9 and 10, are skipped. If a scalar tag appears
                // twice, the later value overwrites the earlier one.
                switch (fieldReader.Tag)
                {
                    case 2:
                    {
                        // The decoded Int32 is narrowed to byte before the enum cast, matching the
                        // encoder.
                        message.BattleGameplay = (Brivabex.Protocol.Battle.BattleGameplay)(byte)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Variable);
                        hasBattleGameplay = true;
                        break;
                    }

                    case 3:
                    {
                        message.BattleRoomSize = (Brivabex.Protocol.Battle.BattleRoomSize)(byte)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Variable);
                        hasBattleRoomSize = true;
                        break;
                    }

                    case 4:
                    {
                        // Scene is read as a length-delimited string, and an empty string still
                        // counts as present.
                        message.Scene = fieldReader.ToString(ProtoSharp.ProtoFieldEncoding.Length);
                        hasScene = true;
                        break;
                    }

                    case 5:
                    {
                        message.ControllerTypeName = fieldReader.ToString(ProtoSharp.ProtoFieldEncoding.Length);
                        hasControllerTypeName = true;
                        break;
                    }

                    case 6:
                    {
                        message.GameTotalDuration = fieldReader.ToUInt32(ProtoSharp.ProtoFieldEncoding.Variable);
                        hasGameTotalDuration = true;
                        break;
                    }

                    case 7:
                    {
                        message.SkillCostDiscountRate = fieldReader.ToFloat();
                        hasSkillCostDiscountRate = true;
                        break;
                    }

                    case 8:
                    {
                        // The team's bytes are passed to TeamSettings_Serializer as a slice of the
                        // same buffer.
                        var bufferRef = fieldReader.ToBytesRef();
                        teams.Add(Brivabex.Protocol.Battle.TeamSettings_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }

                    case 11:
                    {
                        // Team id is cast straight from Int32 with no byte narrowing, matching how
                        // it was written.
                        message.BattleTeamId = (Brivabex.Protocol.Battle.BattleTeamId)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Variable);
                        hasBattleTeamId = true;
                        break;
                    }

                    case 12:
                    {
                        message.CharacterTemplateId = fieldReader.ToString(ProtoSharp.ProtoFieldEncoding.Length);
                        hasCharacterTemplateId = true;
                        break;
                    }

                    case 13:
                    {
                        message.CharacterRole = (Brivabex.Protocol.Characters.CharacterRole)fieldReader.ToInt32(ProtoSharp.ProtoFieldEncoding.Variable);
                        hasCharacterRole = true;
                        break;
                    }

                    case 14:
                    {
                        message.PlayerLevel = fieldReader.ToUInt32(ProtoSharp.ProtoFieldEncoding.Variable);
                        hasPlayerLevel = true;
                        break;
                    }

                    case 15:
                    {
                        // Friend and enemy players decode with the same element serializer; only
                        // the tag decides which list receives the entry.
                        var bufferRef = fieldReader.ToBytesRef();
                        friendPlayers.Add(Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate_AIPlayerTemplate_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }

                    case 16:
                    {
                        var bufferRef = fieldReader.ToBytesRef();
                        enemyPlayers.Add(Brivabex.Protocol.Battle.Tutorials.TutorialChapterTemplate_AIPlayerTemplate_Serializer.Deserialize_Static(bufferRef.Buffer, bufferRef.Start, bufferRef.Length));
                        break;
                    }

                    case 1:
                    {
                        // Id is matched wherever it appears, even though the encoder writes it
                        // last.
                        message.Id = fieldReader.ToUInt32(ProtoSharp.ProtoFieldEncoding.Variable);
                        hasId = true;
                        break;
                    }

                }
            }
            // Presence is checked only after the whole buffer is read, in the order of the checks
            // below. The first missing field throws and leaves the message partly filled, because
            // values were assigned as they were read.
            if (!hasBattleGameplay)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 2, "BattleGameplay");
            }
            if (!hasBattleRoomSize)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 3, "BattleRoomSize");
            }
            if (!hasScene)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 4, "Scene");
            }
            if (!hasControllerTypeName)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 5, "ControllerTypeName");
            }
            if (!hasGameTotalDuration)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 6, "GameTotalDuration");
            }
            if (!hasSkillCostDiscountRate)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 7, "SkillCostDiscountRate");
            }
            // Teams is assigned between the checks. If BattleTeamId or a later field is missing, a
            // caller that passed its own message here already sees Teams set, but not
            // FriendPlayers or EnemyPlayers.
            message.Teams = teams.ToArray();
            if (!hasBattleTeamId)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 11, "BattleTeamId");
            }
            if (!hasCharacterTemplateId)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 12, "CharacterTemplateId");
            }
            if (!hasCharacterRole)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 13, "CharacterRole");
            }
            if (!hasPlayerLevel)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 14, "PlayerLevel");
            }
            // Absent player lists become empty arrays, never null.
            message.FriendPlayers = friendPlayers.ToArray();
            message.EnemyPlayers = enemyPlayers.ToArray();
            // Id is checked last, so a buffer missing several fields reports the earliest of
            // gameplay, room size, scene and so on before Id.
            if (!hasId)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 1, "Id");
            }
        }

        public static TutorialChapterTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Unlike the list serializer, empty input is an error here: a null or empty buffer, or
            // a zero length, reports BattleGameplay missing, the first required field checked.
            if ((buffer == null || buffer.Length == 0) || length == 0)
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof (TutorialChapterTemplate), 2, "BattleGameplay");
            }
            // Start must lie inside the buffer, and start plus length must not pass its end: with
            // a 20-byte buffer, start 15 and length 5 passes, while length 6 throws.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(start));
            }
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new TutorialChapterTemplate();
            // Decoding reads only the slice, so a chapter embedded in a larger buffer is read in
            // place.
            var reader = new ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public TutorialChapterTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>Deserializes a protocol buffer from the specified byte array.</summary>
        public TutorialChapterTemplate Deserialize(byte[] buffer)
        {
            // A null buffer takes the empty-input path and throws the BattleGameplay missing-field
            // exception.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        object ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer)
        {
            // Same null handling as the public Deserialize(byte[]) overload.
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        #endregion
    }

}
