/*
 * Converts five nested message types (BattleTutorialProgress.Group,
 * ObjectStorageSnapshot.Manifest, ContactsSnapshot.Contact, LadderTournamentSnapshot.Season and
 * MissionSnapshot.Mission) to and from tagged binary fields using the ProtoSharp writer and
 * reader. Each serializer class follows the same path. Serialize_Static writes the fields in tag
 * order and returns the writer's buffer. Deserialize_Static validates the byte slice, creates an
 * empty message and passes it to DeserializeFields_Static, which assigns fields by tag and then
 * checks that every required tag appeared. Instance methods, object-typed static wrappers and
 * explicit IProtoSerializer members all forward to these static methods, so each class holds no
 * state beyond read-only statics.
 */
using System;
using System.Collections.Generic;
using ProtoSharp;
using ProtoSharp.Inspection;
namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// Handles BattleTutorialProgress.Group as three required fields: the gameplay enum narrowed to
    /// a byte at tag 1, the character role at tag 2 and the chapter id at tag 3.
    /// </summary>
    public class BattleTutorialProgress_Group_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group>, IProtoMetaProvider
    {
        /// <summary>
        /// The class has no instance fields, and every instance member forwards to a static method.
        /// This single shared instance is therefore enough for any caller that needs an
        /// IProtoSerializer or IProtoMetaProvider object.
        /// </summary>
        public static readonly BattleTutorialProgress_Group_Serializer Instance = new BattleTutorialProgress_Group_Serializer();

        /// <summary>
        /// These properties return the static values, so every caller sees the same GUID and the
        /// same shared arrays whichever instance it holds.
        /// </summary>
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Each of the five serializers in this file has its own fixed GUID, so MetaId tells them
        /// apart.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("365a2503-046e-3aa8-9b93-5e090a415ed5");

        /// <summary>
        /// The value is null rather than an empty array, so code reading MetaData must handle null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        /// <summary>
        /// This is also null, so ReferenceMetaProviders yields null rather than an empty list.
        /// </summary>
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Writes tags 1, 2 and 3 in order and returns the finished buffer. A fresh writer is
        /// created on each call, so no output is shared between calls.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group message)
        {
            // A null message is rejected before any writer exists, so no partial output is
            // produced.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();
            // Gameplay is cast to byte before it widens to int, so the written value lies in
            // 0–255. The reader applies the same byte narrowing on the way back.
            writer.WriteInt32(1, (byte) message.@Gameplay);
            // The character role is written as its integer value. On read, that integer is cast
            // back to CharacterRole without checking that it names a defined member.
            writer.WriteInt32(2, (int) message.@Character);
            // ChapterId is unsigned and paired with ToUInt32 at tag 3 in DeserializeFields_Static.
            writer.WriteUInt32(3, message.@ChapterId);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// This is the object-typed entry point. A null argument casts to null and then reaches the
        /// ArgumentNullException above. An object of any other type fails the cast with
        /// InvalidCastException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group) message);
        }

        /// <summary>
        /// This is the typed interface member, with the same behaviour as Serialize_Static.
        /// </summary>
        public byte[] Serialize(global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// This explicit member is reachable only through a non-generic IProtoSerializer reference
        /// and performs the same cast as SerializeObject_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group) message);
        }


        /// <summary>
        /// Fills an existing message from the reader. Fields may arrive in any order. A tag seen
        /// twice overwrites its earlier value, because each case simply assigns.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group message, ProtoReader reader)
        {
            // Each presence flag records whether its tag occurred at all, not whether the value
            // differs from the default. An explicit zero therefore still counts as present.
            bool gameplayFieldFound = false;
            bool characterFieldFound = false;
            bool chapterIdFieldFound = false;

            foreach (var field in reader)
            {
                // There is no default branch, so tags other than 1–3 are skipped. An input that
                // also carries, say, tag 7 still deserializes as long as tags 1–3 are present.
                switch (field.Tag)
                {
                    case 1:
                        // The int read here is truncated to a byte before it becomes the enum,
                        // mirroring the write path. For example, an incoming 300 becomes 44.
                        message.@Gameplay = (global::Brivabex.Protocol.Battle.BattleGameplay) (byte) field.ToInt32();
                        gameplayFieldFound = true;
                        break;
                    case 2:
                        message.@Character = (global::Brivabex.Protocol.Characters.CharacterRole) field.ToInt32();
                        characterFieldFound = true;
                        break;
                    case 3:
                        message.@ChapterId = field.ToUInt32();
                        chapterIdFieldFound = true;
                        break;
                }
            }

            // Required checks run after the loop, in tag order, so when several tags are missing
            // the exception names the lowest one. By this point the message has already been
            // partly filled.
            if (!gameplayFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group), 1, "Gameplay");
            }

            if (!characterFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group), 2, "Character");
            }

            if (!chapterIdFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group), 3, "ChapterId");
            }
        }

        /// <summary>
        /// Validates the slice buffer[start .. start+length), then builds a fresh message and reads
        /// fields from that range only.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer, or a zero length, cannot hold tag 1, so it is reported as a
            // missing first required field rather than an argument error. This check comes first
            // so that the later reads of buffer.Length never see null.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group), 1, "Gameplay");
            }

            // start must index into the buffer. With a 10-byte buffer, start 9 passes and start 10
            // is rejected.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // The slice must end within the buffer. For 10 bytes and start 4, length 6 passes
            // (4+6=10), while length 7 throws because 11 > 10.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            // The message comes from its parameterless constructor before any field is read.
            var message = new global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group();
            var reader = new ProtoReader(buffer, start, length);
            // The message is returned only if every required tag was found. Otherwise the
            // exception from DeserializeFields_Static propagates and the partly filled object is
            // never handed out.
            DeserializeFields_Static(message, reader);
            return message;
        }

        /// <summary>
        /// Object-returning static form, for callers that do not know the message type at compile
        /// time.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// This overload reads the whole buffer. A null buffer is routed through Deserialize_Static
        /// with length 0, so it ends in ProtoMissingRequiredFieldException rather than a
        /// NullReferenceException from buffer.Length.
        /// </summary>
        public global::Brivabex.Protocol.Messages.BattleTutorialProgress.Group Deserialize(byte[] buffer)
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

        /// <summary>
        /// Explicit non-generic member that returns the typed result boxed as object.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Uses the same null routing as the typed whole-buffer overload, but returns the message
        /// as object for callers that hold only the non-generic interface.
        /// </summary>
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
    }

    /// <summary>
    /// Handles ObjectStorageSnapshot.Manifest as four required scalars (Id, FileBytes, ChunkSize,
    /// CreateTime) plus an optional packed list of chunk indices at tag 4.
    /// </summary>
    public class ObjectStorageSnapshot_Manifest_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest>, IProtoMetaProvider
    {
        /// <summary>
        /// This is the shared instance, stateless like the other serializers in this file.
        /// </summary>
        public static readonly ObjectStorageSnapshot_Manifest_Serializer Instance = new ObjectStorageSnapshot_Manifest_Serializer();

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// This GUID is distinct from the other four in this file.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("f3995a8f-d2ed-33fc-9067-e54e85eece53");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Writes tags 1 to 5 in order. Tag 4 is left out entirely when the list is null.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();
            // Id uses Fixed encoding, and the tag 1 case in DeserializeFields_Static requests the
            // same encoding. The two calls have to change together.
            writer.WriteUInt64(1, message.@Id, encoding: ProtoFieldEncoding.Fixed);
            writer.WriteUInt32(2, message.@FileBytes);
            writer.WriteUInt32(3, message.@ChunkSize);
            // A null list writes nothing for tag 4, and the reader then produces an empty list. A
            // null list therefore comes back from a round trip as an empty one, not as null.
            if (message.@UploadedChunkIndices != null)
            {
                // All indices go into one packed field with fixed-width elements. The reader calls
                // ToPackedInt32s with the same Fixed encoding.
                writer.WritePackedInt32s(4, message.@UploadedChunkIndices, encoding: ProtoFieldEncoding.Fixed);
            }

            // CreateTime is written as a signed fixed-width value and read back at tag 5 by the
            // matching ToInt64 call with Fixed encoding.
            writer.WriteInt64(5, message.@CreateTime, encoding: ProtoFieldEncoding.Fixed);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// The cast has the same null and wrong-type outcomes as in the other serializers.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest) message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest) message);
        }


        /// <summary>
        /// Reads into the message. The chunk list is replaced before any field is read, and tag 4
        /// is the only tag here without a presence check.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest message, ProtoReader reader)
        {
            bool idFieldFound = false;
            bool fileBytesFieldFound = false;
            bool chunkSizeFieldFound = false;
            // A new List is created on each call, so any list the message held before is dropped
            // and each deserialized manifest owns its own list.
            message.UploadedChunkIndices = new List<int>();
            // The alias is typed as ICollection because the loop below only needs Add.
            ICollection<int> UploadedChunkIndicesList = message.UploadedChunkIndices;
            bool createTimeFieldFound = false;

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        message.@Id = field.ToUInt64(encoding: ProtoFieldEncoding.Fixed);
                        idFieldFound = true;
                        break;
                    case 2:
                        message.@FileBytes = field.ToUInt32();
                        fileBytesFieldFound = true;
                        break;
                    case 3:
                        message.@ChunkSize = field.ToUInt32();
                        chunkSizeFieldFound = true;
                        break;
                    // Packed values are appended, not assigned. If tag 4 occurs twice, say with
                    // [0, 1] and then [2], the list ends as [0, 1, 2], whereas scalar tags keep
                    // only their last occurrence.
                    case 4:
                        foreach (var value in field.ToPackedInt32s(encoding: ProtoFieldEncoding.Fixed))
                        {
                            UploadedChunkIndicesList.Add(value);
                        }

                        break;
                    case 5:
                        message.@CreateTime = field.ToInt64(encoding: ProtoFieldEncoding.Fixed);
                        createTimeFieldFound = true;
                        break;
                }
            }

            // Tag 4 has no check, so a manifest with no uploaded chunks is accepted and ends with
            // an empty list.
            if (!idFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest), 1, "Id");
            }

            if (!fileBytesFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest), 2, "FileBytes");
            }

            if (!chunkSizeFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest), 3, "ChunkSize");
            }

            // CreateTime is checked last even though tag 4 comes before it, because tag 4 is
            // optional.
            if (!createTimeFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest), 5, "CreateTime");
            }
        }

        /// <summary>
        /// Applies the same slice validation as the other serializers, then fills a new Manifest.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is reported against Id, the first required tag.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest), 1, "Id");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            // The list assigned here by any constructor is replaced at the start of
            // DeserializeFields_Static.
            var message = new global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Whole-buffer overload with the same null-to-exception routing as the other classes.
        /// </summary>
        public global::Brivabex.Protocol.Messages.ObjectStorageSnapshot.Manifest Deserialize(byte[] buffer)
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

        /// <summary>
        /// Non-generic whole-buffer overload that returns the manifest as object.
        /// </summary>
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
    }

    /// <summary>
    /// Handles ContactsSnapshot.Contact as two fixed-width 64-bit ids, three booleans and a
    /// fixed-width creation time, with all six fields required.
    /// </summary>
    public class ContactsSnapshot_Contact_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact>, IProtoMetaProvider
    {
        /// <summary>
        /// This is the shared stateless instance for the contact serializer.
        /// </summary>
        public static readonly ContactsSnapshot_Contact_Serializer Instance = new ContactsSnapshot_Contact_Serializer();

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// This identifier is distinct from the other four in this file.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("b0be4e72-8e92-3a3c-8e7a-a26a4ac28fd1");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Writes tags 1 to 6 in order. The message is the only reference value involved, so the
        /// null check is the only failure here.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();
            // UserId at tag 1 and ChatRoomId at tag 5 are written with Fixed encoding and read
            // back with the same encoding.
            writer.WriteUInt64(1, message.@UserId, encoding: ProtoFieldEncoding.Fixed);
            // The three flags sit at separate tags (2, 3 and 4), so each is set independently. No
            // combination of them is rejected here.
            writer.WriteBool(2, message.@IsFollowing);
            writer.WriteBool(3, message.@IsFollowed);
            writer.WriteBool(4, message.@IsBlocking);
            writer.WriteUInt64(5, message.@ChatRoomId, encoding: ProtoFieldEncoding.Fixed);
            // CreateTime pairs with the ToInt64 call at tag 6 using Fixed encoding.
            writer.WriteInt64(6, message.@CreateTime, encoding: ProtoFieldEncoding.Fixed);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact) message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit non-generic member that casts and forwards like the others.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact) message);
        }


        /// <summary>
        /// Keeps one presence flag per tag. A contact missing any tag fails only after the whole
        /// input has been read.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact message, ProtoReader reader)
        {
            bool userIdFieldFound = false;
            bool isFollowingFieldFound = false;
            bool isFollowedFieldFound = false;
            bool isBlockingFieldFound = false;
            bool chatRoomIdFieldFound = false;
            bool createTimeFieldFound = false;

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        message.@UserId = field.ToUInt64(encoding: ProtoFieldEncoding.Fixed);
                        userIdFieldFound = true;
                        break;
                    case 2:
                        // The flag is set whenever tag 2 occurs, even when the value read is
                        // false, so false counts as a present value.
                        message.@IsFollowing = field.ToBool();
                        isFollowingFieldFound = true;
                        break;
                    case 3:
                        message.@IsFollowed = field.ToBool();
                        isFollowedFieldFound = true;
                        break;
                    case 4:
                        message.@IsBlocking = field.ToBool();
                        isBlockingFieldFound = true;
                        break;
                    case 5:
                        // ChatRoomId must be read with the encoding used at tag 5 on write.
                        message.@ChatRoomId = field.ToUInt64(encoding: ProtoFieldEncoding.Fixed);
                        chatRoomIdFieldFound = true;
                        break;
                    case 6:
                        message.@CreateTime = field.ToInt64(encoding: ProtoFieldEncoding.Fixed);
                        createTimeFieldFound = true;
                        break;
                }
            }

            // Checks run in tag order 1 to 6. An input carrying only tags 1 and 3 is reported as
            // missing IsFollowing (tag 2).
            if (!userIdFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact), 1, "UserId");
            }

            if (!isFollowingFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact), 2, "IsFollowing");
            }

            if (!isFollowedFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact), 3, "IsFollowed");
            }

            if (!isBlockingFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact), 4, "IsBlocking");
            }

            if (!chatRoomIdFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact), 5, "ChatRoomId");
            }

            if (!createTimeFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact), 6, "CreateTime");
            }
        }

        /// <summary>
        /// Validates the slice, then fills a new Contact through DeserializeFields_Static.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null, empty or zero-length input is reported against UserId at tag 1.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact), 1, "UserId");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // The same end-of-slice rule applies as above: start plus length may equal the buffer
            // length but not exceed it.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer becomes a missing-UserId exception by way of Deserialize_Static.
        /// </summary>
        public global::Brivabex.Protocol.Messages.ContactsSnapshot.Contact Deserialize(byte[] buffer)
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

        /// <summary>
        /// Non-generic whole-buffer overload that returns the contact as object.
        /// </summary>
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
    }

    /// <summary>
    /// Handles LadderTournamentSnapshot.Season as an id and a cup total written as unsigned ints,
    /// plus two LadderTier values written as ints. All four fields are required.
    /// </summary>
    public class LadderTournamentSnapshot_Season_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season>, IProtoMetaProvider
    {
        /// <summary>
        /// This is the shared stateless instance for the season serializer.
        /// </summary>
        public static readonly LadderTournamentSnapshot_Season_Serializer Instance = new LadderTournamentSnapshot_Season_Serializer();

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// This identifier is distinct from the other four in this file.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("49be850c-b48a-3570-be39-52d15ee067d9");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// Writes tags 1 to 4 in order. Every field is a value type, so only a null message can
        /// fail here.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();
            writer.WriteUInt32(1, message.@Id);
            writer.WriteUInt32(2, message.@TotalCups);
            // Tier and BestTier go through the same int conversion. No ordering between the two
            // values is checked here.
            writer.WriteInt32(3, (int) message.@Tier);
            writer.WriteInt32(4, (int) message.@BestTier);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season) message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit non-generic member that casts the object to Season.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season) message);
        }


        /// <summary>
        /// Fills the season from the reader. A repeated tag keeps only its last value.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season message, ProtoReader reader)
        {
            bool idFieldFound = false;
            bool totalCupsFieldFound = false;
            bool tierFieldFound = false;
            bool bestTierFieldFound = false;

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        message.@Id = field.ToUInt32();
                        idFieldFound = true;
                        break;
                    case 2:
                        message.@TotalCups = field.ToUInt32();
                        totalCupsFieldFound = true;
                        break;
                    case 3:
                        // The cast from int to LadderTier accepts any integer, including values
                        // with no named member.
                        message.@Tier = (global::Brivabex.Protocol.Users.LadderTier) field.ToInt32();
                        tierFieldFound = true;
                        break;
                    case 4:
                        message.@BestTier = (global::Brivabex.Protocol.Users.LadderTier) field.ToInt32();
                        bestTierFieldFound = true;
                        break;
                }
            }

            // Missing tags are reported in order Id, TotalCups, Tier, BestTier, so the lowest
            // missing tag is named.
            if (!idFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season), 1, "Id");
            }

            if (!totalCupsFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season), 2, "TotalCups");
            }

            if (!tierFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season), 3, "Tier");
            }

            if (!bestTierFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season), 4, "BestTier");
            }
        }

        /// <summary>
        /// Validates the slice, then fills a new Season.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is reported against Id at tag 1.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season), 1, "Id");
            }

            // With buffer length 8, start values 0–7 are accepted.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer ends in the missing-Id exception rather than a null dereference.
        /// </summary>
        public global::Brivabex.Protocol.Messages.LadderTournamentSnapshot.Season Deserialize(byte[] buffer)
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

        /// <summary>
        /// Non-generic whole-buffer overload that returns the season as object.
        /// </summary>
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
    }

    /// <summary>
    /// Handles MissionSnapshot.Mission as a required string GroupId followed by three required
    /// unsigned counters: Level, Slot and Count.
    /// </summary>
    public class MissionSnapshot_Mission_Serializer : IProtoSerializer<global::Brivabex.Protocol.Messages.MissionSnapshot.Mission>, IProtoMetaProvider
    {
        /// <summary>
        /// This is the shared stateless instance for the mission serializer.
        /// </summary>
        public static readonly MissionSnapshot_Mission_Serializer Instance = new MissionSnapshot_Mission_Serializer();

        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// This identifier is distinct from the other four in this file.
        /// </summary>
        public static readonly System.Guid MetaId_Static = new System.Guid("3f09b221-3970-34d0-979f-f50dad0d2103");

        public static readonly byte[] MetaData_Static = null;

        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        /// <summary>
        /// This is the only serializer here that can fail after the message null check, because
        /// GroupId is a reference that may be null.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.MissionSnapshot.Mission message)
        {
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            var writer = new ProtoWriter();
            // GroupId is the one required field checked on write. A null value throws before any
            // field is written, so no partial buffer is returned.
            if (message.@GroupId == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.MissionSnapshot.Mission), 1, "GroupId");
            }

            // The string is written length-delimited, and the reader uses ToString with the same
            // encoding at tag 1.
            writer.WriteString(1, message.@GroupId, encoding: ProtoFieldEncoding.LengthDelimited);
            // Level, Slot and Count are plain unsigned ints, read back with ToUInt32 at tags 2 to
            // 4.
            writer.WriteUInt32(2, message.@Level);
            writer.WriteUInt32(3, message.@Slot);
            writer.WriteUInt32(4, message.@Count);
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.MissionSnapshot.Mission) message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.MissionSnapshot.Mission message)
        {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit non-generic member that casts the object to Mission.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((global::Brivabex.Protocol.Messages.MissionSnapshot.Mission) message);
        }


        /// <summary>
        /// Reads the mission fields. A repeated tag 1 replaces the earlier string, just as repeated
        /// numeric tags replace their values.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.MissionSnapshot.Mission message, ProtoReader reader)
        {
            bool groupIdFieldFound = false;
            bool levelFieldFound = false;
            bool slotFieldFound = false;
            bool countFieldFound = false;

            foreach (var field in reader)
            {
                switch (field.Tag)
                {
                    case 1:
                        // The string is decoded with the encoding used on write, and the flag is
                        // set whenever tag 1 occurs.
                        message.@GroupId = field.ToString(encoding: ProtoFieldEncoding.LengthDelimited);
                        groupIdFieldFound = true;
                        break;
                    case 2:
                        message.@Level = field.ToUInt32();
                        levelFieldFound = true;
                        break;
                    case 3:
                        message.@Slot = field.ToUInt32();
                        slotFieldFound = true;
                        break;
                    case 4:
                        message.@Count = field.ToUInt32();
                        countFieldFound = true;
                        break;
                }
            }

            // This enforces on read the same GroupId requirement that Serialize_Static enforces on
            // write.
            if (!groupIdFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.MissionSnapshot.Mission), 1, "GroupId");
            }

            if (!levelFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.MissionSnapshot.Mission), 2, "Level");
            }

            if (!slotFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.MissionSnapshot.Mission), 3, "Slot");
            }

            // Count is checked last, so an input missing only tag 4 fails here after all other
            // fields were set.
            if (!countFieldFound)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.MissionSnapshot.Mission), 4, "Count");
            }
        }

        /// <summary>
        /// Validates the slice, then fills a new Mission.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.MissionSnapshot.Mission Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is reported against GroupId at tag 1.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.MissionSnapshot.Mission), 1, "GroupId");
            }

            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            var message = new global::Brivabex.Protocol.Messages.MissionSnapshot.Mission();
            var reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.MissionSnapshot.Mission Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer ends in the missing-GroupId exception by way of Deserialize_Static.
        /// </summary>
        public global::Brivabex.Protocol.Messages.MissionSnapshot.Mission Deserialize(byte[] buffer)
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

        /// <summary>
        /// Non-generic whole-buffer overload that returns the mission as object, with the same null
        /// routing.
        /// </summary>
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
    }
}
