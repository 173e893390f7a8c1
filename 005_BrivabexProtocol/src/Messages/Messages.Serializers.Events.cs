/*
 * Turns six event message types into tagged binary fields with ProtoSharp's ProtoWriter and
 * rebuilds them with ProtoReader, one serializer class per type. Each Serialize_Static first
 * embeds the bytes that Event_Serializer produces for the same object as a nested field under tag
 * 0x7f, then writes the type's own fields under tags 0x1 to 0x3. Each DeserializeFields_Static
 * walks fields in whatever order they arrive, hands a non-empty 0x7f payload back to
 * Event_Serializer.DeserializeFields_Static on the same object, and checks required tags only
 * after the loop. Instance members, explicit interface members and the static Instance all forward
 * to these static methods.
 */
namespace Brivabex.Protocol.Messages {

    /// <summary>
    /// Serializer for ContactUnblockedEvent; R (tag 0x1) and UserId (tag 0x2) are both required, so
    /// any payload lacking either fails on read.
    /// </summary>
    public class ContactUnblockedEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.ContactUnblockedEvent>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {

        /// <summary>
        /// Identifier this serializer reports through IProtoMetaProvider; it is static and
        /// read-only, so the MetaId getter below returns this same value for every instance.
        /// </summary>
        public static readonly global::System.Guid MetaId_Static = new global::System.Guid("8f734975-2d02-3c0e-a3c2-b3d06295f801");

        public global::System.Guid MetaId {
            get { return MetaId_Static; }
        }

        /// <summary>
        /// Left null, so MetaData returns null for every instance; the field is readonly and
        /// nothing in this class assigns it.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData {
            get { return MetaData_Static; }
        }

        /// <summary>
        /// Also null, so ReferenceMetaProviders reports no providers for this serializer.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Shared instance for callers that need the interface form; the class keeps no mutable
        /// state, because every call creates its own ProtoWriter or ProtoReader.
        /// </summary>
        public static readonly ContactUnblockedEvent_Serializer Instance = new ContactUnblockedEvent_Serializer();

        /// <summary>
        /// Builds the whole payload in one writer: the base event part nested under 0x7f, then R as
        /// a variant-encoded int and UserId as a 64-bit fixed-length field. Both own fields are
        /// written unconditionally, which matches the read side requiring both. A null message is
        /// rejected before any writer is created.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ContactUnblockedEvent message) {
            if (object.ReferenceEquals(message, null)) {
                throw new global::System.ArgumentNullException("message");
            }
            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();
            // The base part is serialized into its own byte array and stored as one
            // length-delimited field, so the reader can hand it back to Event_Serializer as an
            // isolated slice. It is written first, but the read loop does not depend on field
            // order.
            writer.WriteBytes(0x7f, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // The enum is cast to int for the wire and cast back to ContactUnblockedEvent.Result
            // on read, so the Variant encoding here must stay the same as the one passed to
            // ToInt32 in DeserializeFields_Static.
            writer.WriteInt32(0x1, (int) message.R, global::ProtoSharp.ProtoFieldEncoding.Variant);
            // FixedLength64 is used on both sides; changing the encoding here without changing the
            // matching ToUInt64 call would make the reader misinterpret tag 0x2.
            writer.WriteUInt64(0x2, message.UserId, global::ProtoSharp.ProtoFieldEncoding.FixedLength64);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Untyped entry point: a message of another type makes the cast throw
        /// InvalidCastException, while null passes the cast and is then rejected by
        /// Serialize_Static with ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ContactUnblockedEvent) message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.ContactUnblockedEvent message) {
            return Serialize_Static(message);
        }

        /// <summary>
        /// Explicit implementation for callers holding the non-generic IProtoSerializer; it has the
        /// same cast behaviour as SerializeObject_Static.
        /// </summary>
        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ContactUnblockedEvent) message);
        }

        /// <summary>
        /// Fills an existing message from a reader, so the base fields and this type's fields end
        /// up on one object. Fields may arrive in any order; a repeated scalar tag overwrites the
        /// earlier value, and tags other than 0x1, 0x2 and 0x7f match no case and are ignored. The
        /// has flags record which required tags were seen so the checks after the loop can throw
        /// ProtoMissingRequiredFieldException.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ContactUnblockedEvent message, global::ProtoSharp.ProtoReader reader) {
            bool hasR = false;
            bool hasUserId = false;
            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 0x1:
                    message.R = (global::Brivabex.Protocol.Messages.ContactUnblockedEvent.Result) fieldReader.ToInt32(global::ProtoSharp.ProtoFieldEncoding.Variant);
                    hasR = true;
                    break;

                    case 0x2:
                    message.UserId = fieldReader.ToUInt64(global::ProtoSharp.ProtoFieldEncoding.FixedLength64);
                    hasUserId = true;
                    break;

                    // The base part arrives as a nested payload; a zero-length slice is skipped,
                    // so the base fields keep the values the constructor gave them, and otherwise
                    // a second reader confined to that slice lets Event_Serializer read only its
                    // own fields.
                    case 0x7f: {
                        global::ProtoSharp.ProtoBufferRef bufferRef43 = fieldReader.ToBytesRef();
                        if (bufferRef43.Length > 0) {
                            global::ProtoSharp.ProtoReader valueReader0 = new global::ProtoSharp.ProtoReader(bufferRef43.Buffer, bufferRef43.Start, bufferRef43.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, valueReader0);
                        }
                        break;
                    }
                }
            }
            // Required checks run after the loop so that field order in the payload does not
            // matter; R is checked before UserId, so if both are missing only R is reported.
            if (!hasR) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ContactUnblockedEvent), 0x1, "R");
            }
            if (!hasUserId) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ContactUnblockedEvent), 0x2, "UserId");
            }
        }

        /// <summary>
        /// Validates the slice, then creates a fresh message and delegates to
        /// DeserializeFields_Static. A null or empty buffer or a zero length is reported as a
        /// missing R, since an empty payload cannot carry tag 0x1. For a 10-byte buffer, start 10
        /// fails the start check, and start 8 with length 3 fails the length check because 8 + 3 =
        /// 11 exceeds 10.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.ContactUnblockedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            // This check comes first so that a null buffer never reaches the buffer.Length reads
            // in the range checks below.
            if ((buffer == null || buffer.Length == 0) || length == 0) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ContactUnblockedEvent), 0x1, "R");
            }
            // start must point at an existing byte of the buffer, from 0 to buffer.Length - 1.
            if (start < 0 || start >= buffer.Length) {
                throw new global::System.ArgumentOutOfRangeException("start");
            }
            // A negative length, or a slice running past the end of the buffer, is rejected before
            // any reader is built.
            if ((length < 0) || ((start + length) > buffer.Length)) {
                throw new global::System.ArgumentOutOfRangeException("length");
            }
            global::Brivabex.Protocol.Messages.ContactUnblockedEvent value = new global::Brivabex.Protocol.Messages.ContactUnblockedEvent();
            global::ProtoSharp.ProtoReader reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(value, reader);
            return value;
        }

        /// <summary>
        /// Untyped form of Deserialize_Static, returning the message as object for callers that
        /// work through the non-generic interface.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.ContactUnblockedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer is passed on as an empty slice, so null and empty input both end in the
        /// same missing-R exception; otherwise the whole array is read from index 0.
        /// </summary>
        public global::Brivabex.Protocol.Messages.ContactUnblockedEvent Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Explicit interface forms forward to the same static method, so every entry point shares
        /// one validation path.
        /// </summary>
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Same null handling as the public Deserialize(byte[]) above.
        /// </summary>
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

    }

    /// <summary>
    /// Serializer for CurrencyChangedEvent, whose Gold (tag 0x1) and Diamond (tag 0x2) are unsigned
    /// 32-bit values, both required.
    /// </summary>
    public class CurrencyChangedEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.CurrencyChangedEvent>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {

        /// <summary>
        /// Fixed identifier for this serializer, distinct from the other ids in this file; MetaId
        /// returns it unchanged.
        /// </summary>
        public static readonly global::System.Guid MetaId_Static = new global::System.Guid("9e7a9629-bf99-3481-9a0b-e97ee14a09b3");

        public global::System.Guid MetaId {
            get { return MetaId_Static; }
        }

        /// <summary>
        /// Null, as for every serializer in this file; MetaData simply exposes it.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData {
            get { return MetaData_Static; }
        }

        /// <summary>
        /// Null, so this serializer reports no referenced meta providers.
        /// </summary>
        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Shared instance; it carries no per-call state, so one object serves every caller.
        /// </summary>
        public static readonly CurrencyChangedEvent_Serializer Instance = new CurrencyChangedEvent_Serializer();

        /// <summary>
        /// Writes the base event part under 0x7f, then Gold and Diamond as variant-encoded unsigned
        /// values. A value of 0 is still written, since both fields are emitted unconditionally,
        /// which keeps the required checks on the read side satisfied for any message produced
        /// here.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.CurrencyChangedEvent message) {
            if (object.ReferenceEquals(message, null)) {
                throw new global::System.ArgumentNullException("message");
            }
            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();
            // Event_Serializer receives the same object, so the base part reflects this message's
            // own base fields.
            writer.WriteBytes(0x7f, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // Gold and Diamond both use Variant encoding; the ToUInt32 calls in
            // DeserializeFields_Static must use the same encoding for each tag.
            writer.WriteUInt32(0x1, message.Gold, global::ProtoSharp.ProtoFieldEncoding.Variant);
            writer.WriteUInt32(0x2, message.Diamond, global::ProtoSharp.ProtoFieldEncoding.Variant);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// A wrong type throws InvalidCastException at the cast; null reaches Serialize_Static and
        /// throws ArgumentNullException there.
        /// </summary>
        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.CurrencyChangedEvent) message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.CurrencyChangedEvent message) {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.CurrencyChangedEvent) message);
        }

        /// <summary>
        /// Reads fields into the given message in any order: 0x1 sets Gold, 0x2 sets Diamond, 0x7f
        /// routes the nested base payload to Event_Serializer, and other tags are ignored. A
        /// payload with Gold but no Diamond throws for tag 0x2 after the loop, with Gold already
        /// assigned on the message that was passed in.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.CurrencyChangedEvent message, global::ProtoSharp.ProtoReader reader) {
            bool hasGold = false;
            bool hasDiamond = false;
            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 0x1:
                    message.Gold = fieldReader.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.Variant);
                    hasGold = true;
                    break;

                    case 0x2:
                    message.Diamond = fieldReader.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.Variant);
                    hasDiamond = true;
                    break;

                    // Same nested handling as the other event types: an empty slice is skipped, a
                    // non-empty one gets its own bounded ProtoReader.
                    case 0x7f: {
                        global::ProtoSharp.ProtoBufferRef bufferRef60 = fieldReader.ToBytesRef();
                        if (bufferRef60.Length > 0) {
                            global::ProtoSharp.ProtoReader valueReader0 = new global::ProtoSharp.ProtoReader(bufferRef60.Buffer, bufferRef60.Start, bufferRef60.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, valueReader0);
                        }
                        break;
                    }
                }
            }
            // Gold is checked before Diamond, so when both are absent the exception names Gold.
            if (!hasGold) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.CurrencyChangedEvent), 0x1, "Gold");
            }
            if (!hasDiamond) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.CurrencyChangedEvent), 0x2, "Diamond");
            }
        }

        /// <summary>
        /// Range-checks the slice before reading; empty input of any kind is reported as missing
        /// Gold, the first required field, rather than as an argument error.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.CurrencyChangedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            if ((buffer == null || buffer.Length == 0) || length == 0) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.CurrencyChangedEvent), 0x1, "Gold");
            }
            if (start < 0 || start >= buffer.Length) {
                throw new global::System.ArgumentOutOfRangeException("start");
            }
            // length may not be negative and the slice must end inside the buffer: start 4 with
            // length 6 fits a 10-byte buffer exactly, while length 7 throws.
            if ((length < 0) || ((start + length) > buffer.Length)) {
                throw new global::System.ArgumentOutOfRangeException("length");
            }
            // A new message is created for each call, so no state carries over between reads.
            global::Brivabex.Protocol.Messages.CurrencyChangedEvent value = new global::Brivabex.Protocol.Messages.CurrencyChangedEvent();
            global::ProtoSharp.ProtoReader reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(value, reader);
            return value;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.CurrencyChangedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null is mapped to Deserialize_Static(null, 0, 0), which throws the missing-Gold
        /// exception; a non-null array is read whole.
        /// </summary>
        public global::Brivabex.Protocol.Messages.CurrencyChangedEvent Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Interface form of the whole-buffer overload, with the same null mapping.
        /// </summary>
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

    }

    /// <summary>
    /// Serializer for TeamBattleAppliedEvent: R is required, while LobbyUid (tag 0x2) and
    /// ApplicationId (tag 0x3) are optional and written only when present.
    /// </summary>
    public class TeamBattleAppliedEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {

        /// <summary>
        /// Identifier reported through MetaId; like the others it is fixed when the class is
        /// initialised.
        /// </summary>
        public static readonly global::System.Guid MetaId_Static = new global::System.Guid("7f605fec-860e-31cf-8846-bb657e54c008");

        public global::System.Guid MetaId {
            get { return MetaId_Static; }
        }

        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData {
            get { return MetaData_Static; }
        }

        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Shared instance used through the interfaces; every call builds its own writer or reader.
        /// </summary>
        public static readonly TeamBattleAppliedEvent_Serializer Instance = new TeamBattleAppliedEvent_Serializer();

        /// <summary>
        /// Writes the base part and R unconditionally, then each optional field only when it has a
        /// value, so a null LobbyUid or an ApplicationId without a value leaves no field in the
        /// payload, and on read that property is left as the constructor set it.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent message) {
            if (object.ReferenceEquals(message, null)) {
                throw new global::System.ArgumentNullException("message");
            }
            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();
            writer.WriteBytes(0x7f, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(0x1, (int) message.R, global::ProtoSharp.ProtoFieldEncoding.Variant);
            // LobbyUid is a nested message, serialized by LobbyUid_Serializer into its own bytes
            // and stored as one length-delimited field.
            if (message.LobbyUid != null) {
                writer.WriteBytes(0x2, global::Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Serialize_Static(message.LobbyUid));
            }
            // ApplicationId is nullable; only its Value is written, as a 64-bit fixed-length
            // field, and the read side assigns the ulong back, which gives the property a value
            // again.
            if (message.ApplicationId.HasValue) {
                writer.WriteUInt64(0x3, message.ApplicationId.Value, global::ProtoSharp.ProtoFieldEncoding.FixedLength64);
            }
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Same cast rules as the other untyped entry points: wrong type fails at the cast, null
        /// fails in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent) message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent message) {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent) message);
        }

        /// <summary>
        /// Only R is tracked as required. Missing optional tags leave LobbyUid and ApplicationId
        /// untouched. A repeated 0x2 replaces the earlier LobbyUid rather than merging into it, and
        /// a repeated 0x3 overwrites ApplicationId.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent message, global::ProtoSharp.ProtoReader reader) {
            bool hasR = false;
            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 0x1:
                    message.R = (global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent.Result) fieldReader.ToInt32(global::ProtoSharp.ProtoFieldEncoding.Variant);
                    hasR = true;
                    break;

                    // The slice is passed straight to LobbyUid_Serializer.Deserialize_Static
                    // without the length test the 0x7f branch uses, so a zero-length slice reaches
                    // that method as is.
                    case 0x2: {
                        global::ProtoSharp.ProtoBufferRef bufferRef67 = fieldReader.ToBytesRef();
                        message.LobbyUid = global::Brivabex.Protocol.Lobbies.LobbyUid_Serializer.Deserialize_Static(bufferRef67.Buffer, bufferRef67.Start, bufferRef67.Length);
                        break;
                    }

                    // Assigning the ulong gives ApplicationId a value; a payload without tag 0x3
                    // leaves it unchanged.
                    case 0x3:
                    message.ApplicationId = fieldReader.ToUInt64(global::ProtoSharp.ProtoFieldEncoding.FixedLength64);
                    break;

                    // Nested base part, read on the same message object only when the slice is
                    // non-empty.
                    case 0x7f: {
                        global::ProtoSharp.ProtoBufferRef bufferRef70 = fieldReader.ToBytesRef();
                        if (bufferRef70.Length > 0) {
                            global::ProtoSharp.ProtoReader valueReader0 = new global::ProtoSharp.ProtoReader(bufferRef70.Buffer, bufferRef70.Start, bufferRef70.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, valueReader0);
                        }
                        break;
                    }
                }
            }
            // Only R needs a flag; the optional tags have nothing to verify.
            if (!hasR) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent), 0x1, "R");
            }
        }

        /// <summary>
        /// Null, empty or zero-length input is reported as missing R, the only required field;
        /// otherwise the slice is range-checked and read into a new message.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            if ((buffer == null || buffer.Length == 0) || length == 0) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent), 0x1, "R");
            }
            // The same start and length rules as the other serializers: start inside the buffer,
            // start + length no greater than buffer.Length.
            if (start < 0 || start >= buffer.Length) {
                throw new global::System.ArgumentOutOfRangeException("start");
            }
            if ((length < 0) || ((start + length) > buffer.Length)) {
                throw new global::System.ArgumentOutOfRangeException("length");
            }
            global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent value = new global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent();
            global::ProtoSharp.ProtoReader reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(value, reader);
            return value;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null becomes an empty slice and so the missing-R exception; a non-null array is read
        /// from index 0 to its end.
        /// </summary>
        public global::Brivabex.Protocol.Messages.TeamBattleAppliedEvent Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Interface form with identical null handling.
        /// </summary>
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

    }

    /// <summary>
    /// Serializer for ChatRoomDetachedEvent; R (tag 0x1) and ChatRoomId (tag 0x2) are both
    /// required.
    /// </summary>
    public class ChatRoomDetachedEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {

        /// <summary>
        /// Identifier exposed through MetaId; distinct from the other serializers' ids in this
        /// file.
        /// </summary>
        public static readonly global::System.Guid MetaId_Static = new global::System.Guid("4e5b0c6e-c13a-32fb-907b-851d0f82ce1c");

        public global::System.Guid MetaId {
            get { return MetaId_Static; }
        }

        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData {
            get { return MetaData_Static; }
        }

        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Shared instance for interface-based callers.
        /// </summary>
        public static readonly ChatRoomDetachedEvent_Serializer Instance = new ChatRoomDetachedEvent_Serializer();

        /// <summary>
        /// Writes the base part under 0x7f, then R as a variant int and ChatRoomId as a 64-bit
        /// fixed-length value. Both are always written, so any message serialized here passes the
        /// required checks when read back.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent message) {
            if (object.ReferenceEquals(message, null)) {
                throw new global::System.ArgumentNullException("message");
            }
            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();
            writer.WriteBytes(0x7f, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(0x1, (int) message.R, global::ProtoSharp.ProtoFieldEncoding.Variant);
            // Must stay FixedLength64 to match the ToUInt64 call for tag 0x2 on the read side.
            writer.WriteUInt64(0x2, message.ChatRoomId, global::ProtoSharp.ProtoFieldEncoding.FixedLength64);
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Wrong type fails at the cast; null fails in Serialize_Static with ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent) message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent message) {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent) message);
        }

        /// <summary>
        /// Same pattern as the other two-field events: fields in any order, last value wins for a
        /// repeated tag, unknown tags ignored, and required checks after the loop, R before
        /// ChatRoomId. Because values are written onto the caller's object as they are read, a
        /// failed check still leaves earlier fields assigned on it.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent message, global::ProtoSharp.ProtoReader reader) {
            bool hasR = false;
            bool hasChatRoomId = false;
            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 0x1:
                    // The int read here becomes a ChatRoomDetachedEvent.Result by a plain cast.
                    message.R = (global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent.Result) fieldReader.ToInt32(global::ProtoSharp.ProtoFieldEncoding.Variant);
                    hasR = true;
                    break;

                    case 0x2:
                    message.ChatRoomId = fieldReader.ToUInt64(global::ProtoSharp.ProtoFieldEncoding.FixedLength64);
                    hasChatRoomId = true;
                    break;

                    // Base part read through a second reader bounded to the nested slice; empty
                    // slices are skipped.
                    case 0x7f: {
                        global::ProtoSharp.ProtoBufferRef bufferRef71 = fieldReader.ToBytesRef();
                        if (bufferRef71.Length > 0) {
                            global::ProtoSharp.ProtoReader valueReader0 = new global::ProtoSharp.ProtoReader(bufferRef71.Buffer, bufferRef71.Start, bufferRef71.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, valueReader0);
                        }
                        break;
                    }
                }
            }
            // If the payload has ChatRoomId but not R, this check throws before ChatRoomId's check
            // is reached.
            if (!hasR) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent), 0x1, "R");
            }
            if (!hasChatRoomId) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent), 0x2, "ChatRoomId");
            }
        }

        /// <summary>
        /// Validates the slice before reading; empty input is reported as missing R, bad start or
        /// length as ArgumentOutOfRangeException.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            if ((buffer == null || buffer.Length == 0) || length == 0) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent), 0x1, "R");
            }
            if (start < 0 || start >= buffer.Length) {
                throw new global::System.ArgumentOutOfRangeException("start");
            }
            if ((length < 0) || ((start + length) > buffer.Length)) {
                throw new global::System.ArgumentOutOfRangeException("length");
            }
            // A fresh message each call; DeserializeFields_Static fills it and the required checks
            // decide whether it is returned.
            global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent value = new global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent();
            global::ProtoSharp.ProtoReader reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(value, reader);
            return value;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null becomes Deserialize_Static(null, 0, 0) and so the missing-R exception.
        /// </summary>
        public global::Brivabex.Protocol.Messages.ChatRoomDetachedEvent Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Interface form of the whole-buffer overload; same behaviour.
        /// </summary>
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

    }

    /// <summary>
    /// Serializer for EveryDayMissionIncreasedEvent, whose only own field is the repeated Missions
    /// list under tag 0x1; nothing is required, and unlike the other serializers here it accepts
    /// empty input.
    /// </summary>
    public class EveryDayMissionIncreasedEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {

        /// <summary>
        /// Identifier exposed through MetaId, distinct from the other ids in this file.
        /// </summary>
        public static readonly global::System.Guid MetaId_Static = new global::System.Guid("c8b75869-34a0-35b8-8ad4-184814405e1f");

        public global::System.Guid MetaId {
            get { return MetaId_Static; }
        }

        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData {
            get { return MetaData_Static; }
        }

        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Shared instance for interface-based callers.
        /// </summary>
        public static readonly EveryDayMissionIncreasedEvent_Serializer Instance = new EveryDayMissionIncreasedEvent_Serializer();

        /// <summary>
        /// Writes the base part, then one 0x1 field per mission in list order, each produced by
        /// MissionSnapshot_Mission_Serializer. For a list of three missions the payload holds the
        /// 0x7f field followed by three 0x1 fields.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent message) {
            if (object.ReferenceEquals(message, null)) {
                throw new global::System.ArgumentNullException("message");
            }
            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();
            writer.WriteBytes(0x7f, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            // A null Missions writes no 0x1 fields, which reads back the same as an empty list.
            if (message.Missions != null) {
                foreach (global::Brivabex.Protocol.Messages.MissionSnapshot.Mission value in message.Missions) {
                    // A null element aborts the whole call with ProtoNullValueException, so no
                    // partial payload is returned.
                    if (value == null) {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    writer.WriteBytes(0x1, global::Brivabex.Protocol.Messages.MissionSnapshot_Mission_Serializer.Serialize_Static(value));
                }
            }
            return writer.ToBytesBuffer();
        }

        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent) message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent message) {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent) message);
        }

        /// <summary>
        /// Replaces Missions with a new List before reading, so earlier contents of the message's
        /// list are discarded and the result holds an empty list, not null, when no tag 0x1
        /// appears. Each 0x1 field is decoded and appended in payload order, keeping duplicates.
        /// There are no required checks.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent message, global::ProtoSharp.ProtoReader reader) {
            message.Missions = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Messages.MissionSnapshot.Mission>();
            // Items are added through this ICollection reference, which points to the same List
            // just stored on the message.
            global::System.Collections.Generic.ICollection<global::Brivabex.Protocol.Messages.MissionSnapshot.Mission> targetCollection0 = message.Missions;
            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 0x1: {
                        global::ProtoSharp.ProtoBufferRef bufferRef72 = fieldReader.ToBytesRef();
                        // Each mission is decoded from its own slice by
                        // MissionSnapshot_Mission_Serializer, one element per 0x1 field.
                        targetCollection0.Add(global::Brivabex.Protocol.Messages.MissionSnapshot_Mission_Serializer.Deserialize_Static(bufferRef72.Buffer, bufferRef72.Start, bufferRef72.Length));
                        break;
                    }

                    // Base part, handled as in the other serializers; it may appear before or
                    // after the missions.
                    case 0x7f: {
                        global::ProtoSharp.ProtoBufferRef bufferRef73 = fieldReader.ToBytesRef();
                        if (bufferRef73.Length > 0) {
                            global::ProtoSharp.ProtoReader valueReader0 = new global::ProtoSharp.ProtoReader(bufferRef73.Buffer, bufferRef73.Start, bufferRef73.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, valueReader0);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Empty input is not an error here: a null or empty buffer or zero length returns a new
        /// event at once, without calling DeserializeFields_Static, so Missions keeps whatever the
        /// constructor set rather than the empty list a non-empty read installs.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent Deserialize_Static(byte[] buffer, int start, int length) {
            if ((buffer == null || buffer.Length == 0) || length == 0) {
                return new global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent();
            }
            // Range checks still apply once the input is non-empty.
            if (start < 0 || start >= buffer.Length) {
                throw new global::System.ArgumentOutOfRangeException("start");
            }
            if ((length < 0) || ((start + length) > buffer.Length)) {
                throw new global::System.ArgumentOutOfRangeException("length");
            }
            global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent value = new global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent();
            global::ProtoSharp.ProtoReader reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(value, reader);
            return value;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null maps to an empty slice and therefore to a freshly constructed event, not an
        /// exception.
        /// </summary>
        public global::Brivabex.Protocol.Messages.EveryDayMissionIncreasedEvent Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Interface form; null also yields a new, unfilled event.
        /// </summary>
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

    }

    /// <summary>
    /// Serializer for EveryDayMissionResetEvent: R (tag 0x1) is required, Level (tag 0x2) is
    /// optional, and Missions (tag 0x3) is repeated.
    /// </summary>
    public class EveryDayMissionResetEvent_Serializer : global::ProtoSharp.IProtoSerializer<global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent>, global::ProtoSharp.IProtoSerializer, global::ProtoSharp.Inspection.IProtoMetaProvider {

        /// <summary>
        /// Identifier exposed through MetaId.
        /// </summary>
        public static readonly global::System.Guid MetaId_Static = new global::System.Guid("d6867774-4379-393c-82ff-a8fe93c655df");

        public global::System.Guid MetaId {
            get { return MetaId_Static; }
        }

        public static readonly byte[] MetaData_Static = null;

        public byte[] MetaData {
            get { return MetaData_Static; }
        }

        public static readonly global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

        public global::ProtoSharp.Inspection.IProtoMetaProvider[] ReferenceMetaProviders {
            get { return ReferenceMetaProviders_Static; }
        }

        /// <summary>
        /// Shared instance for interface-based callers.
        /// </summary>
        public static readonly EveryDayMissionResetEvent_Serializer Instance = new EveryDayMissionResetEvent_Serializer();

        /// <summary>
        /// Writes the base part and R, then Level only when it has a value, then each mission as
        /// its own 0x3 field in list order.
        /// </summary>
        public static byte[] Serialize_Static(global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent message) {
            if (object.ReferenceEquals(message, null)) {
                throw new global::System.ArgumentNullException("message");
            }
            global::ProtoSharp.ProtoWriter writer = new global::ProtoSharp.ProtoWriter();
            writer.WriteBytes(0x7f, global::Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
            writer.WriteInt32(0x1, (int) message.R, global::ProtoSharp.ProtoFieldEncoding.Variant);
            // Level is nullable; an absent value writes no field, and the reader then leaves Level
            // as the constructor set it.
            if (message.Level.HasValue) {
                writer.WriteUInt32(0x2, message.Level.Value, global::ProtoSharp.ProtoFieldEncoding.Variant);
            }
            // A null Missions writes nothing for 0x3, and a null element throws
            // ProtoNullValueException before any bytes are returned.
            if (message.Missions != null) {
                foreach (global::Brivabex.Protocol.Messages.MissionSnapshot.Mission value in message.Missions) {
                    if (value == null) {
                        throw new global::ProtoSharp.ProtoNullValueException();
                    }
                    writer.WriteBytes(0x3, global::Brivabex.Protocol.Messages.MissionSnapshot_Mission_Serializer.Serialize_Static(value));
                }
            }
            return writer.ToBytesBuffer();
        }

        /// <summary>
        /// Wrong type fails at the cast; null fails in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent) message);
        }

        public byte[] Serialize(global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent message) {
            return Serialize_Static(message);
        }

        byte[] global::ProtoSharp.IProtoSerializer.Serialize(object message) {
            return Serialize_Static((global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent) message);
        }

        /// <summary>
        /// Collects missions in a local List and stores them on the message, as an array, only
        /// after the R check passes; if R is missing, Missions is left untouched. With no 0x3
        /// fields the message gets an empty array, not null. Level keeps its previous value when
        /// tag 0x2 is absent.
        /// </summary>
        public static void DeserializeFields_Static(global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent message, global::ProtoSharp.ProtoReader reader) {
            bool hasR = false;
            // Kept local rather than on the message so that a payload failing the required check
            // does not leave a partly filled collection on it.
            global::System.Collections.Generic.ICollection<global::Brivabex.Protocol.Messages.MissionSnapshot.Mission> targetCollection0 = new global::System.Collections.Generic.List<global::Brivabex.Protocol.Messages.MissionSnapshot.Mission>();
            foreach (global::ProtoSharp.ProtoFieldReader fieldReader in reader) {
                switch (fieldReader.Tag) {
                    case 0x1:
                    message.R = (global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent.Result) fieldReader.ToInt32(global::ProtoSharp.ProtoFieldEncoding.Variant);
                    hasR = true;
                    break;

                    case 0x2:
                    // Assigning the uint gives Level a value; a repeated 0x2 overwrites it.
                    message.Level = fieldReader.ToUInt32(global::ProtoSharp.ProtoFieldEncoding.Variant);
                    break;

                    case 0x3: {
                        global::ProtoSharp.ProtoBufferRef bufferRef74 = fieldReader.ToBytesRef();
                        // Each mission is decoded from its own slice and appended in payload
                        // order.
                        targetCollection0.Add(global::Brivabex.Protocol.Messages.MissionSnapshot_Mission_Serializer.Deserialize_Static(bufferRef74.Buffer, bufferRef74.Start, bufferRef74.Length));
                        break;
                    }

                    // Base part read on the same object when its slice is non-empty.
                    case 0x7f: {
                        global::ProtoSharp.ProtoBufferRef bufferRef75 = fieldReader.ToBytesRef();
                        if (bufferRef75.Length > 0) {
                            global::ProtoSharp.ProtoReader valueReader0 = new global::ProtoSharp.ProtoReader(bufferRef75.Buffer, bufferRef75.Start, bufferRef75.Length);
                            global::Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, valueReader0);
                        }
                        break;
                    }
                }
            }
            // Thrown before the missions are assigned, which is why the assignment comes after
            // this check.
            if (!hasR) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent), 0x1, "R");
            }
            // ToArray copies the collected items in payload order, so the message holds an array
            // sized to the number of 0x3 fields, for example length 2 when two missions were read.
            message.Missions = System.Linq.Enumerable.ToArray(targetCollection0);
        }

        /// <summary>
        /// Null, empty or zero-length input is reported as missing R; otherwise the slice is
        /// range-checked and read into a new message.
        /// </summary>
        public static global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent Deserialize_Static(byte[] buffer, int start, int length) {
            if ((buffer == null || buffer.Length == 0) || length == 0) {
                throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent), 0x1, "R");
            }
            // start must fall inside the buffer and start + length must not pass its end.
            if (start < 0 || start >= buffer.Length) {
                throw new global::System.ArgumentOutOfRangeException("start");
            }
            if ((length < 0) || ((start + length) > buffer.Length)) {
                throw new global::System.ArgumentOutOfRangeException("length");
            }
            global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent value = new global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent();
            global::ProtoSharp.ProtoReader reader = new global::ProtoSharp.ProtoReader(buffer, start, length);
            DeserializeFields_Static(value, reader);
            return value;
        }

        public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        public global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Null becomes an empty slice and so the missing-R exception; a non-null array is read
        /// whole.
        /// </summary>
        public global::Brivabex.Protocol.Messages.EveryDayMissionResetEvent Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Interface form of the whole-buffer overload, with identical null handling.
        /// </summary>
        object global::ProtoSharp.IProtoSerializer.Deserialize(byte[] buffer) {
            if (buffer == null) {
                return Deserialize_Static(null, 0, 0);
            }
            return Deserialize_Static(buffer, 0, buffer.Length);
        }

    }

}
