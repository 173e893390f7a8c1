/*
 * Converts six message types to and from ProtoSharp's tagged binary format, using one ProtoWriter
 * per Serialize_Static call and one ProtoReader per Deserialize_Static call. Each serializer class
 * keeps its logic in static methods, and the instance, object-typed and interface members pass
 * straight through to them, so the shared Instance holds no state of its own. Types that build on
 * a base message write the base's fields first, as a nested byte block under tag 127. On reading,
 * that block goes to the base serializer's DeserializeFields_Static on the same object. Repeated
 * children are written as one bytes field per element and collected back into arrays after the
 * read loop. The three modifier types treat every field as required, while the list types return a
 * fresh message for empty input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Handles a modifier holding a float value: tags 1 to 3 carry Name, Type and Value, and tag
    /// 127 carries the fields of the base modifier message.
    /// </summary>
    public class RuneTemplate_FloatPropertyModifier_Serializer : IProtoSerializer<RuneTemplate.FloatPropertyModifier>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// All members delegate to statics, so this single shared object holds no per-call state
        /// and can be handed to anything expecting IProtoSerializer or IProtoMetaProvider.
        /// </summary>
        public static readonly RuneTemplate_FloatPropertyModifier_Serializer Instance = new RuneTemplate_FloatPropertyModifier_Serializer();
        /// <summary>
        /// Constant exposed through MetaId; every instance reports the same value because the
        /// property only returns this field.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid("edfb4c68-9577-3357-b03d-6328c513ed02");
        public Guid MetaId { get { return MetaId_Static; } }
        /// <summary>
        /// Both metadata members are null here, so an IProtoMetaProvider consumer gets no schema
        /// bytes and no referenced providers from this class.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        /// <summary>
        /// Writes the base block first, then the three own fields. The enums are cast to their int
        /// values and written as variable-length integers, so a Name whose underlying value is 5
        /// goes on the wire as the int 5 under tag 1. All fields are written unconditionally, so
        /// defaults are emitted too. A null message fails before any writer is created.
        /// </summary>
        public static byte[] Serialize_Static(RuneTemplate.FloatPropertyModifier message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            // The base serializer encodes the inherited fields into a separate array, which is
            // embedded whole as one bytes field. Case 127 of DeserializeFields_Static reverses
            // this by opening a sub-reader over exactly that slice.
            writer.WriteBytes(127, RuneTemplate_Modifier_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.Name, ProtoFieldEncoding.Variable);
            writer.WriteInt32(2, (int)message.Type, ProtoFieldEncoding.Variable);
            writer.WriteFloat(3, message.Value);
            return writer.ToBytesBuffer();
        }
        /// <summary>
        /// The cast throws InvalidCastException for another type, while a null passes the cast and
        /// then reaches the ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((RuneTemplate.FloatPropertyModifier)message); }
        public byte[] Serialize(RuneTemplate.FloatPropertyModifier message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((RuneTemplate.FloatPropertyModifier)message); }
        /// <summary>
        /// Fills an object the caller already created instead of building one, so a derived
        /// serializer can pass its own message here and layer its fields on top. Tags may arrive in
        /// any order. A repeated tag overwrites the earlier value, and tags outside the switch are
        /// skipped without error. The required-field checks run only after the whole buffer is
        /// consumed.
        /// </summary>
        public static void DeserializeFields_Static(RuneTemplate.FloatPropertyModifier message, ProtoReader reader)
        {
            // One flag per required field, set when its tag is seen. A field present with value
            // zero still counts as present.
            bool hasName = false;
            bool hasType = false;
            bool hasValue = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case (1):
                        // The raw int is cast to the enum without a range check, so a value with
                        // no named member is stored as is.
                        message.Name = (RuneTemplate.FloatPropertyName)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        hasName = true;
                        break;
                    case (2):
                        message.Type = (Brivabex.Protocol.Battle.ChangableFloatProperty.ModifierType)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        hasType = true;
                        break;
                    case (3):
                        message.Value = fieldReader.ToFloat();
                        hasValue = true;
                        break;
                    case (127):
                        // A zero-length base block is skipped, and the inherited fields keep
                        // whatever the constructor gave them. Otherwise they are decoded straight
                        // into this same message object.
                        ProtoBufferRef bytes = fieldReader.ToBytesRef();
                        if (bytes.Length > 0)
                        {
                            ProtoReader parentReader = new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length);
                            RuneTemplate_Modifier_Serializer.DeserializeFields_Static(message, parentReader);
                        }
                        break;
                }
            }
            // The checks run in tag order, so when several fields are absent, only the first
            // missing one (Name before Type before Value) is reported.
            if (!hasName) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.FloatPropertyModifier), 1, "Name");
            if (!hasType) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.FloatPropertyModifier), 2, "Type");
            if (!hasValue) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.FloatPropertyModifier), 3, "Value");
        }
        public static RuneTemplate.FloatPropertyModifier Deserialize_Static(byte[] buffer, int start, int length)
        {
            // A null or empty buffer, or a zero length, is treated as a message with no fields and
            // reported as missing Name (tag 1), not as an argument error. This check comes first
            // so buffer.Length below is never read on null.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.FloatPropertyModifier), 1, "Name");
            // start must point inside the buffer. For a 10-byte buffer, start 10 throws here,
            // since zero lengths were already handled above.
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            // The slice must end within the buffer. With a 10-byte buffer, start 4 and length 7
            // give 11, which exceeds 10 and throws.
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            // The message is created here and filled in place. If a required field is missing, the
            // exception escapes and the half-filled object is never returned.
            RuneTemplate.FloatPropertyModifier message = new RuneTemplate.FloatPropertyModifier();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public RuneTemplate.FloatPropertyModifier Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        /// <summary>
        /// A null buffer is sent as (null, 0, 0) so it raises the same missing-field exception as
        /// an empty one, instead of a NullReferenceException on buffer.Length.
        /// </summary>
        public RuneTemplate.FloatPropertyModifier Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
    /// <summary>
    /// Handles the modifier whose Name and Type come from the uint property enums. Its tags and
    /// wire types match the float modifier field for field, with Value written and read as a float.
    /// </summary>
    public class RuneTemplate_UIntPropertyModifier_Serializer : IProtoSerializer<RuneTemplate.UIntPropertyModifier>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly RuneTemplate_UIntPropertyModifier_Serializer Instance = new RuneTemplate_UIntPropertyModifier_Serializer();
        public static readonly Guid MetaId_Static = new Guid("76945c57-0b16-33d7-a50d-f6e6f43d3cf5");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        /// <summary>
        /// The byte layout matches RuneTemplate_FloatPropertyModifier_Serializer tag for tag, and
        /// no type marker is written. Which of the two classes decodes a buffer is therefore chosen
        /// by the caller, not by the bytes.
        /// </summary>
        public static byte[] Serialize_Static(RuneTemplate.UIntPropertyModifier message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteBytes(127, RuneTemplate_Modifier_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.Name, ProtoFieldEncoding.Variable);
            writer.WriteInt32(2, (int)message.Type, ProtoFieldEncoding.Variable);
            // Value is written with WriteFloat, and case 3 below reads it back with ToFloat, so
            // both directions agree on the float encoding.
            writer.WriteFloat(3, message.Value);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((RuneTemplate.UIntPropertyModifier)message); }
        public byte[] Serialize(RuneTemplate.UIntPropertyModifier message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((RuneTemplate.UIntPropertyModifier)message); }
        /// <summary>
        /// Same read loop as the float modifier: fields are applied as they arrive, the base block
        /// goes to the shared base serializer, and the three required flags are checked only after
        /// the loop ends.
        /// </summary>
        public static void DeserializeFields_Static(RuneTemplate.UIntPropertyModifier message, ProtoReader reader)
        {
            bool hasName = false;
            bool hasType = false;
            bool hasValue = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case (1):
                        message.Name = (RuneTemplate.UIntPropertyName)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        hasName = true;
                        break;
                    case (2):
                        // The int is cast to the uint property's ModifierType enum without
                        // validation, the same way Name is cast in case 1.
                        message.Type = (Brivabex.Protocol.Battle.ChangableUIntProperty.ModifierType)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        hasType = true;
                        break;
                    case (3):
                        message.Value = fieldReader.ToFloat();
                        hasValue = true;
                        break;
                    // The base fields are decoded into this same object through a sub-reader
                    // limited to the embedded slice, so they cannot read past the block.
                    case (127):
                        ProtoBufferRef bytes = fieldReader.ToBytesRef();
                        if (bytes.Length > 0)
                        {
                            ProtoReader parentReader = new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length);
                            RuneTemplate_Modifier_Serializer.DeserializeFields_Static(message, parentReader);
                        }
                        break;
                }
            }
            if (!hasName) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.UIntPropertyModifier), 1, "Name");
            if (!hasType) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.UIntPropertyModifier), 2, "Type");
            if (!hasValue) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.UIntPropertyModifier), 3, "Value");
        }
        public static RuneTemplate.UIntPropertyModifier Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input is reported as missing Name, matching the float modifier, so callers see
            // one exception type for both absent and empty payloads.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.UIntPropertyModifier), 1, "Name");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            RuneTemplate.UIntPropertyModifier message = new RuneTemplate.UIntPropertyModifier();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public RuneTemplate.UIntPropertyModifier Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public RuneTemplate.UIntPropertyModifier Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
    /// <summary>
    /// Handles a modifier that references another template by id string and carries an unsigned
    /// duration, plus the same base block under tag 127.
    /// </summary>
    public class RuneTemplate_BuffModifier_Serializer : IProtoSerializer<RuneTemplate.BuffModifier>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly RuneTemplate_BuffModifier_Serializer Instance = new RuneTemplate_BuffModifier_Serializer();
        public static readonly Guid MetaId_Static = new Guid("8965661f-d41c-30eb-b3a6-9ecdde1d016d");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        /// <summary>
        /// Name is a TriggerType cast to int. TemplateId is required, and Duration is written as an
        /// unsigned variable-length integer.
        /// </summary>
        public static byte[] Serialize_Static(RuneTemplate.BuffModifier message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteBytes(127, RuneTemplate_Modifier_Serializer.Serialize_Static(message));
            writer.WriteInt32(1, (int)message.Name, ProtoFieldEncoding.Variable);
            // This check runs after tags 127 and 1 are already in the writer. That writer is local
            // and dropped when the exception propagates, so no partial buffer reaches the caller.
            if (message.TemplateId == null) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.BuffModifier), 2, "TemplateId");
            writer.WriteString(2, message.TemplateId, ProtoFieldEncoding.Length);
            writer.WriteUInt32(3, message.Duration, ProtoFieldEncoding.Variable);
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((RuneTemplate.BuffModifier)message); }
        public byte[] Serialize(RuneTemplate.BuffModifier message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((RuneTemplate.BuffModifier)message); }
        /// <summary>
        /// TemplateId is read as a length-delimited string. As with the other modifiers, all three
        /// fields must appear somewhere in the buffer, in any order.
        /// </summary>
        public static void DeserializeFields_Static(RuneTemplate.BuffModifier message, ProtoReader reader)
        {
            bool hasName = false;
            bool hasTemplateid = false;
            bool hasDuration = false;
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case (1):
                        message.Name = (RuneTemplate.TriggerType)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                        hasName = true;
                        break;
                    case (2):
                        // A TemplateId that appears twice keeps only the last string read.
                        message.TemplateId = fieldReader.ToString(ProtoFieldEncoding.Length);
                        hasTemplateid = true;
                        break;
                    case (3):
                        message.Duration = fieldReader.ToUInt32(ProtoFieldEncoding.Variable);
                        hasDuration = true;
                        break;
                    // The base fields are applied to this message in place, the same as in the
                    // other two modifiers, through the shared base serializer.
                    case (127):
                        ProtoBufferRef bytes = fieldReader.ToBytesRef();
                        if (bytes.Length > 0)
                        {
                            ProtoReader parentReader = new ProtoReader(bytes.Buffer, bytes.Start, bytes.Length);
                            RuneTemplate_Modifier_Serializer.DeserializeFields_Static(message, parentReader);
                        }
                        break;
                }
            }
            if (!hasName) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.BuffModifier), 1, "Name");
            if (!hasTemplateid) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.BuffModifier), 2, "TemplateId");
            if (!hasDuration) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.BuffModifier), 3, "Duration");
        }
        public static RuneTemplate.BuffModifier Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Null or empty input is reported as missing tag 1 (Name), the first required field,
            // before any range checks.
            if (buffer == null || buffer.Length == 0 || length == 0) throw new ProtoMissingRequiredFieldException(typeof(RuneTemplate.BuffModifier), 1, "Name");
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            RuneTemplate.BuffModifier message = new RuneTemplate.BuffModifier();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public RuneTemplate.BuffModifier Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public RuneTemplate.BuffModifier Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
    /// <summary>
    /// Holds a list of newbie battles as repeated tag 1. This message has no required fields, so
    /// empty input is valid.
    /// </summary>
    public class UserConfig_NewbieBattlesConfig_Serializer : IProtoSerializer<UserConfig.NewbieBattlesConfig>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly UserConfig_NewbieBattlesConfig_Serializer Instance = new UserConfig_NewbieBattlesConfig_Serializer();
        public static readonly Guid MetaId_Static = new Guid("8d98373b-bcad-3d6d-a618-8e714aeef8c8");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        /// <summary>
        /// Each non-null element is encoded by the battle serializer and written as its own tag 1
        /// bytes field, in array order. A null or empty Battles writes no fields and yields an
        /// empty buffer.
        /// </summary>
        public static byte[] Serialize_Static(UserConfig.NewbieBattlesConfig message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            if (message.Battles != null)
            {
                foreach (UserConfig.NewbieBattle value in message.Battles)
                {
                    // One null element aborts the whole call, so no buffer is produced for an
                    // array that has gaps.
                    if (value == null) throw new ProtoNullValueException();
                    writer.WriteBytes(1, UserConfig_NewbieBattle_Serializer.Serialize_Static(value));
                }
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((UserConfig.NewbieBattlesConfig)message); }
        public byte[] Serialize(UserConfig.NewbieBattlesConfig message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((UserConfig.NewbieBattlesConfig)message); }
        /// <summary>
        /// Elements are gathered in a list because their count is known only after the last tag is
        /// read, then copied into an array once.
        /// </summary>
        public static void DeserializeFields_Static(UserConfig.NewbieBattlesConfig message, ProtoReader reader)
        {
            // Created before the loop so the property is replaced even when no tag 1 appears. A
            // buffer with only unknown tags yields an empty array, never null.
            ICollection<UserConfig.NewbieBattle> Battles__collection = new List<UserConfig.NewbieBattle>();
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case (1):
                        ProtoBufferRef bytes = fieldReader.ToBytesRef();
                        // Each tag 1 occurrence becomes one element, appended in wire order, so
                        // the original array order survives a round trip.
                        Battles__collection.Add(UserConfig_NewbieBattle_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                }
            }
            // Overwrites any existing Battles value instead of appending, so the result reflects
            // only this buffer.
            message.Battles = Battles__collection.ToArray();
        }
        public static UserConfig.NewbieBattlesConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty or null input returns a new message without running DeserializeFields_Static.
            // Battles is then whatever the constructor sets, while a non-empty buffer always
            // yields an array.
            if (buffer == null || buffer.Length == 0 || length == 0) return new UserConfig.NewbieBattlesConfig();
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            UserConfig.NewbieBattlesConfig message = new UserConfig.NewbieBattlesConfig();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public UserConfig.NewbieBattlesConfig Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public UserConfig.NewbieBattlesConfig Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
    /// <summary>
    /// Holds two independent repeated child lists: treasures under tag 1 and non-consumable items
    /// under tag 2.
    /// </summary>
    public class ItemTemplateList_Serializer : IProtoSerializer<ItemTemplateList>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly ItemTemplateList_Serializer Instance = new ItemTemplateList_Serializer();
        public static readonly Guid MetaId_Static = new Guid("8b34fd4c-2f37-3b97-ae94-f65c7845cda2");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        /// <summary>
        /// All treasures are written first, then all non-consumable items, each element as its own
        /// bytes field. A null list contributes nothing, and a null element throws
        /// ProtoNullValueException.
        /// </summary>
        public static byte[] Serialize_Static(ItemTemplateList message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            if (message.Treasures != null)
            {
                foreach (TreasureTemplate value in message.Treasures)
                {
                    if (value == null) throw new ProtoNullValueException();
                    writer.WriteBytes(1, TreasureTemplate_Serializer.Serialize_Static(value));
                }
            }
            if (message.NonConsumableItems != null)
            {
                foreach (NonConsumableItemTemplate value in message.NonConsumableItems)
                {
                    if (value == null) throw new ProtoNullValueException();
                    writer.WriteBytes(2, NonConsumableItemTemplate_Serializer.Serialize_Static(value));
                }
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((ItemTemplateList)message); }
        public byte[] Serialize(ItemTemplateList message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((ItemTemplateList)message); }
        /// <summary>
        /// Each tag feeds its own list, so entries from the two lists may be interleaved on the
        /// wire and still land in the right array, with order kept within each list.
        /// </summary>
        public static void DeserializeFields_Static(ItemTemplateList message, ProtoReader reader)
        {
            ICollection<TreasureTemplate> Treasures__collection = new List<TreasureTemplate>();
            ICollection<NonConsumableItemTemplate> NonConsumableItems__collection = new List<NonConsumableItemTemplate>();
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case (1):
                        ProtoBufferRef bytes = fieldReader.ToBytesRef();
                        Treasures__collection.Add(TreasureTemplate_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    case (2):
                        // A second variable name is needed because every case of a switch shares
                        // one declaration scope, and reusing bytes would not compile.
                        ProtoBufferRef bytes2 = fieldReader.ToBytesRef();
                        NonConsumableItems__collection.Add(NonConsumableItemTemplate_Serializer.Deserialize_Static(bytes2.Buffer, bytes2.Start, bytes2.Length));
                        break;
                }
            }
            // Both arrays are assigned after the loop, so a list with no entries on the wire
            // becomes an empty array, not null.
            message.Treasures = Treasures__collection.ToArray();
            message.NonConsumableItems = NonConsumableItems__collection.ToArray();
        }
        public static ItemTemplateList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input skips the field pass entirely, leaving both lists as the constructor
            // left them.
            if (buffer == null || buffer.Length == 0 || length == 0) return new ItemTemplateList();
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            ItemTemplateList message = new ItemTemplateList();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public ItemTemplateList Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public ItemTemplateList Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
    /// <summary>
    /// Extends the item fall list: the base list's fields travel as a nested block under tag 127,
    /// and the message's own weighted entries are repeated under tag 1.
    /// </summary>
    public class WeightedItemFallList_Serializer : IProtoSerializer<WeightedItemFallList>, IProtoSerializer, IProtoMetaProvider
    {
        public static readonly WeightedItemFallList_Serializer Instance = new WeightedItemFallList_Serializer();
        public static readonly Guid MetaId_Static = new Guid("f5e15881-22a0-361f-a62b-4565cd29cbc1");
        public Guid MetaId { get { return MetaId_Static; } }
        public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData { get { return MetaData_Static; } }
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
        /// <summary>
        /// The base block is always written first, then one bytes field per weighted entry in array
        /// order. A null entry aborts the call with ProtoNullValueException.
        /// </summary>
        public static byte[] Serialize_Static(WeightedItemFallList message)
        {
            if (message == null) throw new ArgumentNullException("message");
            ProtoWriter writer = new ProtoWriter();
            writer.WriteBytes(127, ItemFallList_Serializer.Serialize_Static(message));
            if (message.ItemFalls != null)
            {
                foreach (WeightedItemFallList.ItemFall value in message.ItemFalls)
                {
                    if (value == null) throw new ProtoNullValueException();
                    writer.WriteBytes(1, WeightedItemFallList_ItemFall_Serializer.Serialize_Static(value));
                }
            }
            return writer.ToBytesBuffer();
        }
        public static byte[] SerializeObject_Static(object message) { return Serialize_Static((WeightedItemFallList)message); }
        public byte[] Serialize(WeightedItemFallList message) { return Serialize_Static(message); }
        byte[] IProtoSerializer.Serialize(object message) { return Serialize_Static((WeightedItemFallList)message); }
        /// <summary>
        /// Applies base fields as soon as the tag 127 block appears and gathers the weighted
        /// entries in a list. ItemFalls is assigned only after the loop.
        /// </summary>
        public static void DeserializeFields_Static(WeightedItemFallList message, ProtoReader reader)
        {
            ICollection<WeightedItemFallList.ItemFall> ItemFalls__collection = new List<WeightedItemFallList.ItemFall>();
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case (1):
                        ProtoBufferRef bytes = fieldReader.ToBytesRef();
                        ItemFalls__collection.Add(WeightedItemFallList_ItemFall_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
                        break;
                    case (127):
                        // Named bytes2 because case 1 already declares bytes in the shared switch
                        // scope. An empty base block is skipped, and the inherited fields stay at
                        // their constructor values.
                        ProtoBufferRef bytes2 = fieldReader.ToBytesRef();
                        if (bytes2.Length > 0)
                        {
                            ProtoReader parentReader = new ProtoReader(bytes2.Buffer, bytes2.Start, bytes2.Length);
                            // The base serializer writes into this same object, so the inherited
                            // fields and the weighted entries end up on one message.
                            ItemFallList_Serializer.DeserializeFields_Static(message, parentReader);
                        }
                        break;
                }
            }
            // Always assigned, so a buffer without tag 1 gives an empty array, and entries keep
            // their wire order.
            message.ItemFalls = ItemFalls__collection.ToArray();
        }
        public static WeightedItemFallList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // Empty input returns a new message with neither the base pass nor the ItemFalls
            // assignment, so both keep their constructor values.
            if (buffer == null || buffer.Length == 0 || length == 0) return new WeightedItemFallList();
            if (start < 0 || start >= buffer.Length) throw new ArgumentOutOfRangeException("start");
            if (length < 0 || start + length > buffer.Length) throw new ArgumentOutOfRangeException("length");
            WeightedItemFallList message = new WeightedItemFallList();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(message, reader);
            return message;
        }
        public static object DeserializeObject_Static(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public WeightedItemFallList Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        public WeightedItemFallList Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) { return Deserialize_Static(buffer, start, length); }
        object IProtoSerializer.Deserialize(byte[] buffer) { return buffer == null ? Deserialize_Static(null, 0, 0) : Deserialize_Static(buffer, 0, buffer.Length); }
    }
}
