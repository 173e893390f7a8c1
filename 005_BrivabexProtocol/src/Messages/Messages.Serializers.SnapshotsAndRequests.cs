using System;
using System.Collections.Generic;
using System.Linq;

using ProtoSharp;
using ProtoSharp.Inspection;

namespace Brivabex.Protocol.Messages
{
/// <summary>Full ranking information. Top-level message, reply to GetRankingsSnapshotRequest.</summary>
public class RankingsSnapshot_Serializer : IProtoSerializer<RankingsSnapshot>, IProtoSerializer, IProtoMetaProvider
{

    /// <summary>
    /// The serializer holds no instance state and every instance member forwards to a static
    /// method, so this one shared instance can serve all callers.
    /// </summary>
    public static readonly RankingsSnapshot_Serializer Instance = new RankingsSnapshot_Serializer();

    // Proto meta data

    public Guid MetaId { get { return MetaId_Static; } }
    public static readonly Guid MetaId_Static = new Guid("a9c47ca2-6d45-3a04-a232-05fcb7d20c0f");

    public byte[] MetaData { get { return MetaData_Static; } }
    /// <summary>
    /// This property returns null rather than an empty array, so readers of MetaData must allow for
    /// null.
    /// </summary>
    public static readonly byte[] MetaData_Static = null;

    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    /// <summary>
    /// This property is null rather than an empty array, so readers of ReferenceMetaProviders must
    /// allow for null.
    /// </summary>
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

    // Serialization static methods

    /// <param name="message">Must not be <c>null</c>. All <c>required</c> fields with no default value must not be <c>null</c> and message referenced by any field must be valid.</param>
    /// <returns>Serialized message. Never <c>null</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="message"/> is <c>null</c>.</exception>
    /// <exception cref="ProtoNullValueException">Some field contains <c>null</c> value where they are not allowed to.</exception>
    public static byte[] Serialize_Static(RankingsSnapshot message)
    {
        if (message == null)
        {
            throw new ArgumentNullException("message");
        }

        var writer = new ProtoWriter();

        // BestPlayerRankings
        if (message.BestPlayerRankings != null)
        {
            // Each element becomes its own tag-1 record, and the reader rebuilds the list in the
            // same order. A null collection writes nothing at all.
            foreach (var element in message.BestPlayerRankings)
            {
                // One null element aborts the whole call, and the bytes written so far are dropped
                // with the writer.
                if (element == null)
                {
                    throw new ProtoNullValueException();
                }

                // The element is serialized to a byte array first and embedded as bytes. Any
                // exception from PlayerRanking_Serializer propagates out of this method.
                writer.WriteBytes(1, PlayerRanking_Serializer.Serialize_Static(element));
            }
        }

        return writer.ToBytesBuffer();
    }

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.RankingsSnapshot)"/></summary>
    public static byte[] SerializeObject_Static(object message)
    {
        // A message of another type throws InvalidCastException. A null casts to null and reaches
        // the ArgumentNullException check.
        return Serialize_Static((RankingsSnapshot)message);
    }

    // IProtoSerializer<RankingsSnapshot>

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.RankingsSnapshot)"/></summary>
    public byte[] Serialize(RankingsSnapshot message)
    {
        return Serialize_Static(message);
    }

    // IProtoSerializer

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.RankingsSnapshot)"/></summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((RankingsSnapshot)message);
    }

    // Deserialization static methods

    /// <summary>
    /// Deserializes all <b>fields</b> of this message. This is an internal method used for combining messages. You should almost always use one of <see cref="Deserialize_Static(byte[], int, int)"/> or <see cref="DeserializeObject_Static"/>, which do some necessary setup and checks before calling this method.
    /// </summary>
    public static void DeserializeFields_Static(RankingsSnapshot message, ProtoReader reader)
    {
        // not required

        // BestPlayerRankings
        message.BestPlayerRankings = new List<PlayerRanking>();
        // The list is replaced, not appended to, so anything already in message.BestPlayerRankings
        // is discarded. The list is set even when no tag 1 follows, so a null collection on the
        // write side reads back as an empty list.
        var message_BestPlayerRankings = message.BestPlayerRankings;

        // main loop
        foreach (var field in reader)
        {
            // The switch has no default, so unknown tags are skipped silently. A newer sender can
            // add fields without breaking this reader.
            switch (field.Tag)
            {
                // BestPlayerRankings
                case 1:
                    {
                        // type[message], external=PlayerRanking

                        var field2 = field.ToBytesRef();

                        // A nested element that fails, for example on a missing required field,
                        // propagates its exception and aborts the whole snapshot.
                        message_BestPlayerRankings.Add(
                            PlayerRanking_Serializer.Deserialize_Static(field2.Buffer, field2.Start, field2.Length));                    
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Deserializes message from the buffer.
    /// </summary>
    /// <param name="buffer">Buffer with serialized message. If it is <c>null</c> or empty, returned message will have default values in all fields, otherwise new message instance is created with fields set to serialized values. It is then checked for missing required fields (missing field causes <see cref="ProtoMissingRequiredFieldException"/> to be thrown).</param>
    /// <param name="start">Index of the first byte of the buffer which has valid data.</param>
    /// <param name="length">Number of valid bytes inside the buffer.</param>
    /// <returns>Never <c>null</c>.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="start"/> or <paramref name="length"/> is out of bounds.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException"><paramref name="buffer"/> did not contain all required fields.</exception>
    public static RankingsSnapshot Deserialize_Static(byte[] buffer, int start, int length)
    {
        // A null buffer, an empty buffer or a zero length returns a fresh message before any range
        // check. start is then never validated, so buffer of 10 bytes, start 50, length 0 still
        // succeeds. DeserializeFields_Static does not run on this path, so BestPlayerRankings
        // keeps whatever the constructor leaves rather than the empty list a non-empty buffer
        // yields. This is the only serializer here that accepts empty input, because it has no
        // required field.
        if (buffer == null || buffer.Length == 0 || length == 0)
        {
            return new RankingsSnapshot();
        }

        // checks
        if (start < 0 || start >= buffer.Length)
        {
            // start equal to buffer.Length is rejected. A zero length at that position never
            // reaches this check, because the empty case above has already returned.
            throw new ArgumentOutOfRangeException("start");
        }
        // start plus length must stay within the buffer: with 10 bytes and start 4, length 6 is
        // accepted and length 7 throws.
        if (length < 0 || start + length > buffer.Length)
        {
            throw new ArgumentOutOfRangeException("length");
        }
        
        var message = new RankingsSnapshot();
        var reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);
       
        return message;
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    // IProtoSerializer<RankingsSnapshot>

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public RankingsSnapshot Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public RankingsSnapshot Deserialize(byte[] buffer)
    {
        if (buffer == null)
        {
            // A null buffer goes through the same empty-input path as a zero-length one.
            return Deserialize_Static(null, 0, 0);
        }
        else
        {
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    // IProtoSerializer

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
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



/// <summary>Rune storage snapshot</summary>
public class RuneSnapshot_Serializer : IProtoSerializer<RuneSnapshot>, IProtoSerializer, IProtoMetaProvider
{

    public static readonly RuneSnapshot_Serializer Instance = new RuneSnapshot_Serializer();

    // Proto meta data

    public Guid MetaId { get { return MetaId_Static; } }
    public static readonly Guid MetaId_Static = new Guid("e0a2ded0-4f1e-350e-9ee9-6efb0032b0b1");

    public byte[] MetaData { get { return MetaData_Static; } }
    public static readonly byte[] MetaData_Static = null;

    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

    // Serialization static methods

    /// <param name="message">Must not be <c>null</c>. All <c>required</c> fields with no default value must not be <c>null</c> and message referenced by any field must be valid.</param>
    /// <returns>Serialized message. Never <c>null</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="message"/> is <c>null</c>.</exception>
    /// <exception cref="ProtoNullValueException">Some field contains <c>null</c> value where they are not allowed to.</exception>
    public static byte[] Serialize_Static(RuneSnapshot message)
    {
        if (message == null)
        {
            throw new ArgumentNullException("message");
        }

        var writer = new ProtoWriter();

        // RunePages
        if (message.RunePages != null)
        {
            foreach (var element in message.RunePages)
            {
                if (element == null)
                {
                    throw new ProtoNullValueException();
                }

                writer.WriteBytes(1, RuneSnapshot_RunePage_Serializer.Serialize_Static(element));
            }
        }

        // Runes
        if (message.Runes != null)
        {
            // Tags go out in the order 1, 2, 3. The reader accepts them in any order and
            // interleaved, because it dispatches on each tag.
            foreach (var element in message.Runes)
            {
                if (element == null)
                {
                    throw new ProtoNullValueException();
                }

                writer.WriteBytes(2, RuneSnapshot_Rune_Serializer.Serialize_Static(element));
            }
        }

        // DefaultRunePageIndex [required]
        writer.WriteUInt32(3, message.DefaultRunePageIndex, ProtoFieldEncoding.Raw);

        // DefaultRunePageIndex is written unconditionally, so a value of 0 is still sent and
        // satisfies the reader's required check. Write and read must both use the Raw encoding for
        // the value to match.
        return writer.ToBytesBuffer();
    }

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.RuneSnapshot)"/></summary>
    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((RuneSnapshot)message);
    }

    // IProtoSerializer<RuneSnapshot>

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.RuneSnapshot)"/></summary>
    public byte[] Serialize(RuneSnapshot message)
    {
        return Serialize_Static(message);
    }

    // IProtoSerializer

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.RuneSnapshot)"/></summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((RuneSnapshot)message);
    }

    // Deserialization static methods

    /// <summary>
    /// Deserializes all <b>fields</b> of this message. This is an internal method used for combining messages. You should almost always use one of <see cref="Deserialize_Static(byte[], int, int)"/> or <see cref="DeserializeObject_Static"/>, which do some necessary setup and checks before calling this method.
    /// </summary>
    public static void DeserializeFields_Static(RuneSnapshot message, ProtoReader reader)
    {
        // not required

        // RunePages
        message.RunePages = new List<RuneSnapshot.RunePage>();
        var message_RunePages = message.RunePages;

        // Runes
        message.Runes = new List<RuneSnapshot.Rune>();
        var message_Runes = message.Runes;

        // required fields
        var valueReadDefaultRunePageIndex = false;

        // main loop
        foreach (var field in reader)
        {
            switch (field.Tag)
            {
                // RunePages
                case 1:
                    {
                        // type[message], external=RuneSnapshot.RunePage

                        var field2 = field.ToBytesRef();

                        message_RunePages.Add(
                            RuneSnapshot_RunePage_Serializer.Deserialize_Static(field2.Buffer, field2.Start, field2.Length));                    
                    }
                    break;
                // Runes
                case 2:
                    {
                        // type[message], external=RuneSnapshot.Rune

                        var field2 = field.ToBytesRef();

                        message_Runes.Add(
                            RuneSnapshot_Rune_Serializer.Deserialize_Static(field2.Buffer, field2.Start, field2.Length));                    
                    }
                    break;
                // DefaultRunePageIndex
                case 3:
                    {
                        // type[value], external=uint32

                        message.DefaultRunePageIndex = field.ToUInt32(ProtoFieldEncoding.Raw);

                        // The flag records only that tag 3 was seen. If the tag repeats, the last
                        // value wins.
                        valueReadDefaultRunePageIndex = true;
                    }
                    break;
            }
        }

        // required fields
        if (!valueReadDefaultRunePageIndex)
        {
            // This check runs after the loop, so pages and runes are already filled in when it
            // throws. The caller never receives that partial message, because Deserialize_Static
            // returns only after this method completes.
            throw new ProtoMissingRequiredFieldException(typeof(RuneSnapshot), 3, "DefaultRunePageIndex");
        }
    }

    /// <summary>
    /// Deserializes message from the buffer.
    /// </summary>
    /// <param name="buffer">Buffer with serialized message. If it is <c>null</c> or empty, returned message will have default values in all fields, otherwise new message instance is created with fields set to serialized values. It is then checked for missing required fields (missing field causes <see cref="ProtoMissingRequiredFieldException"/> to be thrown).</param>
    /// <param name="start">Index of the first byte of the buffer which has valid data.</param>
    /// <param name="length">Number of valid bytes inside the buffer.</param>
    /// <returns>Never <c>null</c>.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="start"/> or <paramref name="length"/> is out of bounds.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException"><paramref name="buffer"/> did not contain all required fields.</exception>
    public static RuneSnapshot Deserialize_Static(byte[] buffer, int start, int length)
    {
        if (buffer == null || buffer.Length == 0 || length == 0)
        {
            // An empty buffer cannot hold tag 3, so it is reported as the missing required field
            // here instead of returning a default message as RankingsSnapshot does.
            throw new ProtoMissingRequiredFieldException(typeof(RuneSnapshot), 3, "DefaultRunePageIndex");
        }

        // checks
        if (start < 0 || start >= buffer.Length)
        {
            throw new ArgumentOutOfRangeException("start");
        }
        if (length < 0 || start + length > buffer.Length)
        {
            throw new ArgumentOutOfRangeException("length");
        }
        
        var message = new RuneSnapshot();
        var reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);
       
        return message;
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    // IProtoSerializer<RuneSnapshot>

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public RuneSnapshot Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public RuneSnapshot Deserialize(byte[] buffer)
    {
        if (buffer == null)
        {
            return Deserialize_Static(null, 0, 0);
        }
        else
        {
            // With no required-field default, a null buffer here ends in
            // ProtoMissingRequiredFieldException rather than an empty message.
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    // IProtoSerializer

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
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



/// <summary>Channel presence message that is first sent by the client trying to login. Also sent to comain to stay connected. Can also be used to log in user again after this user have already logged in</summary>
public class ChannelLogin_Serializer : IProtoSerializer<ChannelLogin>, IProtoSerializer, IProtoMetaProvider
{

    public static readonly ChannelLogin_Serializer Instance = new ChannelLogin_Serializer();

    // Proto meta data

    public Guid MetaId { get { return MetaId_Static; } }
    public static readonly Guid MetaId_Static = new Guid("6366e051-8b17-3b01-a93a-1cb19686e09d");

    public byte[] MetaData { get { return MetaData_Static; } }
    public static readonly byte[] MetaData_Static = null;

    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

    // Serialization static methods

    /// <param name="message">Must not be <c>null</c>. All <c>required</c> fields with no default value must not be <c>null</c> and message referenced by any field must be valid.</param>
    /// <returns>Serialized message. Never <c>null</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="message"/> is <c>null</c>.</exception>
    /// <exception cref="ProtoNullValueException">Some field contains <c>null</c> value where they are not allowed to.</exception>
    public static byte[] Serialize_Static(ChannelLogin message)
    {
        if (message == null)
        {
            throw new ArgumentNullException("message");
        }

        var writer = new ProtoWriter();

        // UserId [required]
        writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.Fixed);

        // SessionToken
        if (message.SessionToken != null)
        {
            // A null string skips the field. Any non-null string is written, and a reader that
            // never sees tag 2 leaves SessionToken untouched.
            writer.WriteString(2, message.SessionToken, ProtoFieldEncoding.Empty);
        }

        // DeviceInfo
        if (message.DeviceInfo != null)
        {
            writer.WriteBytes(3, DeviceInfo_Serializer.Serialize_Static(message.DeviceInfo));
        }

        // ClientGuid [required]
        if (message.ClientGuid == null)
        {
            // A null ClientGuid is reported as a missing tag 4, not as ProtoNullValueException.
            // Fields 1 to 3 already in the writer are dropped along with it.
            throw new ProtoMissingRequiredFieldException(typeof(ChannelLogin), 4, "ClientGuid");
        }
        writer.WriteString(4, message.ClientGuid, ProtoFieldEncoding.Empty);

        // LoginCredentials
        if (message.LoginCredentials != null)
        {
            writer.WriteBytes(5, LoginCredentials_Serializer.Serialize_Static(message.LoginCredentials));
        }

        // DisplayName
        if (message.DisplayName != null)
        {
            writer.WriteString(6, message.DisplayName, ProtoFieldEncoding.Empty);
        }

        // Gender
        if (message.Gender != null)
        {
            // Gender is nullable and is sent only when it has a value, as a Raw int32. The reader
            // casts back with no range check, so any int is stored, including values that no
            // Gender member names.
            writer.WriteInt32(7, (int)message.Gender, ProtoFieldEncoding.Raw);
        }

        // ChannelIconUrl
        if (message.ChannelIconUrl != null)
        {
            writer.WriteString(8, message.ChannelIconUrl, ProtoFieldEncoding.Empty);
        }

        // IsRelogin [required]
        writer.WriteBool(9, message.IsRelogin);

        // IsRelogin is always written, so false still reaches the reader and satisfies its
        // required check.
        return writer.ToBytesBuffer();
    }

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.ChannelLogin)"/></summary>
    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((ChannelLogin)message);
    }

    // IProtoSerializer<ChannelLogin>

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.ChannelLogin)"/></summary>
    public byte[] Serialize(ChannelLogin message)
    {
        return Serialize_Static(message);
    }

    // IProtoSerializer

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.ChannelLogin)"/></summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((ChannelLogin)message);
    }

    // Deserialization static methods

    /// <summary>
    /// Deserializes all <b>fields</b> of this message. This is an internal method used for combining messages. You should almost always use one of <see cref="Deserialize_Static(byte[], int, int)"/> or <see cref="DeserializeObject_Static"/>, which do some necessary setup and checks before calling this method.
    /// </summary>
    public static void DeserializeFields_Static(ChannelLogin message, ProtoReader reader)
    {
        // not required
        // SessionToken
        // DeviceInfo
        // LoginCredentials
        // DisplayName
        // Gender
        // ChannelIconUrl

        // required fields
        var valueReadUserId = false;
        // Only the three required fields are tracked. The optional fields have no flag and stay as
        // the message had them when their tags are absent.
        var valueReadClientGuid = false;
        var valueReadIsRelogin = false;

        // main loop
        foreach (var field in reader)
        {
            // A repeated tag overwrites the earlier value, so the last occurrence wins, for nested
            // messages like DeviceInfo as well.
            switch (field.Tag)
            {
                // UserId
                case 1:
                    {
                        // type[value], external=uint64

                        message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed);

                        valueReadUserId = true;
                    }
                    break;
                // SessionToken
                case 2:
                    {
                        // type[value], external=string

                        message.SessionToken = field.ToString(ProtoFieldEncoding.Empty);
                    }
                    break;
                // DeviceInfo
                case 3:
                    {
                        // type[message], external=DeviceInfo

                        var field2 = field.ToBytesRef();

                        // The nested bytes are decoded by DeviceInfo_Serializer, and any exception
                        // it throws aborts the whole login message.
                        message.DeviceInfo = DeviceInfo_Serializer.Deserialize_Static(field2.Buffer, field2.Start, field2.Length);                    
                    }
                    break;
                // ClientGuid
                case 4:
                    {
                        // type[value], external=string

                        message.ClientGuid = field.ToString(ProtoFieldEncoding.Empty);

                        valueReadClientGuid = true;
                    }
                    break;
                // LoginCredentials
                case 5:
                    {
                        // type[message], external=LoginCredentials

                        var field2 = field.ToBytesRef();

                        message.LoginCredentials = LoginCredentials_Serializer.Deserialize_Static(field2.Buffer, field2.Start, field2.Length);                    
                    }
                    break;
                // DisplayName
                case 6:
                    {
                        // type[value], external=string<utf8>

                        message.DisplayName = field.ToString(ProtoFieldEncoding.Empty);
                    }
                    break;
                // Gender
                case 7:
                    {
                        // type[value], external=Gender

                        message.Gender = (Gender)field.ToInt32(ProtoFieldEncoding.Raw);
                    }
                    break;
                // ChannelIconUrl
                case 8:
                    {
                        // type[value], external=string<utf8>

                        message.ChannelIconUrl = field.ToString(ProtoFieldEncoding.Empty);
                    }
                    break;
                // IsRelogin
                case 9:
                    {
                        // type[value], external=bool

                        message.IsRelogin = field.ToBool();

                        valueReadIsRelogin = true;
                    }
                    break;
            }
        }

        // required fields
        if (!valueReadUserId)
        {
            // The checks run in tag order, so when several required fields are missing only UserId
            // is reported.
            throw new ProtoMissingRequiredFieldException(typeof(ChannelLogin), 1, "UserId");
        }

        if (!valueReadClientGuid)
        {
            throw new ProtoMissingRequiredFieldException(typeof(ChannelLogin), 4, "ClientGuid");
        }

        if (!valueReadIsRelogin)
        {
            throw new ProtoMissingRequiredFieldException(typeof(ChannelLogin), 9, "IsRelogin");
        }
    }

    /// <summary>
    /// Deserializes message from the buffer.
    /// </summary>
    /// <param name="buffer">Buffer with serialized message. If it is <c>null</c> or empty, returned message will have default values in all fields, otherwise new message instance is created with fields set to serialized values. It is then checked for missing required fields (missing field causes <see cref="ProtoMissingRequiredFieldException"/> to be thrown).</param>
    /// <param name="start">Index of the first byte of the buffer which has valid data.</param>
    /// <param name="length">Number of valid bytes inside the buffer.</param>
    /// <returns>Never <c>null</c>.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="start"/> or <paramref name="length"/> is out of bounds.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException"><paramref name="buffer"/> did not contain all required fields.</exception>
    public static ChannelLogin Deserialize_Static(byte[] buffer, int start, int length)
    {
        if (buffer == null || buffer.Length == 0 || length == 0)
        {
            // Empty input names only UserId (tag 1), although ClientGuid and IsRelogin are absent
            // as well. The deserializer also checks UserId first, so callers see the same field
            // either way.
            throw new ProtoMissingRequiredFieldException(typeof(ChannelLogin), 1, "UserId");
        }

        // checks
        if (start < 0 || start >= buffer.Length)
        {
            throw new ArgumentOutOfRangeException("start");
        }
        if (length < 0 || start + length > buffer.Length)
        {
            throw new ArgumentOutOfRangeException("length");
        }
        
        var message = new ChannelLogin();
        var reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);
       
        return message;
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    // IProtoSerializer<ChannelLogin>

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public ChannelLogin Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public ChannelLogin Deserialize(byte[] buffer)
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

    // IProtoSerializer

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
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



/// <summary>Saves the information about skin pairing for character</summary>
public class SaveCharacterSkin_Serializer : IProtoSerializer<SaveCharacterSkin>, IProtoSerializer, IProtoMetaProvider
{

    public static readonly SaveCharacterSkin_Serializer Instance = new SaveCharacterSkin_Serializer();

    // Proto meta data

    public Guid MetaId { get { return MetaId_Static; } }
    public static readonly Guid MetaId_Static = new Guid("2a309054-4fd2-3b83-9617-5370a4b787d2");

    public byte[] MetaData { get { return MetaData_Static; } }
    public static readonly byte[] MetaData_Static = null;

    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

    // Serialization static methods

    /// <param name="message">Must not be <c>null</c>. All <c>required</c> fields with no default value must not be <c>null</c> and message referenced by any field must be valid.</param>
    /// <returns>Serialized message. Never <c>null</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="message"/> is <c>null</c>.</exception>
    /// <exception cref="ProtoNullValueException">Some field contains <c>null</c> value where they are not allowed to.</exception>
    public static byte[] Serialize_Static(SaveCharacterSkin message)
    {
        if (message == null)
        {
            throw new ArgumentNullException("message");
        }

        var writer = new ProtoWriter();

        // CharacterTemplateId [required]
        if (message.CharacterTemplateId == null)
        {
            // The checks follow tag order, so when both ids are null tag 1 is reported.
            throw new ProtoMissingRequiredFieldException(typeof(SaveCharacterSkin), 1, "CharacterTemplateId");
        }
        writer.WriteString(1, message.CharacterTemplateId, ProtoFieldEncoding.Empty);

        // SkinTemplateId [required]
        if (message.SkinTemplateId == null)
        {
            throw new ProtoMissingRequiredFieldException(typeof(SaveCharacterSkin), 2, "SkinTemplateId");
        }
        writer.WriteString(2, message.SkinTemplateId, ProtoFieldEncoding.Empty);

        // CustomParameters
        if (message.CustomParameters != null)
        {
            // Each parameter is its own tag-3 record, and a null entry aborts with
            // ProtoNullValueException after both ids have already been written.
            foreach (var element in message.CustomParameters)
            {
                if (element == null)
                {
                    throw new ProtoNullValueException();
                }

                writer.WriteBytes(3, Brivabex.Protocol.Characters.CharacterProps_SkinCustomParameter_Serializer.Serialize_Static(element));
            }
        }

        return writer.ToBytesBuffer();
    }

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.SaveCharacterSkin)"/></summary>
    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((SaveCharacterSkin)message);
    }

    // IProtoSerializer<SaveCharacterSkin>

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.SaveCharacterSkin)"/></summary>
    public byte[] Serialize(SaveCharacterSkin message)
    {
        return Serialize_Static(message);
    }

    // IProtoSerializer

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.SaveCharacterSkin)"/></summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((SaveCharacterSkin)message);
    }

    // Deserialization static methods

    /// <summary>
    /// Deserializes all <b>fields</b> of this message. This is an internal method used for combining messages. You should almost always use one of <see cref="Deserialize_Static(byte[], int, int)"/> or <see cref="DeserializeObject_Static"/>, which do some necessary setup and checks before calling this method.
    /// </summary>
    public static void DeserializeFields_Static(SaveCharacterSkin message, ProtoReader reader)
    {
        // required fields
        var valueReadCharacterTemplateId = false;
        var valueReadSkinTemplateId = false;
        // Parameters are gathered in a local list rather than on the message, which keeps the
        // message untouched until the required checks succeed.
        ICollection<Brivabex.Protocol.Characters.CharacterProps.SkinCustomParameter> repeatedReadCustomParameters = new List<Brivabex.Protocol.Characters.CharacterProps.SkinCustomParameter>();

        // main loop
        foreach (var field in reader)
        {
            switch (field.Tag)
            {
                // CharacterTemplateId
                case 1:
                    {
                        // type[value], external=string

                        message.CharacterTemplateId = field.ToString(ProtoFieldEncoding.Empty);

                        // A repeated tag 1 overwrites the earlier value, and the flag simply stays
                        // true.
                        valueReadCharacterTemplateId = true;
                    }
                    break;
                // SkinTemplateId
                case 2:
                    {
                        // type[value], external=string

                        message.SkinTemplateId = field.ToString(ProtoFieldEncoding.Empty);

                        valueReadSkinTemplateId = true;
                    }
                    break;
                // CustomParameters
                case 3:
                    {
                        // type[message], external=SkinCustomParameter

                        var field2 = field.ToBytesRef();

                        repeatedReadCustomParameters.Add(
                            Brivabex.Protocol.Characters.CharacterProps_SkinCustomParameter_Serializer.Deserialize_Static(field2.Buffer, field2.Start, field2.Length));                    
                    }
                    break;
            }
        }

        // required fields
        if (!valueReadCharacterTemplateId)
        {
            throw new ProtoMissingRequiredFieldException(typeof(SaveCharacterSkin), 1, "CharacterTemplateId");
        }

        if (!valueReadSkinTemplateId)
        {
            throw new ProtoMissingRequiredFieldException(typeof(SaveCharacterSkin), 2, "SkinTemplateId");
        }

        // The array is assigned only after both required checks pass, so a message rejected for a
        // missing template id never gets CustomParameters set. When no tag 3 arrives the result is
        // an empty array, so a null collection on the write side reads back as an empty array, not
        // null.
        message.CustomParameters = repeatedReadCustomParameters.ToArray();
    }

    /// <summary>
    /// Deserializes message from the buffer.
    /// </summary>
    /// <param name="buffer">Buffer with serialized message. If it is <c>null</c> or empty, returned message will have default values in all fields, otherwise new message instance is created with fields set to serialized values. It is then checked for missing required fields (missing field causes <see cref="ProtoMissingRequiredFieldException"/> to be thrown).</param>
    /// <param name="start">Index of the first byte of the buffer which has valid data.</param>
    /// <param name="length">Number of valid bytes inside the buffer.</param>
    /// <returns>Never <c>null</c>.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="start"/> or <paramref name="length"/> is out of bounds.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException"><paramref name="buffer"/> did not contain all required fields.</exception>
    public static SaveCharacterSkin Deserialize_Static(byte[] buffer, int start, int length)
    {
        if (buffer == null || buffer.Length == 0 || length == 0)
        {
            // Empty input names CharacterTemplateId, the first required tag. This matches the
            // order of the checks after the main loop.
            throw new ProtoMissingRequiredFieldException(typeof(SaveCharacterSkin), 1, "CharacterTemplateId");
        }

        // checks
        if (start < 0 || start >= buffer.Length)
        {
            throw new ArgumentOutOfRangeException("start");
        }
        if (length < 0 || start + length > buffer.Length)
        {
            throw new ArgumentOutOfRangeException("length");
        }
        
        var message = new SaveCharacterSkin();
        var reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);
       
        return message;
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    // IProtoSerializer<SaveCharacterSkin>

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public SaveCharacterSkin Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public SaveCharacterSkin Deserialize(byte[] buffer)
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

    // IProtoSerializer

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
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



/// <summary>Attaches player to chct room</summary>
public class AttachChatRoom_Serializer : IProtoSerializer<AttachChatRoom>, IProtoSerializer, IProtoMetaProvider
{

    public static readonly AttachChatRoom_Serializer Instance = new AttachChatRoom_Serializer();

    // Proto meta data

    public Guid MetaId { get { return MetaId_Static; } }
    public static readonly Guid MetaId_Static = new Guid("f06fcbb7-6eef-35b7-b2b0-75885126aaa9");

    public byte[] MetaData { get { return MetaData_Static; } }
    public static readonly byte[] MetaData_Static = null;

    public IProtoMetaProvider[] ReferenceMetaProviders { get { return ReferenceMetaProviders_Static; } }
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

    // Serialization static methods

    /// <param name="message">Must not be <c>null</c>. All <c>required</c> fields with no default value must not be <c>null</c> and message referenced by any field must be valid.</param>
    /// <returns>Serialized message. Never <c>null</c>.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="message"/> is <c>null</c>.</exception>
    /// <exception cref="ProtoNullValueException">Some field contains <c>null</c> value where they are not allowed to.</exception>
    public static byte[] Serialize_Static(AttachChatRoom message)
    {
        if (message == null)
        {
            throw new ArgumentNullException("message");
        }

        var writer = new ProtoWriter();

        // ChatRoomUid [required]
        if (message.ChatRoomUid == null)
        {
            // A null ChatRoomUid is reported as missing tag 1 before anything is written.
            throw new ProtoMissingRequiredFieldException(typeof(AttachChatRoom), 1, "ChatRoomUid");
        }
        // The nested uid is serialized by Brivabex.Protocol.Chat.ChatRoomUid_Serializer and
        // embedded as bytes. Its exceptions propagate unchanged.
        writer.WriteBytes(1, Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Serialize_Static(message.ChatRoomUid));

        return writer.ToBytesBuffer();
    }

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.AttachChatRoom)"/></summary>
    public static byte[] SerializeObject_Static(object message)
    {
        return Serialize_Static((AttachChatRoom)message);
    }

    // IProtoSerializer<AttachChatRoom>

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.AttachChatRoom)"/></summary>
    public byte[] Serialize(AttachChatRoom message)
    {
        return Serialize_Static(message);
    }

    // IProtoSerializer

    /// <summary><see cref="Serialize_Static(Brivabex.Protocol.Messages.AttachChatRoom)"/></summary>
    byte[] IProtoSerializer.Serialize(object message)
    {
        return Serialize_Static((AttachChatRoom)message);
    }

    // Deserialization static methods

    /// <summary>
    /// Deserializes all <b>fields</b> of this message. This is an internal method used for combining messages. You should almost always use one of <see cref="Deserialize_Static(byte[], int, int)"/> or <see cref="DeserializeObject_Static"/>, which do some necessary setup and checks before calling this method.
    /// </summary>
    public static void DeserializeFields_Static(AttachChatRoom message, ProtoReader reader)
    {
        // required fields
        var valueReadChatRoomUid = false;

        // main loop
        foreach (var field in reader)
        {
            switch (field.Tag)
            {
                // ChatRoomUid
                case 1:
                    {
                        // type[message], external=ChatRoomUid

                        var field2 = field.ToBytesRef();

                        // If tag 1 repeats, the later uid replaces the earlier one.
                        message.ChatRoomUid = Brivabex.Protocol.Chat.ChatRoomUid_Serializer.Deserialize_Static(field2.Buffer, field2.Start, field2.Length);
                        
                        valueReadChatRoomUid = true;
                    }
                    break;
            }
        }

        // required fields
        if (!valueReadChatRoomUid)
        {
            // This is the only required field, so any buffer that parses but lacks tag 1 fails
            // here.
            throw new ProtoMissingRequiredFieldException(typeof(AttachChatRoom), 1, "ChatRoomUid");
        }
    }

    /// <summary>
    /// Deserializes message from the buffer.
    /// </summary>
    /// <param name="buffer">Buffer with serialized message. If it is <c>null</c> or empty, returned message will have default values in all fields, otherwise new message instance is created with fields set to serialized values. It is then checked for missing required fields (missing field causes <see cref="ProtoMissingRequiredFieldException"/> to be thrown).</param>
    /// <param name="start">Index of the first byte of the buffer which has valid data.</param>
    /// <param name="length">Number of valid bytes inside the buffer.</param>
    /// <returns>Never <c>null</c>.</returns>
    /// <exception cref="ArgumentOutOfRangeException"><paramref name="start"/> or <paramref name="length"/> is out of bounds.</exception>
    /// <exception cref="ProtoMissingRequiredFieldException"><paramref name="buffer"/> did not contain all required fields.</exception>
    public static AttachChatRoom Deserialize_Static(byte[] buffer, int start, int length)
    {
        if (buffer == null || buffer.Length == 0 || length == 0)
        {
            // Empty input cannot contain tag 1, so it fails as a missing ChatRoomUid before start
            // and length are validated.
            throw new ProtoMissingRequiredFieldException(typeof(AttachChatRoom), 1, "ChatRoomUid");
        }

        // checks
        if (start < 0 || start >= buffer.Length)
        {
            throw new ArgumentOutOfRangeException("start");
        }
        if (length < 0 || start + length > buffer.Length)
        {
            throw new ArgumentOutOfRangeException("length");
        }
        
        var message = new AttachChatRoom();
        var reader = new ProtoReader(buffer, start, length);

        DeserializeFields_Static(message, reader);
       
        return message;
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    // IProtoSerializer<AttachChatRoom>

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public AttachChatRoom Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    public AttachChatRoom Deserialize(byte[] buffer)
    {
        if (buffer == null)
        {
            // A null buffer ends in the missing-ChatRoomUid exception, not an empty message.
            return Deserialize_Static(null, 0, 0);
        }
        else
        {
            return Deserialize_Static(buffer, 0, buffer.Length);
        }
    }

    // IProtoSerializer

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
        return Deserialize_Static(buffer, start, length);
    }

    /// <summary><see cref="Deserialize_Static(byte[], int, int)"/></summary>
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
