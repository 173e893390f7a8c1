/*
 * Converts six event message types to and from a tagged-field byte format, with one serializer
 * class per type. Each Serialize_Static first writes the shared base event as a nested byte block
 * under tag 127, produced by Event_Serializer. It then writes the type's own fields under tags 1
 * and up. Reading runs the other way: Deserialize_Static checks the slice bounds, creates an empty
 * message and passes a ProtoReader to DeserializeFields_Static. That method fills fields by tag,
 * sends the tag-127 block back to Event_Serializer to fill the base part of the same object, and
 * throws if a required tag never appeared. The instance methods and explicit interface members all
 * forward to these static methods.
 */
using System;
using System.Runtime.CompilerServices;
using ProtoSharp;
using ProtoSharp.Inspection;
namespace Brivabex.Protocol.Messages {
#region Brivabex.Protocol.Messages.GenderChangedEvent_Serializer
/// <summary>
/// Serializer for GenderChangedEvent. Both R (tag 1) and Gender (tag 2) are required: writing
/// always emits them, and reading throws if either is absent. Every field of the class is static
/// readonly, so the single Instance serves every caller.
/// </summary>
public class GenderChangedEvent_Serializer : IProtoSerializer<GenderChangedEvent>, IProtoSerializer, IProtoMetaProvider
{
    public Guid MetaId { get { return MetaId_Static; } }
    public byte[] MetaData { get { return MetaData_Static; } }
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

	public static readonly GenderChangedEvent_Serializer Instance = new GenderChangedEvent_Serializer();
    
    /// <summary>
    /// Fixed identifier returned through MetaId, and each serializer class in this file has its own
    /// value. MetaData_Static and ReferenceMetaProviders_Static below are null, so the matching
    /// IProtoMetaProvider members return null rather than an empty array.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("e9037fb9-f67e-34fc-87b4-4488de07af12");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	public byte[] Serialize(GenderChangedEvent message)
	{
        return Serialize_Static(message);
    }
    /// <summary>
    /// Explicit interface form for callers that hold only an object. A value of another type fails
    /// the cast with InvalidCastException. A null passes the cast and then reaches the
    /// ArgumentNullException in Serialize_Static.
    /// </summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((GenderChangedEvent)message);
    }

    /// <summary>
    /// Builds the whole byte form in one ProtoWriter. Fields go out in the order of the calls
    /// below, with the base event first, then R, then Gender.
    /// </summary>
    public static byte[] Serialize_Static(GenderChangedEvent message)
    {
        if ((object)message == null)
            throw new ArgumentNullException("message");

        ProtoWriter writer = new ProtoWriter();

        // The base event part is serialized separately by Event_Serializer from this same message
        // object. It is embedded as one bytes field under tag 127, so the base fields' own tags
        // sit inside that block and cannot collide with tags 1 and 2 here.
        writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
        // Enums are written as their int value in variable encoding. R and Gender are written
        // unconditionally, which is why reading treats both as required. For example, a Gender
        // whose numeric value is 2 goes out as tag 2 carrying the value 2.
        writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
        writer.WriteInt32(2, (int)message.Gender, ProtoFieldEncoding.Variable);

        return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((GenderChangedEvent)message);
    }
    
	public GenderChangedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>
	/// A null buffer is not rejected here with ArgumentNullException. It is passed on as (null, 0,
	/// 0), so the caller gets ProtoMissingRequiredFieldException for field R, the same result as an
	/// empty buffer.
	/// </summary>
	public GenderChangedEvent Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
        return Deserialize_Static(buffer, start, length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

    /// <summary>
    /// Validates the slice, then fills a fresh message. The message is returned only after
    /// DeserializeFields_Static has confirmed every required field, so a partly filled object is
    /// never handed back.
    /// </summary>
    public static GenderChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
    {
        // Absent or zero-length input is reported as a missing R (tag 1) rather than as a bad
        // argument, since an empty slice cannot hold the first required field. This test runs
        // before the range checks, so length 0 gives this exception even when start is out of
        // range.
        if (buffer == null || buffer.Length == 0 || length == 0)
            throw new ProtoMissingRequiredFieldException(typeof(GenderChangedEvent), 1, "R");
        // start must index an existing byte, from 0 to buffer.Length - 1. For a 10-byte buffer,
        // start 9 passes and start 10 throws.
        if (start < 0 || start > buffer.Length - 1)
            throw new ArgumentOutOfRangeException("start");
        // The slice must end inside the buffer. With 10 bytes, start 4 and length 6 end at index 9
        // and pass. Length 7 gives 4 + 7 = 11 > 10 and throws.
        if (length < 0 || start + length > buffer.Length)
            throw new ArgumentOutOfRangeException("length");

        GenderChangedEvent message = new GenderChangedEvent();
        // The reader covers only buffer[start .. start + length), so bytes outside the slice are
        // not parsed.
        ProtoReader reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);

        return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

	/// <summary>
	/// Fills an existing message from reader, so the same code serves a fresh object and a reader
	/// opened over a sub-range. Fields may arrive in any order. A repeated tag overwrites the
	/// earlier value, so the last one wins. Tags not listed in the switch fall through with no
	/// action.
	/// </summary>
	public static void DeserializeFields_Static(GenderChangedEvent message, ProtoReader reader)
	{
        // Flags record whether each required tag was seen. They are checked only after the whole
        // slice has been consumed.
        bool R_read = false;
        bool Gender_read = false;
        
        foreach (ProtoFieldReader fieldReader in reader)
        {
            switch (fieldReader.Tag)
            {
                case 1:
                	// The int is cast straight to the enum with no range check, so a number
                	// matching no named value is stored as is.
                	message.R = (GenderChangedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                    R_read = true;
                    break;
                case 2:
                	message.Gender = (Gender)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                    Gender_read = true;
                    break;
                // Tag 127 carries the base event block. A zero-length block is skipped, leaving
                // the base fields as the constructor set them. Otherwise a second reader is opened
                // over just that sub-range of the same buffer, and Event_Serializer writes the
                // base fields into this same message.
                case 127:
                    ProtoBufferRef _Cm_Protocol_EventSourcing_EventRef = fieldReader.ToBytesRef();
                    if (_Cm_Protocol_EventSourcing_EventRef.Length > 0)
                    {
                        ProtoReader _Cm_Protocol_EventSourcing_EventReader = new ProtoReader(_Cm_Protocol_EventSourcing_EventRef.Buffer, _Cm_Protocol_EventSourcing_EventRef.Start, _Cm_Protocol_EventSourcing_EventRef.Length);
                        Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, _Cm_Protocol_EventSourcing_EventReader);
                    }
                    break;
            }
        }
        // The required checks run after the loop, with R before Gender. A buffer lacking both
        // therefore yields the error for tag 1.
        if (!R_read)
            throw new ProtoMissingRequiredFieldException(typeof(GenderChangedEvent), 1, "R");
        if (!Gender_read)
            throw new ProtoMissingRequiredFieldException(typeof(GenderChangedEvent), 2, "Gender");
	}

}
#endregion

#region Brivabex.Protocol.Messages.LocationChangedEvent_Serializer
/// <summary>
/// Serializer for LocationChangedEvent. R (tag 1) is required, while the Location string under tag
/// 2 is optional both when writing and when reading.
/// </summary>
public class LocationChangedEvent_Serializer : IProtoSerializer<LocationChangedEvent>, IProtoSerializer, IProtoMetaProvider
{
    public Guid MetaId { get { return MetaId_Static; } }
    public byte[] MetaData { get { return MetaData_Static; } }
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

	public static readonly LocationChangedEvent_Serializer Instance = new LocationChangedEvent_Serializer();
    
    public static readonly Guid MetaId_Static = new Guid("ebcf8031-1bfd-3721-b307-57359e34bcc4");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	public byte[] Serialize(LocationChangedEvent message)
	{
        return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((LocationChangedEvent)message);
    }

    public static byte[] Serialize_Static(LocationChangedEvent message)
    {
        if ((object)message == null)
            throw new ArgumentNullException("message");

        ProtoWriter writer = new ProtoWriter();

        // As in the other serializers here, the base event bytes are embedded first under tag 127.
        // Readers accept them in any position.
        writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
        writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
        // A null Location is left out of the output entirely. Reading such bytes leaves Location
        // as the new object's constructor set it, because no flag marks it required.
        if ((object)message.Location != null)
            writer.WriteString(2, message.Location, ProtoFieldEncoding.LengthPrefixed);

        return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((LocationChangedEvent)message);
    }
    
	public LocationChangedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	/// <summary>
	/// Same null handling as the other array overloads: null becomes a missing-R error, not an
	/// ArgumentNullException.
	/// </summary>
	public LocationChangedEvent Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
        return Deserialize_Static(buffer, start, length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

    /// <summary>
    /// Uses the same bounds rules as GenderChangedEvent_Serializer.Deserialize_Static. Only the
    /// created type and the type named in the exception differ.
    /// </summary>
    public static LocationChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
    {
        if (buffer == null || buffer.Length == 0 || length == 0)
            throw new ProtoMissingRequiredFieldException(typeof(LocationChangedEvent), 1, "R");
        if (start < 0 || start > buffer.Length - 1)
            throw new ArgumentOutOfRangeException("start");
        if (length < 0 || start + length > buffer.Length)
            throw new ArgumentOutOfRangeException("length");

        LocationChangedEvent message = new LocationChangedEvent();
        ProtoReader reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);

        return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

	/// <summary>
	/// Only R is tracked as required; Location has no flag.
	/// </summary>
	public static void DeserializeFields_Static(LocationChangedEvent message, ProtoReader reader)
	{
        bool R_read = false;
        
        foreach (ProtoFieldReader fieldReader in reader)
        {
            switch (fieldReader.Tag)
            {
                case 1:
                	message.R = (LocationChangedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                    R_read = true;
                    break;
                case 2:
                	// Read as a length-prefixed string, matching how tag 2 is written. The
                	// encoding argument has to stay the same on both sides for the bytes to
                	// round-trip.
                	message.Location = fieldReader.ToString(ProtoFieldEncoding.LengthPrefixed);
                    break;
                case 127:
                    ProtoBufferRef _Cm_Protocol_EventSourcing_EventRef = fieldReader.ToBytesRef();
                    if (_Cm_Protocol_EventSourcing_EventRef.Length > 0)
                    {
                        ProtoReader _Cm_Protocol_EventSourcing_EventReader = new ProtoReader(_Cm_Protocol_EventSourcing_EventRef.Buffer, _Cm_Protocol_EventSourcing_EventRef.Start, _Cm_Protocol_EventSourcing_EventRef.Length);
                        // The base fields are written into this same LocationChangedEvent object,
                        // not into a separate Event instance.
                        Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, _Cm_Protocol_EventSourcing_EventReader);
                    }
                    break;
            }
        }
        // Raised only after every field in the slice has been read, so a tag 1 near the end of the
        // buffer still counts.
        if (!R_read)
            throw new ProtoMissingRequiredFieldException(typeof(LocationChangedEvent), 1, "R");
	}

}
#endregion

#region Brivabex.Protocol.Messages.SystemIconIdChangedEvent_Serializer
/// <summary>
/// Serializer for SystemIconIdChangedEvent. Unlike Location in the previous serializer, the
/// SystemIconId string here is required on both write and read.
/// </summary>
public class SystemIconIdChangedEvent_Serializer : IProtoSerializer<SystemIconIdChangedEvent>, IProtoSerializer, IProtoMetaProvider
{
    public Guid MetaId { get { return MetaId_Static; } }
    public byte[] MetaData { get { return MetaData_Static; } }
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

	public static readonly SystemIconIdChangedEvent_Serializer Instance = new SystemIconIdChangedEvent_Serializer();
    
    public static readonly Guid MetaId_Static = new Guid("f6f23759-2b3d-39ca-aeb8-6da408d0a624");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	public byte[] Serialize(SystemIconIdChangedEvent message)
	{
        return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((SystemIconIdChangedEvent)message);
    }

    public static byte[] Serialize_Static(SystemIconIdChangedEvent message)
    {
        if ((object)message == null)
            throw new ArgumentNullException("message");

        ProtoWriter writer = new ProtoWriter();

        // The base event bytes and tag 1 are written before the SystemIconId check below. If that
        // check throws, the writer is dropped without producing output.
        writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
        writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
        // A null SystemIconId makes serialization fail with the same
        // ProtoMissingRequiredFieldException type used when reading, naming tag 2.
        if ((object)message.SystemIconId == null)
            throw new ProtoMissingRequiredFieldException(typeof(SystemIconIdChangedEvent), 2, "SystemIconId");
        writer.WriteString(2, message.SystemIconId, ProtoFieldEncoding.LengthPrefixed);

        return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((SystemIconIdChangedEvent)message);
    }
    
	public SystemIconIdChangedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public SystemIconIdChangedEvent Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
        return Deserialize_Static(buffer, start, length);
	}

	/// <summary>
	/// Object-returning form used through IProtoSerializer. It has the same validation and
	/// exceptions as the typed overloads.
	/// </summary>
	object IProtoSerializer.Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

    public static SystemIconIdChangedEvent Deserialize_Static(byte[] buffer, int start, int length)
    {
        // The empty-input error names R even though SystemIconId is also required, because R is
        // the first required field checked.
        if (buffer == null || buffer.Length == 0 || length == 0)
            throw new ProtoMissingRequiredFieldException(typeof(SystemIconIdChangedEvent), 1, "R");
        if (start < 0 || start > buffer.Length - 1)
            throw new ArgumentOutOfRangeException("start");
        if (length < 0 || start + length > buffer.Length)
            throw new ArgumentOutOfRangeException("length");

        SystemIconIdChangedEvent message = new SystemIconIdChangedEvent();
        ProtoReader reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);

        return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

	/// <summary>
	/// Both R and SystemIconId must appear at least once in the slice. A missing base block under
	/// tag 127 is not an error.
	/// </summary>
	public static void DeserializeFields_Static(SystemIconIdChangedEvent message, ProtoReader reader)
	{
        bool R_read = false;
        bool SystemIconId_read = false;
        
        foreach (ProtoFieldReader fieldReader in reader)
        {
            switch (fieldReader.Tag)
            {
                case 1:
                	message.R = (SystemIconIdChangedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                    R_read = true;
                    break;
                case 2:
                	// Read with LengthPrefixed encoding to mirror the write at tag 2. Reading it
                	// sets the flag that the check after the loop relies on.
                	message.SystemIconId = fieldReader.ToString(ProtoFieldEncoding.LengthPrefixed);
                    SystemIconId_read = true;
                    break;
                case 127:
                    ProtoBufferRef _Cm_Protocol_EventSourcing_EventRef = fieldReader.ToBytesRef();
                    if (_Cm_Protocol_EventSourcing_EventRef.Length > 0)
                    {
                        ProtoReader _Cm_Protocol_EventSourcing_EventReader = new ProtoReader(_Cm_Protocol_EventSourcing_EventRef.Buffer, _Cm_Protocol_EventSourcing_EventRef.Start, _Cm_Protocol_EventSourcing_EventRef.Length);
                        Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, _Cm_Protocol_EventSourcing_EventReader);
                    }
                    break;
            }
        }
        if (!R_read)
            throw new ProtoMissingRequiredFieldException(typeof(SystemIconIdChangedEvent), 1, "R");
        // Checked after R. A buffer that has R but no tag 2 fails here, naming tag 2.
        if (!SystemIconId_read)
            throw new ProtoMissingRequiredFieldException(typeof(SystemIconIdChangedEvent), 2, "SystemIconId");
	}

}
#endregion

#region Brivabex.Protocol.Messages.ContactFollowedEvent_Serializer
/// <summary>
/// Serializer for ContactFollowedEvent, with a required UserId and two optional nullable fields,
/// ChatRoomId and IsFollowed. The optional fields are written only when they hold a value.
/// </summary>
public class ContactFollowedEvent_Serializer : IProtoSerializer<ContactFollowedEvent>, IProtoSerializer, IProtoMetaProvider
{
    public Guid MetaId { get { return MetaId_Static; } }
    public byte[] MetaData { get { return MetaData_Static; } }
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

	public static readonly ContactFollowedEvent_Serializer Instance = new ContactFollowedEvent_Serializer();
    
    public static readonly Guid MetaId_Static = new Guid("f57b82ec-cea6-3ee9-9223-91f437a00c21");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	public byte[] Serialize(ContactFollowedEvent message)
	{
        return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((ContactFollowedEvent)message);
    }

    public static byte[] Serialize_Static(ContactFollowedEvent message)
    {
        if ((object)message == null)
            throw new ArgumentNullException("message");

        ProtoWriter writer = new ProtoWriter();

        writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
        writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
        // UserId is always written with Fixed64 encoding, and the reader uses the same encoding at
        // tag 2.
        writer.WriteUInt64(2, message.UserId, ProtoFieldEncoding.Fixed64);
        // HasValue decides whether tag 3 is present. A null ChatRoomId produces no tag 3 at all,
        // while a ChatRoomId of 0 is still written, so the reader can tell null from zero.
        if (message.ChatRoomId.HasValue)
            writer.WriteUInt64(3, message.ChatRoomId.Value, ProtoFieldEncoding.Fixed64);
        // IsFollowed follows the same rule, so false and null stay distinct: false is written as
        // tag 4, and null leaves tag 4 out.
        if (message.IsFollowed.HasValue)
            writer.WriteBool(4, message.IsFollowed.Value);

        return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((ContactFollowedEvent)message);
    }
    
	public ContactFollowedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public ContactFollowedEvent Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
        return Deserialize_Static(buffer, start, length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

    public static ContactFollowedEvent Deserialize_Static(byte[] buffer, int start, int length)
    {
        // The null, empty and zero-length cases all raise the missing-R error before any parsing
        // starts.
        if (buffer == null || buffer.Length == 0 || length == 0)
            throw new ProtoMissingRequiredFieldException(typeof(ContactFollowedEvent), 1, "R");
        if (start < 0 || start > buffer.Length - 1)
            throw new ArgumentOutOfRangeException("start");
        if (length < 0 || start + length > buffer.Length)
            throw new ArgumentOutOfRangeException("length");

        ContactFollowedEvent message = new ContactFollowedEvent();
        ProtoReader reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);

        return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

	/// <summary>
	/// R and UserId are required. ChatRoomId and IsFollowed have no flags, so leaving them out is
	/// accepted and they keep what the constructor gave them.
	/// </summary>
	public static void DeserializeFields_Static(ContactFollowedEvent message, ProtoReader reader)
	{
        bool R_read = false;
        bool UserId_read = false;
        
        foreach (ProtoFieldReader fieldReader in reader)
        {
            switch (fieldReader.Tag)
            {
                case 1:
                	message.R = (ContactFollowedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                    R_read = true;
                    break;
                case 2:
                	message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed64);
                    UserId_read = true;
                    break;
                case 3:
                	// Assigning the ulong to the nullable property gives it a value, so after a
                	// round trip HasValue matches the sender's object.
                	message.ChatRoomId = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed64);
                    break;
                case 4:
                	// Tag 4 is read as a bool with no encoding argument, mirroring WriteBool in
                	// Serialize_Static.
                	message.IsFollowed = fieldReader.ToBool();
                    break;
                case 127:
                    ProtoBufferRef _Cm_Protocol_EventSourcing_EventRef = fieldReader.ToBytesRef();
                    if (_Cm_Protocol_EventSourcing_EventRef.Length > 0)
                    {
                        ProtoReader _Cm_Protocol_EventSourcing_EventReader = new ProtoReader(_Cm_Protocol_EventSourcing_EventRef.Buffer, _Cm_Protocol_EventSourcing_EventRef.Start, _Cm_Protocol_EventSourcing_EventRef.Length);
                        Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, _Cm_Protocol_EventSourcing_EventReader);
                    }
                    break;
            }
        }
        if (!R_read)
            throw new ProtoMissingRequiredFieldException(typeof(ContactFollowedEvent), 1, "R");
        // A buffer with R but no UserId fails here, because UserId is always written and so must
        // always come back.
        if (!UserId_read)
            throw new ProtoMissingRequiredFieldException(typeof(ContactFollowedEvent), 2, "UserId");
	}

}
#endregion

#region Brivabex.Protocol.Messages.ContactUnfollowedEvent_Serializer
/// <summary>
/// Serializer for ContactUnfollowedEvent, with R at tag 1 and UserId at tag 2, both required, plus
/// the base event block under tag 127.
/// </summary>
public class ContactUnfollowedEvent_Serializer : IProtoSerializer<ContactUnfollowedEvent>, IProtoSerializer, IProtoMetaProvider
{
    public Guid MetaId { get { return MetaId_Static; } }
    public byte[] MetaData { get { return MetaData_Static; } }
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

	public static readonly ContactUnfollowedEvent_Serializer Instance = new ContactUnfollowedEvent_Serializer();
    
    public static readonly Guid MetaId_Static = new Guid("a5d068e1-0abc-31d0-a87c-87e4f3723109");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	public byte[] Serialize(ContactUnfollowedEvent message)
	{
        return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((ContactUnfollowedEvent)message);
    }

    public static byte[] Serialize_Static(ContactUnfollowedEvent message)
    {
        if ((object)message == null)
            throw new ArgumentNullException("message");

        ProtoWriter writer = new ProtoWriter();

        writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
        writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
        // UserId is a plain ulong with no null case, so it is written unconditionally with Fixed64
        // encoding.
        writer.WriteUInt64(2, message.UserId, ProtoFieldEncoding.Fixed64);

        return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((ContactUnfollowedEvent)message);
    }
    
	public ContactUnfollowedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public ContactUnfollowedEvent Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
        return Deserialize_Static(buffer, start, length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

    /// <summary>
    /// Bounds handling is the same as the other Deserialize_Static methods. An empty slice reports
    /// the missing R before start or length are checked.
    /// </summary>
    public static ContactUnfollowedEvent Deserialize_Static(byte[] buffer, int start, int length)
    {
        if (buffer == null || buffer.Length == 0 || length == 0)
            throw new ProtoMissingRequiredFieldException(typeof(ContactUnfollowedEvent), 1, "R");
        if (start < 0 || start > buffer.Length - 1)
            throw new ArgumentOutOfRangeException("start");
        if (length < 0 || start + length > buffer.Length)
            throw new ArgumentOutOfRangeException("length");

        ContactUnfollowedEvent message = new ContactUnfollowedEvent();
        ProtoReader reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);

        return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

	/// <summary>
	/// Tracks R and UserId. Any other tag except 127 is passed over without effect.
	/// </summary>
	public static void DeserializeFields_Static(ContactUnfollowedEvent message, ProtoReader reader)
	{
        bool R_read = false;
        bool UserId_read = false;
        
        foreach (ProtoFieldReader fieldReader in reader)
        {
            switch (fieldReader.Tag)
            {
                case 1:
                	message.R = (ContactUnfollowedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                    R_read = true;
                    break;
                case 2:
                	message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed64);
                    UserId_read = true;
                    break;
                case 127:
                    // Tag 127 is resolved by slicing the same buffer, so the base fields are read
                    // in place from the outer buffer.
                    ProtoBufferRef _Cm_Protocol_EventSourcing_EventRef = fieldReader.ToBytesRef();
                    if (_Cm_Protocol_EventSourcing_EventRef.Length > 0)
                    {
                        ProtoReader _Cm_Protocol_EventSourcing_EventReader = new ProtoReader(_Cm_Protocol_EventSourcing_EventRef.Buffer, _Cm_Protocol_EventSourcing_EventRef.Start, _Cm_Protocol_EventSourcing_EventRef.Length);
                        Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, _Cm_Protocol_EventSourcing_EventReader);
                    }
                    break;
            }
        }
        if (!R_read)
            throw new ProtoMissingRequiredFieldException(typeof(ContactUnfollowedEvent), 1, "R");
        // Checked only after R has been found, so the error names UserId only when tag 1 was
        // present.
        if (!UserId_read)
            throw new ProtoMissingRequiredFieldException(typeof(ContactUnfollowedEvent), 2, "UserId");
	}

}
#endregion

#region Brivabex.Protocol.Messages.ContactBlockedEvent_Serializer
/// <summary>
/// Serializer for ContactBlockedEvent. Its field layout (tags 127, 1 and 2) is the same as
/// ContactUnfollowedEvent_Serializer; only the target type, the enum type of R and MetaId differ.
/// </summary>
public class ContactBlockedEvent_Serializer : IProtoSerializer<ContactBlockedEvent>, IProtoSerializer, IProtoMetaProvider
{
    public Guid MetaId { get { return MetaId_Static; } }
    public byte[] MetaData { get { return MetaData_Static; } }
    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }

	public static readonly ContactBlockedEvent_Serializer Instance = new ContactBlockedEvent_Serializer();
    
    /// <summary>
    /// This type's own MetaId value, distinct from the one used by
    /// ContactUnfollowedEvent_Serializer even though the field layouts match.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("99b63ac1-ba33-3009-a954-de5d2138dccd");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

	public byte[] Serialize(ContactBlockedEvent message)
	{
        return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((ContactBlockedEvent)message);
    }

    public static byte[] Serialize_Static(ContactBlockedEvent message)
    {
        if ((object)message == null)
            throw new ArgumentNullException("message");

        ProtoWriter writer = new ProtoWriter();

        // The base event block is embedded first, then R and UserId, the same order as the
        // unfollow serializer.
        writer.WriteBytes(127, Brivabex.Protocol.EventSourcing.Event_Serializer.Serialize_Static(message));
        writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Variable);
        writer.WriteUInt64(2, message.UserId, ProtoFieldEncoding.Fixed64);

        return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((ContactBlockedEvent)message);
    }
    
	public ContactBlockedEvent Deserialize(byte[] buffer, int start, int length)
	{
		return Deserialize_Static(buffer, start, length);
	}

	public ContactBlockedEvent Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
	{
        return Deserialize_Static(buffer, start, length);
	}

	object IProtoSerializer.Deserialize(byte[] buffer)
	{
        if (buffer == null)
            return Deserialize_Static(null, 0, 0);

        return Deserialize_Static(buffer, 0, buffer.Length);
	}

    /// <summary>
    /// Returns a new ContactBlockedEvent only if the slice passes the bounds checks and contains
    /// both R and UserId.
    /// </summary>
    public static ContactBlockedEvent Deserialize_Static(byte[] buffer, int start, int length)
    {
        if (buffer == null || buffer.Length == 0 || length == 0)
            throw new ProtoMissingRequiredFieldException(typeof(ContactBlockedEvent), 1, "R");
        if (start < 0 || start > buffer.Length - 1)
            throw new ArgumentOutOfRangeException("start");
        if (length < 0 || start + length > buffer.Length)
            throw new ArgumentOutOfRangeException("length");

        ContactBlockedEvent message = new ContactBlockedEvent();
        ProtoReader reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);

        return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

	/// <summary>
	/// The required flags start false and are set only by their own tags, so a duplicated tag 1
	/// cannot stand in for a missing tag 2.
	/// </summary>
	public static void DeserializeFields_Static(ContactBlockedEvent message, ProtoReader reader)
	{
        bool R_read = false;
        bool UserId_read = false;
        
        foreach (ProtoFieldReader fieldReader in reader)
        {
            switch (fieldReader.Tag)
            {
                case 1:
                	message.R = (ContactBlockedEvent.Result)fieldReader.ToInt32(ProtoFieldEncoding.Variable);
                    R_read = true;
                    break;
                case 2:
                	message.UserId = fieldReader.ToUInt64(ProtoFieldEncoding.Fixed64);
                    UserId_read = true;
                    break;
                case 127:
                    ProtoBufferRef _Cm_Protocol_EventSourcing_EventRef = fieldReader.ToBytesRef();
                    if (_Cm_Protocol_EventSourcing_EventRef.Length > 0)
                    {
                        ProtoReader _Cm_Protocol_EventSourcing_EventReader = new ProtoReader(_Cm_Protocol_EventSourcing_EventRef.Buffer, _Cm_Protocol_EventSourcing_EventRef.Start, _Cm_Protocol_EventSourcing_EventRef.Length);
                        // Event_Serializer fills the base fields of this ContactBlockedEvent in
                        // place, using the nested reader limited to the tag-127 bytes.
                        Brivabex.Protocol.EventSourcing.Event_Serializer.DeserializeFields_Static(message, _Cm_Protocol_EventSourcing_EventReader);
                    }
                    break;
            }
        }
        if (!R_read)
            throw new ProtoMissingRequiredFieldException(typeof(ContactBlockedEvent), 1, "R");
        // This last required check runs after R's, so a slice missing both reports tag 1 first.
        if (!UserId_read)
            throw new ProtoMissingRequiredFieldException(typeof(ContactBlockedEvent), 2, "UserId");
	}

}
#endregion

}
