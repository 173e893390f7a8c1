/*
 * Converts a ChatSnapshot to and from a tagged field buffer. Each chat room is written as its own
 * nested blob under tag 1. The world room uid goes under tag 2 and the last world message time
 * under tag 3, and both are written only when set. No field is required, so reading accepts an
 * empty payload, and the instance and interface members forward to the static methods.
 */
using Brivabex.Protocol.Chat;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Messages
{
  public class ChatSnapshot_Serializer : IProtoSerializer<ChatSnapshot>
  {
    public static readonly ChatSnapshot_Serializer Instance = new ChatSnapshot_Serializer();

    public static readonly Guid MetaId_Static = new Guid("9ee04d90-9503-3e23-a538-e87a556e83b1");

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
    /// Serialize a ChatSnapshot to buffer
    /// </summary>
    public static byte[] Serialize_Static(ChatSnapshot message)
    {
      if (message == null)
        throw new ArgumentNullException("message");

      var writer = new ProtoWriter();
      // A null room list writes no tag 1 fields, while a null room inside the list throws
      // ProtoNullValueException.
      if (message.ChatRooms != null)
        foreach (var field in message.ChatRooms)
        {
          if (field == null)
            throw new ProtoNullValueException();
          writer.WriteBytes(1, ChatSnapshot_ChatRoom_Serializer.Serialize_Static(field));
        }

      // The uid is optional: a null value writes nothing, and reading leaves the property unset
      // when tag 2 is absent.
      if (message.WorldChatRoomUid != null)
        writer.WriteBytes(2, ChatRoomUid_Serializer.Serialize_Static(message.WorldChatRoomUid));
      // The time is nullable and only written when it has a value; it uses plain varint encoding,
      // not ZigZag.
      if (message.LastWorldChatMessageTime != null)
        writer.WriteInt64(3, message.LastWorldChatMessageTime.Value, ProtoFieldEncoding.VariableLength);

      return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
      return Serialize_Static((ChatSnapshot)message);
    }

    public byte[] Serialize(ChatSnapshot message)
    {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
      return Serialize_Static((ChatSnapshot)message);
    }

    public static void DeserializeFields_Static(ChatSnapshot message, ProtoReader reader)
    {
      // The room list is always replaced with a new list before reading, so rooms from tag 1 are
      // appended to an empty list.
      message.ChatRooms = new List<ChatSnapshot.ChatRoom>();
      var collector_ChatRooms = message.ChatRooms;

      foreach (var field in reader)
        switch (field.Tag)
        {
          case 1:
            {
              var buf_param = field.ToBytesRef();
              collector_ChatRooms.Add(ChatSnapshot_ChatRoom_Serializer.Deserialize_Static(buf_param.Buffer, buf_param.Start, buf_param.Length));
            }
            break;
          case 2:
            {
              var buf_param = field.ToBytesRef();
              // A repeated tag 2 overwrites the earlier uid, so the last one wins.
              message.WorldChatRoomUid = ChatRoomUid_Serializer.Deserialize_Static(buf_param.Buffer, buf_param.Start, buf_param.Length);
            }
            break;
          case 3:
            message.LastWorldChatMessageTime = field.ToInt64(ProtoFieldEncoding.VariableLength);
            break;
        }
    }

    public static ChatSnapshot Deserialize_Static(byte[] buffer, int start, int length)
    {
      // With no bytes, a new snapshot is returned without running DeserializeFields_Static, so
      // ChatRooms keeps whatever the constructor gives. A non-empty payload always gets a list.
      if (buffer == null || buffer.Length == 0 || length == 0)
        return new ChatSnapshot();

      if (start < 0 || start >= buffer.Length)
        throw new ArgumentOutOfRangeException("start");

      // Example: with a 6-byte buffer, start 2 and length 5 give 7 > 6 and throw for length.
      if (length < 0 || (start + length) > buffer.Length)
        throw new ArgumentOutOfRangeException("length");

      var message = new ChatSnapshot();
      var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public ChatSnapshot Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public ChatSnapshot Deserialize(byte[] buffer)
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
      // A null buffer becomes the zero-length call above and so returns an empty snapshot instead
      // of throwing.
      if (buffer == null)
        return Deserialize_Static(null, 0, 0);

      return Deserialize_Static(buffer, 0, buffer.Length);
    }
  }
}
