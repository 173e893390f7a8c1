/*
 * Binary serializers for five message types: ColorDesc, CurrencyConfig, CurrencyReward, ItemReward
 * and CurrencyList. Each class has one shared Instance whose instance methods and explicit
 * interface methods forward to static methods. Serialize_Static writes each field under its tag
 * number. DeserializeFields_Static reads fields in whatever order they appear and passes over tags
 * it does not know; for the four single-record types, it throws when a required field never
 * appeared. CurrencyList nests CurrencyConfig records as length-delimited byte fields and reuses
 * CurrencyConfig_Serializer in both directions.
 */
namespace Brivabex.Protocol
{
    using ProtoSharp;
    using ProtoSharp.Inspection;
    using System;
    
    /// <summary>
    /// Maps a ColorDesc to four float fields, with tags 1 to 4 for R, G, B and A, and reading
    /// requires each of them.
    /// </summary>
    public class ColorDesc_Serializer : IProtoSerializer<ColorDesc> , IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// The class has no instance fields, so this one object can serve every caller, including
        /// those that reach it through IProtoSerializer or IProtoMetaProvider.
        /// </summary>
        public static readonly ColorDesc_Serializer Instance = new ColorDesc_Serializer();
        
        public static readonly System.Guid MetaId_Static = Guid.Parse("64ff87dc-424e-3f80-a4c2-29dce7dc098f");
        
        /// <summary>
        /// No metadata bytes and no referenced providers are attached, so MetaData and
        /// ReferenceMetaProviders both return null.
        /// </summary>
        public static readonly byte[] MetaData_Static = null;
        
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        
        public System.Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }
        
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }
        
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        
        /// <summary>
        /// A null message throws ArgumentNullException before a writer is created. Otherwise the
        /// four channels are written in tag order and the writer's buffer is returned.
        /// </summary>
        public static byte[] Serialize_Static(ColorDesc message)
        {
            if ((message == null))
            {
                throw new System.ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            writer.WriteFloat(1, message.R);
            writer.WriteFloat(2, message.G);
            writer.WriteFloat(3, message.B);
            writer.WriteFloat(4, message.A);
            return writer.ToBytesBuffer();
        }
        
        /// <summary>
        /// The cast throws InvalidCastException for an object of another type. A null argument
        /// passes the cast and reaches the ArgumentNullException in Serialize_Static.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static(((ColorDesc)(message)));
        }
        
        public byte[] Serialize(ColorDesc message)
        {
            return Serialize_Static(message);
        }
        
        /// <summary>
        /// Explicit interface form for callers that hold only an untyped IProtoSerializer; it
        /// follows the same null and cast rules as SerializeObject_Static.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static(((ColorDesc)(message)));
        }
        
        /// <summary>
        /// Fills an existing message in place. A tag that appears twice keeps its later value, and
        /// tags other than 1 to 4 match no case and are passed over.
        /// </summary>
        public static void DeserializeFields_Static(ColorDesc message, ProtoReader reader)
        {
            bool foundR = false;
            bool foundG = false;
            bool foundB = false;
            bool foundA = false;
            foreach (ProtoFieldReader protoReader in reader)
            {
                switch (protoReader.Tag)
                {
                    case 1:
                    {
                        message.R = protoReader.ToFloat();
                        foundR = true;
                        break;
                    }
                    case 2:
                    {
                        message.G = protoReader.ToFloat();
                        foundG = true;
                        break;
                    }
                    case 3:
                    {
                        message.B = protoReader.ToFloat();
                        foundB = true;
                        break;
                    }
                    case 4:
                    {
                        message.A = protoReader.ToFloat();
                        foundA = true;
                        break;
                    }
                }
            }
            // These checks run in tag order after the whole buffer is read, so the exception names
            // the lowest missing tag. For example, a buffer holding only R and B fails on G, tag
            // 2.
            if ((foundR == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ColorDesc), 1, "R");
            }
            if ((foundG == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ColorDesc), 2, "G");
            }
            if ((foundB == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ColorDesc), 3, "B");
            }
            if ((foundA == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ColorDesc), 4, "A");
            }
        }
        
        /// <summary>
        /// A null or empty buffer, or a zero length, is reported as missing field R rather than as
        /// an argument error. This check runs first, so a null buffer never reaches buffer.Length
        /// below.
        /// </summary>
        public static ColorDesc Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (((buffer == null) 
                        || (buffer.Length == 0)) 
                        || (length == 0))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ColorDesc), 1, "R");
            }
            // start must index inside the buffer, and start + length must not pass its end. For
            // example, a 10-byte buffer with start 4 and length 7 gives 11 > 10 and throws for
            // length.
            if (((start < 0) 
                        || (start >= buffer.Length)))
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (((length < 0) 
                        || (((start + length) 
                            > buffer.Length) == true)))
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            ColorDesc _message = new ColorDesc();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(_message, reader);
            return _message;
        }
        
        /// <summary>
        /// Returns the decoded ColorDesc as object, for callers that work through untyped
        /// signatures.
        /// </summary>
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public ColorDesc Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer is routed to (null, 0, 0), so it raises the same missing-field exception
        /// as an empty buffer instead of a NullReferenceException on buffer.Length.
        /// </summary>
        public ColorDesc Deserialize(byte[] buffer)
        {
            if ((buffer == null))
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
        /// Explicit interface form with the same null routing as the typed Deserialize(byte[]).
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if ((buffer == null))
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
    /// Maps a CurrencyConfig to three required varint fields: Id at tag 1 as the int value of its
    /// CurrencyType, MaxValue at tag 2 and InitialValue at tag 3.
    /// </summary>
    public class CurrencyConfig_Serializer : IProtoSerializer<CurrencyConfig> , IProtoSerializer, IProtoMetaProvider
    {
        public static readonly CurrencyConfig_Serializer Instance = new CurrencyConfig_Serializer();
        
        public static readonly System.Guid MetaId_Static = Guid.Parse("35cc416e-b44e-3b3c-b5d6-1d40bf2ed364");
        
        public static readonly byte[] MetaData_Static = null;
        
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        
        public System.Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }
        
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }
        
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        
        public static byte[] Serialize_Static(CurrencyConfig message)
        {
            if ((message == null))
            {
                throw new System.ArgumentNullException("message");
            }
            // Fields are written in the order 2, 3, 1 rather than by tag number.
            // DeserializeFields_Static matches each field by its tag, so the bytes still read back
            // into the same values.
            ProtoWriter writer = new ProtoWriter();
            writer.WriteUInt32(2, message.MaxValue, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(3, message.InitialValue, ProtoFieldEncoding.Varint);
            // The enum is stored as its underlying int, so a CurrencyType whose value is 3 is
            // written as varint 3.
            writer.WriteInt32(1, ((int)(message.Id)), ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static(((CurrencyConfig)(message)));
        }
        
        public byte[] Serialize(CurrencyConfig message)
        {
            return Serialize_Static(message);
        }
        
        /// <summary>
        /// Explicit interface form; an argument that is not a CurrencyConfig fails the cast with
        /// InvalidCastException.
        /// </summary>
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static(((CurrencyConfig)(message)));
        }
        
        /// <summary>
        /// The cases follow the write order 2, 3, 1, but matching is by tag, so the order of the
        /// cases has no effect. Unknown tags are passed over.
        /// </summary>
        public static void DeserializeFields_Static(CurrencyConfig message, ProtoReader reader)
        {
            bool foundMaxValue = false;
            bool foundInitialValue = false;
            bool foundId = false;
            foreach (ProtoFieldReader protoReader in reader)
            {
                switch (protoReader.Tag)
                {
                    case 2:
                    {
                        message.MaxValue = protoReader.ToUInt32(ProtoFieldEncoding.Varint);
                        foundMaxValue = true;
                        break;
                    }
                    case 3:
                    {
                        message.InitialValue = protoReader.ToUInt32(ProtoFieldEncoding.Varint);
                        foundInitialValue = true;
                        break;
                    }
                    case 1:
                    {
                        // Any int read here is cast to CurrencyType, whether or not the enum names
                        // that value.
                        message.Id = ((CurrencyType)(protoReader.ToInt32(ProtoFieldEncoding.Varint)));
                        foundId = true;
                        break;
                    }
                }
            }
            // The required checks follow the same 2, 3, 1 order, so a record missing both MaxValue
            // and Id reports MaxValue.
            if ((foundMaxValue == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CurrencyConfig), 2, "MaxValue");
            }
            if ((foundInitialValue == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CurrencyConfig), 3, "InitialValue");
            }
            if ((foundId == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CurrencyConfig), 1, "Id");
            }
        }
        
        /// <summary>
        /// An empty input is reported as missing MaxValue, the first field this serializer checks,
        /// rather than Id at tag 1.
        /// </summary>
        public static CurrencyConfig Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (((buffer == null) 
                        || (buffer.Length == 0)) 
                        || (length == 0))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CurrencyConfig), 2, "MaxValue");
            }
            if (((start < 0) 
                        || (start >= buffer.Length)))
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (((length < 0) 
                        || (((start + length) 
                            > buffer.Length) == true)))
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            CurrencyConfig _message = new CurrencyConfig();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(_message, reader);
            return _message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public CurrencyConfig Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer follows the same routing as in the other single-record serializers and
        /// ends in the MaxValue missing-field exception.
        /// </summary>
        public CurrencyConfig Deserialize(byte[] buffer)
        {
            if ((buffer == null))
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
            if ((buffer == null))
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
    /// Maps a CurrencyReward to two required varint fields: Id at tag 1 (the CurrencyType stored as
    /// an int) and Amount at tag 2 (a uint).
    /// </summary>
    public class CurrencyReward_Serializer : IProtoSerializer<CurrencyReward> , IProtoSerializer, IProtoMetaProvider
    {
        public static readonly CurrencyReward_Serializer Instance = new CurrencyReward_Serializer();
        
        public static readonly System.Guid MetaId_Static = Guid.Parse("81435068-1b47-35b5-962e-2e15dfc58b9b");
        
        public static readonly byte[] MetaData_Static = null;
        
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        
        public System.Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }
        
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }
        
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        
        public static byte[] Serialize_Static(CurrencyReward message)
        {
            if ((message == null))
            {
                throw new System.ArgumentNullException("message");
            }
            // Unlike CurrencyConfig, this serializer writes its fields in tag order.
            ProtoWriter writer = new ProtoWriter();
            writer.WriteInt32(1, ((int)(message.Id)), ProtoFieldEncoding.Varint);
            // Amount is an unsigned varint, so any value from 0 to uint.MaxValue round-trips.
            writer.WriteUInt32(2, message.Amount, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static(((CurrencyReward)(message)));
        }
        
        public byte[] Serialize(CurrencyReward message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static(((CurrencyReward)(message)));
        }
        
        /// <summary>
        /// A record that carries an Amount but no Id reads to the end and then throws for Id.
        /// Unknown tags are passed over.
        /// </summary>
        public static void DeserializeFields_Static(CurrencyReward message, ProtoReader reader)
        {
            bool foundId = false;
            bool foundAmount = false;
            foreach (ProtoFieldReader protoReader in reader)
            {
                switch (protoReader.Tag)
                {
                    case 1:
                    {
                        // As in CurrencyConfig, the int is cast to CurrencyType without checking
                        // that the enum names it.
                        message.Id = ((CurrencyType)(protoReader.ToInt32(ProtoFieldEncoding.Varint)));
                        foundId = true;
                        break;
                    }
                    case 2:
                    {
                        message.Amount = protoReader.ToUInt32(ProtoFieldEncoding.Varint);
                        foundAmount = true;
                        break;
                    }
                }
            }
            if ((foundId == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CurrencyReward), 1, "Id");
            }
            if ((foundAmount == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CurrencyReward), 2, "Amount");
            }
        }
        
        /// <summary>
        /// An empty input is reported as missing Id, tag 1.
        /// </summary>
        public static CurrencyReward Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (((buffer == null) 
                        || (buffer.Length == 0)) 
                        || (length == 0))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(CurrencyReward), 1, "Id");
            }
            if (((start < 0) 
                        || (start >= buffer.Length)))
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (((length < 0) 
                        || (((start + length) 
                            > buffer.Length) == true)))
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            CurrencyReward _message = new CurrencyReward();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(_message, reader);
            return _message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public CurrencyReward Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer is routed to the empty-input case, so it ends in the Id missing-field
        /// exception.
        /// </summary>
        public CurrencyReward Deserialize(byte[] buffer)
        {
            if ((buffer == null))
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
            if ((buffer == null))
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
    /// Maps an ItemReward to a required string Id at tag 1 and two required uint varints: Amount at
    /// tag 2 and ValueAfterChanged at tag 3.
    /// </summary>
    public class ItemReward_Serializer : IProtoSerializer<ItemReward> , IProtoSerializer, IProtoMetaProvider
    {
        public static readonly ItemReward_Serializer Instance = new ItemReward_Serializer();
        
        public static readonly System.Guid MetaId_Static = Guid.Parse("a643b41b-43bd-3f81-9164-5a32682901cf");
        
        public static readonly byte[] MetaData_Static = null;
        
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        
        public System.Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }
        
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }
        
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        
        public static byte[] Serialize_Static(ItemReward message)
        {
            if ((message == null))
            {
                throw new System.ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // Id is a reference type, so the write side also checks it for null and throws the
            // same missing-field exception a reader would raise. The two uint fields need no such
            // check.
            if ((message.Id == null))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ItemReward), 1, "Id");
            }
            // The string is written length-delimited. An empty string is not null, so it passes
            // the check above and reads back as empty.
            writer.WriteString(1, message.Id, ProtoFieldEncoding.Length);
            writer.WriteUInt32(2, message.Amount, ProtoFieldEncoding.Varint);
            writer.WriteUInt32(3, message.ValueAfterChanged, ProtoFieldEncoding.Varint);
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static(((ItemReward)(message)));
        }
        
        public byte[] Serialize(ItemReward message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static(((ItemReward)(message)));
        }
        
        public static void DeserializeFields_Static(ItemReward message, ProtoReader reader)
        {
            bool foundId = false;
            bool foundAmount = false;
            bool foundValueAfterChanged = false;
            foreach (ProtoFieldReader protoReader in reader)
            {
                switch (protoReader.Tag)
                {
                    case 1:
                    {
                        // The reader's ToString overload decodes the length-delimited field as a
                        // string; it is not object.ToString.
                        message.Id = protoReader.ToString(ProtoFieldEncoding.Length);
                        foundId = true;
                        break;
                    }
                    case 2:
                    {
                        message.Amount = protoReader.ToUInt32(ProtoFieldEncoding.Varint);
                        foundAmount = true;
                        break;
                    }
                    case 3:
                    {
                        message.ValueAfterChanged = protoReader.ToUInt32(ProtoFieldEncoding.Varint);
                        foundValueAfterChanged = true;
                        break;
                    }
                }
            }
            // For example, a record with Id and Amount but no ValueAfterChanged reads every field
            // and then fails on tag 3.
            if ((foundId == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ItemReward), 1, "Id");
            }
            if ((foundAmount == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ItemReward), 2, "Amount");
            }
            if ((foundValueAfterChanged == false))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ItemReward), 3, "ValueAfterChanged");
            }
        }
        
        /// <summary>
        /// An empty input is reported as missing Id, the first required field.
        /// </summary>
        public static ItemReward Deserialize_Static(byte[] buffer, int start, int length)
        {
            if (((buffer == null) 
                        || (buffer.Length == 0)) 
                        || (length == 0))
            {
                throw new ProtoSharp.ProtoMissingRequiredFieldException(typeof(ItemReward), 1, "Id");
            }
            if (((start < 0) 
                        || (start >= buffer.Length)))
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (((length < 0) 
                        || (((start + length) 
                            > buffer.Length) == true)))
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            ItemReward _message = new ItemReward();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(_message, reader);
            return _message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public ItemReward Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// A null buffer goes through the empty-input case and ends in the Id missing-field
        /// exception.
        /// </summary>
        public ItemReward Deserialize(byte[] buffer)
        {
            if ((buffer == null))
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
            if ((buffer == null))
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
    /// Maps a CurrencyList to a repeated tag 1, with one length-delimited entry per CurrencyConfig.
    /// The list itself has no required fields.
    /// </summary>
    public class CurrencyList_Serializer : IProtoSerializer<CurrencyList> , IProtoSerializer, IProtoMetaProvider
    {
        public static readonly CurrencyList_Serializer Instance = new CurrencyList_Serializer();
        
        public static readonly System.Guid MetaId_Static = Guid.Parse("f062b598-e8ef-3135-a7ca-dd391d5cbb7f");
        
        public static readonly byte[] MetaData_Static = null;
        
        public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        
        public System.Guid MetaId
        {
            get
            {
                return MetaId_Static;
            }
        }
        
        public byte[] MetaData
        {
            get
            {
                return MetaData_Static;
            }
        }
        
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get
            {
                return ReferenceMetaProviders_Static;
            }
        }
        
        public static byte[] Serialize_Static(CurrencyList message)
        {
            if ((message == null))
            {
                throw new System.ArgumentNullException("message");
            }
            ProtoWriter writer = new ProtoWriter();
            // A null Currencies writes no fields, so the result is an empty buffer. Two currencies
            // produce two tag-1 entries in list order.
            if ((message.Currencies != null))
            {
                foreach (CurrencyConfig item in message.Currencies)
                {
                    // A null entry stops the whole serialization with ProtoNullValueException, and
                    // nothing is returned for the entries written before it.
                    if ((item == null))
                    {
                        throw new ProtoSharp.ProtoNullValueException();
                    }
                    // Each entry is first encoded to its own byte array by
                    // CurrencyConfig_Serializer and then written as one bytes field, so its length
                    // marks where the record ends.
                    writer.WriteBytes(1, CurrencyConfig_Serializer.Serialize_Static(item));
                }
            }
            return writer.ToBytesBuffer();
        }
        
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static(((CurrencyList)(message)));
        }
        
        public byte[] Serialize(CurrencyList message)
        {
            return Serialize_Static(message);
        }
        
        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static(((CurrencyList)(message)));
        }
        
        public static void DeserializeFields_Static(CurrencyList message, ProtoReader reader)
        {
            // Entries are collected in buffer order and copied to an array at the end. With no
            // tag-1 fields, the result is an empty array.
            System.Collections.Generic.ICollection<CurrencyConfig> Currencies_values = new System.Collections.Generic.List<CurrencyConfig>();
            foreach (ProtoFieldReader protoReader in reader)
            {
                switch (protoReader.Tag)
                {
                    case 1:
                    {
                        // Each nested record is decoded from its start and length inside the outer
                        // buffer. If a nested record lacks a required field, the exception aborts
                        // the whole list.
                        ProtoBufferRef buffer = protoReader.ToBytesRef();
                        Currencies_values.Add(CurrencyConfig_Serializer.Deserialize_Static(buffer.Buffer, buffer.Start, buffer.Length));
                        break;
                    }
                }
            }
            // Currencies is replaced here, not appended to, so any value the message held before
            // is discarded.
            message.Currencies = System.Linq.Enumerable.ToArray(Currencies_values);
        }
        
        public static CurrencyList Deserialize_Static(byte[] buffer, int start, int length)
        {
            // An empty or null input returns a new CurrencyList without running
            // DeserializeFields_Static, so Currencies keeps whatever the constructor sets. A
            // non-empty buffer with no currency fields gives an empty array instead. A list
            // serialized with no currencies produces an empty buffer, so it reads back by this
            // path.
            if (((buffer == null) 
                        || (buffer.Length == 0)) 
                        || (length == 0))
            {
                return new CurrencyList();
            }
            // The range checks run only after the empty case has returned, so they never see a
            // null buffer.
            if (((start < 0) 
                        || (start >= buffer.Length)))
            {
                throw new System.ArgumentOutOfRangeException("start");
            }
            if (((length < 0) 
                        || (((start + length) 
                            > buffer.Length) == true)))
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            CurrencyList _message = new CurrencyList();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            DeserializeFields_Static(_message, reader);
            return _message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        public CurrencyList Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }
        
        /// <summary>
        /// Unlike the four single-record serializers, a null buffer here yields an empty
        /// CurrencyList instead of an exception.
        /// </summary>
        public CurrencyList Deserialize(byte[] buffer)
        {
            if ((buffer == null))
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
        /// Explicit interface form with the same null handling, returning an empty CurrencyList as
        /// object.
        /// </summary>
        object IProtoSerializer.Deserialize(byte[] buffer)
        {
            if ((buffer == null))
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
