/*
 * Converts the lobby configuration tree to and from ProtoSharp bytes. A LobbyConfig holds a
 * LobbyTemplateList, two MatchMakerConfig values, three second counts and a lobby team list. A
 * LobbyTemplateList holds repeated LobbyTemplate entries, and each LobbyTemplate holds an id, a
 * battle entry, repeated gameplay templates and two string lists. A nested message is written by
 * serializing it to its own byte array and storing that as one field. It is read by passing that
 * field's slice of the buffer to the child's Deserialize_Static, so the serializers call down the
 * tree in both directions.
 */
using ProtoSharp;
using System;
using System.Collections.Generic;
using System.Linq;



namespace Brivabex.Protocol.Lobbies
{
    /// <summary>
    /// Stateless serializer for LobbyTemplate using tags 1, 2, 3, 5 and 6. Tag 4 is neither written
    /// nor read, so a tag-4 field in the input is skipped.
    /// </summary>
    public class LobbyTemplate_Serializer : IProtoSerializer<LobbyTemplate>
    {
        public static readonly LobbyTemplate_Serializer Instance = new LobbyTemplate_Serializer();

        #region IProtoMetaProvider Members

        /// <summary>
        /// Fixed identifier returned by MetaId; MetaData and ReferenceMetaProviders return null.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("badb5925-13ae-32b8-8f66-1a44cb9b1354");
        public static readonly byte[] MetaData_Static = null;
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return LobbyTemplate_Serializer.MetaId_Static; } }
        public byte[] MetaData { get { return LobbyTemplate_Serializer.MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return LobbyTemplate_Serializer.ReferenceMetaProviders_Static; } }

        #endregion


        #region IProtoSerializer Members

        #region Generated IProtoSerializer<> Methods

        #region Implementation for LobbyTemplate

        public static byte[] Serialize_Static(LobbyTemplate message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter messageWriter = new ProtoWriter();


            // Enum values are cast to Int32 and written as varints. The read side casts back with
            // no range check, so a numeric value with no named member still loads.
            messageWriter.WriteInt32(2, (Int32)message.BattleEntry, ProtoFieldEncoding.Varint);

            // A null collection writes no fields, and reading such bytes yields an empty array, so
            // null and empty collections come back the same.
            if (message.Gameplays != null)
            {
                foreach (LobbyTemplate.GameplayTemplate item in message.Gameplays)
                {
                    // A single null gameplay entry aborts the whole call with
                    // ProtoNullValueException, and no bytes are returned.
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    // Each gameplay template is serialized on its own and stored as a separate
                    // tag-3 field, so element order is kept on read.
                    messageWriter.WriteBytes(3, LobbyTemplate_GameplayTemplate_Serializer.Serialize_Static(item));
                }
            }


            if (message.CatAIs != null)
            {
                // Each string becomes its own tag-5 field, and MouseAIs below uses tag 6 the same
                // way, so order is kept.
                foreach (string item in message.CatAIs)
                {
                    messageWriter.WriteString(5, item, ProtoFieldEncoding.LengthDelimited);
                }
            }


            if (message.MouseAIs != null)
            {
                foreach (string item in message.MouseAIs)
                {
                    messageWriter.WriteString(6, item, ProtoFieldEncoding.LengthDelimited);
                }
            }

            // Id carries tag 1 but is written last. The reader's switch accepts tags in any order,
            // so write order does not affect decoding.
            messageWriter.WriteInt32(1, (Int32)message.Id, ProtoFieldEncoding.Varint);


            return messageWriter.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTemplate)message);
        }

        public byte[] Serialize(LobbyTemplate message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTemplate)message);
        }


        public static void DeserializeFields_Static(LobbyTemplate message, ProtoReader reader)
        {
            bool wasReq_BattleEntry = false;
            // Repeated fields collect into temporary lists and become arrays only after the loop,
            // because the count is known only once the last field is read. Each tag-3, tag-5 or
            // tag-6 field adds one element.
            ICollection<LobbyTemplate.GameplayTemplate> tmpCol_Gameplays = new List<LobbyTemplate.GameplayTemplate>();
            ICollection<string> tmpCol_CatAIs = new List<string>();
            ICollection<string> tmpCol_MouseAIs = new List<string>();
            bool wasReq_Id = false;


            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 2:
                        message.BattleEntry = (Brivabex.Protocol.Battle.BattleEntry)fieldReader.ToInt32(ProtoFieldEncoding.Varint);
                        wasReq_BattleEntry = true;
                        break;

                    case 3:
                        // ToBytesRef returns the nested template's slice of the same buffer, which
                        // is decoded in place by the child serializer using that slice's start and
                        // length.
                        ProtoBufferRef item_ProtoBufferRef_3 = fieldReader.ToBytesRef();

                        tmpCol_Gameplays.Add(LobbyTemplate_GameplayTemplate_Serializer.Deserialize_Static(item_ProtoBufferRef_3.Buffer, item_ProtoBufferRef_3.Start, item_ProtoBufferRef_3.Length));

                        break;

                    case 5:
                        tmpCol_CatAIs.Add(fieldReader.ToString(ProtoFieldEncoding.LengthDelimited));
                        break;

                    case 6:
                        tmpCol_MouseAIs.Add(fieldReader.ToString(ProtoFieldEncoding.LengthDelimited));
                        break;

                    case 1:
                        message.Id = (Brivabex.Protocol.Lobbies.LobbyType)fieldReader.ToInt32(ProtoFieldEncoding.Varint);
                        wasReq_Id = true;
                        break;

                }
            }

            // BattleEntry is checked before the arrays are assigned and Id after them. Either
            // missing field throws, so the partly filled message never reaches the caller.
            if (!wasReq_BattleEntry)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTemplate), 2, "BattleEntry");
            }

            // Example: input with two tag-5 strings and no tag-6 field gives CatAIs of length 2
            // and MouseAIs of length 0, never null.
            message.Gameplays = tmpCol_Gameplays.ToArray();
            message.CatAIs = tmpCol_CatAIs.ToArray();
            message.MouseAIs = tmpCol_MouseAIs.ToArray();

            if (!wasReq_Id)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTemplate), 1, "Id");
            }

        }

        public static LobbyTemplate Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null or empty input reports BattleEntry as missing, which is the first required
            // field DeserializeFields_Static checks.
            if (!(buffer != null && buffer.Length != 0) || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyTemplate), 2, "BattleEntry");
            }

            // start must fall inside the buffer. With a non-empty buffer, start equal to
            // buffer.Length is rejected even before length is checked.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // Example: a 20-byte buffer with start 15 and length 6 gives 21 > 20, so it throws for
            // "length".
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }


            LobbyTemplate message = new LobbyTemplate();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTemplate Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer takes the empty-input path, so it raises the missing-BattleEntry
        /// exception.
        /// </summary>
        public LobbyTemplate Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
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
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        #endregion



        #endregion

        #endregion

    }



    /// <summary>
    /// Serializer for LobbyTemplateList: a single repeated tag-1 field of LobbyTemplate entries,
    /// with no required fields.
    /// </summary>
    public class LobbyTemplateList_Serializer : IProtoSerializer<LobbyTemplateList>
    {
        public static readonly LobbyTemplateList_Serializer Instance = new LobbyTemplateList_Serializer();

        #region IProtoMetaProvider Members

        public static readonly Guid MetaId_Static = new Guid("5501a87f-a9af-349c-ab29-4d47f1c4f0e0");
        public static readonly byte[] MetaData_Static = null;
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return LobbyTemplateList_Serializer.MetaId_Static; } }
        public byte[] MetaData { get { return LobbyTemplateList_Serializer.MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return LobbyTemplateList_Serializer.ReferenceMetaProviders_Static; } }

        #endregion


        #region IProtoSerializer Members

        #region Generated IProtoSerializer<> Methods

        #region Implementation for LobbyTemplateList

        public static byte[] Serialize_Static(LobbyTemplateList message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter messageWriter = new ProtoWriter();


            // A null or empty Lobbies writes no fields, so the result holds no fields at all.
            if (message.Lobbies != null)
            {
                foreach (LobbyTemplate item in message.Lobbies)
                {
                    // A null entry aborts the whole list with ProtoNullValueException.
                    if (item == null)
                    {
                        throw new ProtoNullValueException();
                    }

                    // Each template is serialized by LobbyTemplate_Serializer and stored as its
                    // own tag-1 field, so entry order is kept.
                    messageWriter.WriteBytes(1, LobbyTemplate_Serializer.Serialize_Static(item));
                }
            }


            return messageWriter.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyTemplateList)message);
        }

        public byte[] Serialize(LobbyTemplateList message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyTemplateList)message);
        }


        public static void DeserializeFields_Static(LobbyTemplateList message, ProtoReader reader)
        {
            // Entries are collected in a list and become an array once the loop ends, one element
            // per tag-1 field.
            ICollection<LobbyTemplate> tmpCol_Lobbies = new List<LobbyTemplate>();


            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        ProtoBufferRef item_ProtoBufferRef_1 = fieldReader.ToBytesRef();

                        // If a nested template lacks Id or BattleEntry, LobbyTemplate_Serializer
                        // throws, and the whole list fails rather than skipping that entry.
                        tmpCol_Lobbies.Add(LobbyTemplate_Serializer.Deserialize_Static(item_ProtoBufferRef_1.Buffer, item_ProtoBufferRef_1.Start, item_ProtoBufferRef_1.Length));

                        break;

                }
            }


            // After a successful parse Lobbies is always an array, empty when no tag-1 field was
            // present.
            message.Lobbies = tmpCol_Lobbies.ToArray();

        }

        public static LobbyTemplateList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Unlike the other serializers here, empty input is valid. With no required fields, a
            // zero length returns a new LobbyTemplateList without reading anything. This matters
            // for LobbyConfig: a list with no lobbies writes no fields, so its embedded slice has
            // length zero and still loads.
            if (!(buffer != null && buffer.Length != 0) || length == 0)
            {
                return new LobbyTemplateList();
            }

            // Range checks apply only to non-empty input, because the empty case has already
            // returned.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }


            LobbyTemplateList message = new LobbyTemplateList();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyTemplateList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer also yields a new empty-input LobbyTemplateList instead of an exception.
        /// </summary>
        public LobbyTemplateList Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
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
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        #endregion



        #endregion

        #endregion

    }



    /// <summary>
    /// Serializer for LobbyConfig. All seven fields are required on read, and the four nested ones
    /// must also be non-null on write.
    /// </summary>
    public class LobbyConfig_Serializer : IProtoSerializer<LobbyConfig>
    {
        public static readonly LobbyConfig_Serializer Instance = new LobbyConfig_Serializer();

        #region IProtoMetaProvider Members

        public static readonly Guid MetaId_Static = new Guid("d3242d4a-c2b7-3527-a56f-706979ce524c");
        public static readonly byte[] MetaData_Static = null;
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public Guid MetaId { get { return LobbyConfig_Serializer.MetaId_Static; } }
        public byte[] MetaData { get { return LobbyConfig_Serializer.MetaData_Static; } }
        public ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders { get { return LobbyConfig_Serializer.ReferenceMetaProviders_Static; } }

        #endregion


        #region IProtoSerializer Members

        #region Generated IProtoSerializer<> Methods

        #region Implementation for LobbyConfig

        public static byte[] Serialize_Static(LobbyConfig message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            ProtoWriter messageWriter = new ProtoWriter();


            // Each nested value is checked before it is written. A null field throws
            // ProtoMissingRequiredFieldException with its tag and name, the same exception a
            // reader raises when that tag is absent.
            if (message.Lobbies == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 1, "Lobbies");
            }

            // The lobby list is serialized first and stored as one tag-1 byte field. Its contents
            // are decoded only when the tree is read back.
            messageWriter.WriteBytes(1, LobbyTemplateList_Serializer.Serialize_Static(message.Lobbies));

            if (message.FreestyleMatchMaker == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 2, "FreestyleMatchMaker");
            }

            // Freestyle and ladder settings share MatchMakerConfig_Serializer and differ only by
            // tag, 2 versus 3.
            messageWriter.WriteBytes(2, MatchMakerConfig_Serializer.Serialize_Static(message.FreestyleMatchMaker));

            if (message.LadderMatchMaker == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 3, "LadderMatchMaker");
            }

            messageWriter.WriteBytes(3, MatchMakerConfig_Serializer.Serialize_Static(message.LadderMatchMaker));

            // The three second counts are always written, even when zero, so any bytes from this
            // writer pass the reader's required checks for tags 12 to 14.
            messageWriter.WriteUInt32(12, message.ApplicationExpirationSeconds, ProtoFieldEncoding.Varint);
            messageWriter.WriteUInt32(13, message.MatchExpirationSeconds, ProtoFieldEncoding.Varint);
            messageWriter.WriteUInt32(14, message.CreateMatchIntervalSeconds, ProtoFieldEncoding.Varint);

            if (message.LobbyTeams == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 19, "LobbyTeams");
            }

            // LobbyTeams is serialized by the serializer in the LobbyTeams namespace and stored
            // under tag 19.
            messageWriter.WriteBytes(19, Brivabex.Protocol.LobbyTeams.LobbyTeamTemplateList_Serializer.Serialize_Static(message.LobbyTeams));


            return messageWriter.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((LobbyConfig)message);
        }

        public byte[] Serialize(LobbyConfig message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((LobbyConfig)message);
        }


        public static void DeserializeFields_Static(LobbyConfig message, ProtoReader reader)
        {
            // One seen flag per field. Nested fields count as present as soon as their tag is
            // read, whatever the slice holds.
            bool wasReq_Lobbies = false;
            bool wasReq_FreestyleMatchMaker = false;
            bool wasReq_LadderMatchMaker = false;
            bool wasReq_ApplicationExpirationSeconds = false;
            bool wasReq_MatchExpirationSeconds = false;
            bool wasReq_CreateMatchIntervalSeconds = false;
            bool wasReq_LobbyTeams = false;


            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
                        ProtoBufferRef lobbies_ProtoBufferRef_1 = fieldReader.ToBytesRef();

                        // Example: a LobbyConfig written with an empty Lobbies array stores a
                        // zero-length tag-1 slice. LobbyTemplateList_Serializer returns an empty
                        // list for it, and wasReq_Lobbies still becomes true.
                        message.Lobbies = LobbyTemplateList_Serializer.Deserialize_Static(lobbies_ProtoBufferRef_1.Buffer, lobbies_ProtoBufferRef_1.Start, lobbies_ProtoBufferRef_1.Length);
                        wasReq_Lobbies = true;
                        break;

                    case 2:
                        ProtoBufferRef freestyleMatchMaker_ProtoBufferRef_2 = fieldReader.ToBytesRef();

                        // Any exception from a nested deserializer propagates out and aborts the
                        // whole LobbyConfig.
                        message.FreestyleMatchMaker = MatchMakerConfig_Serializer.Deserialize_Static(freestyleMatchMaker_ProtoBufferRef_2.Buffer, freestyleMatchMaker_ProtoBufferRef_2.Start, freestyleMatchMaker_ProtoBufferRef_2.Length);
                        wasReq_FreestyleMatchMaker = true;
                        break;

                    case 3:
                        ProtoBufferRef ladderMatchMaker_ProtoBufferRef_3 = fieldReader.ToBytesRef();

                        message.LadderMatchMaker = MatchMakerConfig_Serializer.Deserialize_Static(ladderMatchMaker_ProtoBufferRef_3.Buffer, ladderMatchMaker_ProtoBufferRef_3.Start, ladderMatchMaker_ProtoBufferRef_3.Length);
                        wasReq_LadderMatchMaker = true;
                        break;

                    case 12:
                        // Scalar fields read with the same Varint encoding the writer used. A
                        // repeated tag overwrites the earlier value.
                        message.ApplicationExpirationSeconds = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        wasReq_ApplicationExpirationSeconds = true;
                        break;

                    case 13:
                        message.MatchExpirationSeconds = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        wasReq_MatchExpirationSeconds = true;
                        break;

                    case 14:
                        message.CreateMatchIntervalSeconds = fieldReader.ToUInt32(ProtoFieldEncoding.Varint);
                        wasReq_CreateMatchIntervalSeconds = true;
                        break;

                    case 19:
                        ProtoBufferRef lobbyTeams_ProtoBufferRef_19 = fieldReader.ToBytesRef();

                        message.LobbyTeams = Brivabex.Protocol.LobbyTeams.LobbyTeamTemplateList_Serializer.Deserialize_Static(lobbyTeams_ProtoBufferRef_19.Buffer, lobbyTeams_ProtoBufferRef_19.Start, lobbyTeams_ProtoBufferRef_19.Length);
                        wasReq_LobbyTeams = true;
                        break;

                }
            }

            // Checks run in tag order, so when several fields are missing, the lowest tag is the
            // one reported.
            if (!wasReq_Lobbies)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 1, "Lobbies");
            }

            if (!wasReq_FreestyleMatchMaker)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 2, "FreestyleMatchMaker");
            }

            if (!wasReq_LadderMatchMaker)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 3, "LadderMatchMaker");
            }

            if (!wasReq_ApplicationExpirationSeconds)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 12, "ApplicationExpirationSeconds");
            }

            if (!wasReq_MatchExpirationSeconds)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 13, "MatchExpirationSeconds");
            }

            if (!wasReq_CreateMatchIntervalSeconds)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 14, "CreateMatchIntervalSeconds");
            }

            if (!wasReq_LobbyTeams)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 19, "LobbyTeams");
            }

        }

        public static LobbyConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null or empty input reports Lobbies as missing, because tag 1 is checked first.
            if (!(buffer != null && buffer.Length != 0) || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(LobbyConfig), 1, "Lobbies");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // start + length may not exceed the buffer, so the slice must lie wholly inside it.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }


            LobbyConfig message = new LobbyConfig();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);

            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public LobbyConfig Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer takes the empty-input path and raises the missing-Lobbies exception.
        /// </summary>
        public LobbyConfig Deserialize(byte[] buffer)
        {
            if (buffer == null)
            {
                return Deserialize_Static(null, 0, 0);
            }
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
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
            else
            {
                return Deserialize_Static(buffer, 0, buffer.Length);
            }
        }

        #endregion



        #endregion

        #endregion

    }
}
