/*
 * Converts a CreateLobbyApplication to and from a tagged field buffer. The required user id goes
 * under tag 1 and each lobby user as a nested blob under tag 2. Reading collects the users in a
 * local list and turns them into an array only after the required-field check passes. The instance
 * and interface members forward to the static methods.
 */
using Brivabex.Protocol.Lobbies;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Brivabex.Protocol.Messages
{
  public class CreateLobbyApplication_Serializer : IProtoSerializer<CreateLobbyApplication>
  {
    public static readonly CreateLobbyApplication_Serializer Instance = new CreateLobbyApplication_Serializer();

    public static readonly Guid MetaId_Static = new Guid("4eaf4f2b-52f3-31d4-853f-368ebe6c989e");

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
    /// Serialize a CreateLobbyApplication to buffer
    /// </summary>
    public static byte[] Serialize_Static(CreateLobbyApplication message)
    {
      if (message == null)
        throw new ArgumentNullException("message");

      var writer = new ProtoWriter();
      // UserId is a value type, so it is always written, including 0.
      writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.VariableLength);
      // A null Users array writes no tag 2 fields, so after a round trip it comes back as an empty
      // array rather than null; a null element throws.
      if (message.Users != null)
        foreach (var field in message.Users)
        {
          if (field == null)
            throw new ProtoNullValueException();
          writer.WriteBytes(2, LobbySnapshot_User_Serializer.Serialize_Static(field));
        }

      return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
      return Serialize_Static((CreateLobbyApplication)message);
    }

    public byte[] Serialize(CreateLobbyApplication message)
    {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
      return Serialize_Static((CreateLobbyApplication)message);
    }

    public static void DeserializeFields_Static(CreateLobbyApplication message, ProtoReader reader)
    {
      var required_UserId = false;
      // Users are gathered here because the property holds an array, which is built once at the
      // end instead of being grown per field.
      var collector_Users = new List<LobbySnapshot.User>();

      foreach (var field in reader)
        switch (field.Tag)
        {
          case 1:
            message.UserId = field.ToUInt64(ProtoFieldEncoding.VariableLength);
            required_UserId = true;
            break;
          case 2:
            {
              var buf_param = field.ToBytesRef();
              collector_Users.Add(LobbySnapshot_User_Serializer.Deserialize_Static(buf_param.Buffer, buf_param.Start, buf_param.Length));
            }
            break;
        }

      // If UserId is missing this throws before Users is assigned, and no message is returned to
      // the caller.
      if (!required_UserId)
        throw new ProtoMissingRequiredFieldException(typeof(CreateLobbyApplication), 1, "UserId");

      // The array copy preserves the order in which tag 2 fields appeared in the buffer.
      message.Users = collector_Users.ToArray();
    }

    public static CreateLobbyApplication Deserialize_Static(byte[] buffer, int start, int length)
    {
      // An absent or empty payload cannot contain the required UserId, so it is reported as that
      // missing field.
      if (buffer == null || buffer.Length == 0 || length == 0)
        throw new ProtoMissingRequiredFieldException(typeof(CreateLobbyApplication), 1, "UserId");

      if (start < 0 || start >= buffer.Length)
        throw new ArgumentOutOfRangeException("start");

      // Example: with an 8-byte buffer, start 3 and length 5 give exactly 8 and are accepted;
      // length 6 throws.
      if (length < 0 || (start + length) > buffer.Length)
        throw new ArgumentOutOfRangeException("length");

      var message = new CreateLobbyApplication();
      var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public CreateLobbyApplication Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public CreateLobbyApplication Deserialize(byte[] buffer)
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
      // A null buffer becomes the zero-length call above, which throws the missing-UserId
      // exception.
      if (buffer == null)
        return Deserialize_Static(null, 0, 0);

      return Deserialize_Static(buffer, 0, buffer.Length);
    }
  }
}
