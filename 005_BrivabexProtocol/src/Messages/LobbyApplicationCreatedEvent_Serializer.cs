/*
 * Converts a LobbyApplicationCreatedEvent to and from a tagged field buffer. The inherited event
 * fields are written first as a nested blob under tag 127. Then come the result code, user id,
 * each lobby user, the lobby uid and the application id under tags 1 to 5. On reading, fields may
 * come in any order, and tag 127 is fed back through Event_Serializer into the same object. Four
 * of the five own fields are required, and their presence is checked only after the whole buffer
 * has been read. The instance and interface members forward to the static methods.
 */
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Brivabex.Protocol.Messages
{
  public class LobbyApplicationCreatedEvent_Serializer : IProtoSerializer<LobbyApplicationCreatedEvent>
  {
    public static readonly LobbyApplicationCreatedEvent_Serializer Instance = new LobbyApplicationCreatedEvent_Serializer();

    public static readonly Guid MetaId_Static = new Guid("8cb44129-85db-3983-91fe-ae36e5c61753");

    public static readonly byte[] MetaData_Static = null;

    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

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
    /// Serialize a LobbyApplicationCreatedEvent to buffer
    /// </summary>
    public static byte[] Serialize_Static(LobbyApplicationCreatedEvent message)
    {
      if (message == null)
        throw new ArgumentNullException("message");

      var writer = new ProtoWriter();
      // The base-event part of the same object is wrapped as bytes so its tags are parsed by their
      // own reader.
      writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
      // R is stored as its integer value with ZigZag encoding; reading casts the integer back to
      // the Result enum without checking it against the enum's members.
      writer.WriteInt32(1, (System.Int32)message.R, ProtoFieldEncoding.ZigZag);
      // UserId and ApplicationId are value types, so they are always written, even when 0.
      writer.WriteUInt64(2, message.UserId, ProtoFieldEncoding.VariableLength);
      // A null Users array writes no tag 3 and comes back as an empty array; a null element throws
      // ProtoNullValueException.
      if (message.Users != null)
        foreach (var field in message.Users)
        {
          if (field == null)
            throw new ProtoNullValueException();
          writer.WriteBytes(3, LobbySnapshot_User_Serializer.Serialize_Static(field));
        }

      // LobbyUid is required, so a null value throws here rather than producing a buffer the
      // reader would reject.
      if (message.LobbyUid == null)
        throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationCreatedEvent), 4, "LobbyUid");
      writer.WriteBytes(4, LobbyUid_Serializer.Serialize_Static(message.LobbyUid));
      writer.WriteUInt64(5, message.ApplicationId, ProtoFieldEncoding.VariableLength);

      return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
      return Serialize_Static((LobbyApplicationCreatedEvent)message);
    }

    public byte[] Serialize(LobbyApplicationCreatedEvent message)
    {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
      return Serialize_Static((LobbyApplicationCreatedEvent)message);
    }

    public static void DeserializeFields_Static(LobbyApplicationCreatedEvent message, ProtoReader reader)
    {
      var required_R = false;
      var required_UserId = false;
      // Users are gathered in a list and copied into the array property once the loop ends.
      var collector_Users = new List<LobbySnapshot.User>();
      var required_LobbyUid = false;
      var required_ApplicationId = false;

      foreach (var field in reader)
        switch (field.Tag)
        {
          case 1:
            message.R = (LobbyApplicationCreatedEvent.Result)field.ToInt32(ProtoFieldEncoding.ZigZag);
            required_R = true;
            break;
          case 2:
            message.UserId = field.ToUInt64(ProtoFieldEncoding.VariableLength);
            required_UserId = true;
            break;
          case 3:
            {
              var buf_param = field.ToBytesRef();
              collector_Users.Add(LobbySnapshot_User_Serializer.Deserialize_Static(buf_param.Buffer, buf_param.Start, buf_param.Length));
            }
            break;
          case 4:
            {
              var buf_param = field.ToBytesRef();
              // The nested uid bytes are handed to LobbyUid_Serializer as an offset and length
              // into the same buffer.
              message.LobbyUid = LobbyUid_Serializer.Deserialize_Static(buf_param.Buffer, buf_param.Start, buf_param.Length);
              required_LobbyUid = true;
            }
            break;
          case 5:
            message.ApplicationId = field.ToUInt64(ProtoFieldEncoding.VariableLength);
            required_ApplicationId = true;
            break;
          case 127:
            {
              var buf_param = field.ToBytesRef();
              // An empty base-event blob skips the nested reader and leaves the base fields as the
              // constructor set them.
              if (buf_param.Length > 0)
              {
                var reader_param = new ProtoReader(buf_param.Buffer, buf_param.Start, buf_param.Length);
                Event_Serializer.DeserializeFields_Static(message, reader_param);
              }
            }
            break;
        }

      // Checks run in tag order, so the first missing field is reported. Example: a payload with
      // only tags 2 and 4 throws for R (tag 1), not for ApplicationId.
      if (!required_R)
        throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationCreatedEvent), 1, "R");
      if (!required_UserId)
        throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationCreatedEvent), 2, "UserId");
      // Users is assigned between the checks, so it is filled only if R and UserId were present.
      message.Users = collector_Users.ToArray();
      if (!required_LobbyUid)
        throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationCreatedEvent), 4, "LobbyUid");
      if (!required_ApplicationId)
        throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationCreatedEvent), 5, "ApplicationId");
    }

    public static LobbyApplicationCreatedEvent Deserialize_Static(byte[] buffer, int start, int length)
    {
      // An absent or empty payload cannot hold the required R, so it is reported as that missing
      // field.
      if (buffer == null || buffer.Length == 0 || length == 0)
        throw new ProtoMissingRequiredFieldException(typeof(LobbyApplicationCreatedEvent), 1, "R");

      if (start < 0 || start >= buffer.Length)
        throw new ArgumentOutOfRangeException("start");

      // Example: with a 12-byte buffer, start 10 and length 3 give 13 > 12 and throw for length.
      if (length < 0 || (start + length) > buffer.Length)
        throw new ArgumentOutOfRangeException("length");

      var message = new LobbyApplicationCreatedEvent();
      var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public LobbyApplicationCreatedEvent Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public LobbyApplicationCreatedEvent Deserialize(byte[] buffer)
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
      // A null buffer becomes the zero-length call above and throws the missing-R exception.
      if (buffer == null)
        return Deserialize_Static(null, 0, 0);

      return Deserialize_Static(buffer, 0, buffer.Length);
    }
  }
}
