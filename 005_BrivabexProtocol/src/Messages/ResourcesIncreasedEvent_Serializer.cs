/*
 * Converts a ResourcesIncreasedEvent to and from a tagged field buffer. The inherited event fields
 * are written first as a nested blob under tag 127. Each currency increase follows under tag 1,
 * and the experience increase under tag 2 when it is set. No own field is required, so an empty
 * payload yields a new, empty event. The instance and interface members forward to the static
 * methods.
 */
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Messages
{
  public class ResourcesIncreasedEvent_Serializer : IProtoSerializer<ResourcesIncreasedEvent>
  {
    public static readonly ResourcesIncreasedEvent_Serializer Instance = new ResourcesIncreasedEvent_Serializer();

    public static readonly Guid MetaId_Static = new Guid("9d2f7bde-b473-335f-95c0-23df7f2a2caa");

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
    /// Serialize a ResourcesIncreasedEvent to buffer
    /// </summary>
    public static byte[] Serialize_Static(ResourcesIncreasedEvent message)
    {
      if (message == null)
        throw new ArgumentNullException("message");

      var writer = new ProtoWriter();
      // The base-event part of the same object is written as nested bytes so its tags are read by
      // a separate reader.
      writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
      // A null list writes no tag 1 fields, while a null entry inside it throws
      // ProtoNullValueException.
      if (message.CurrencyIncreaseds != null)
        foreach (var field in message.CurrencyIncreaseds)
        {
          if (field == null)
            throw new ProtoNullValueException();
          writer.WriteBytes(1, CurrencyIncreasedEvent_Serializer.Serialize_Static(field));
        }

      // ExpIncreased is optional: null writes nothing, and reading leaves it unset when tag 2 is
      // absent.
      if (message.ExpIncreased != null)
        writer.WriteBytes(2, ExpIncreasedEvent_Serializer.Serialize_Static(message.ExpIncreased));

      return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
      return Serialize_Static((ResourcesIncreasedEvent)message);
    }

    public byte[] Serialize(ResourcesIncreasedEvent message)
    {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
      return Serialize_Static((ResourcesIncreasedEvent)message);
    }

    public static void DeserializeFields_Static(ResourcesIncreasedEvent message, ProtoReader reader)
    {
      // The list is replaced before reading, so a non-empty payload without tag 1 still yields an
      // empty list.
      message.CurrencyIncreaseds = new List<CurrencyIncreasedEvent>();
      var collector_CurrencyIncreaseds = message.CurrencyIncreaseds;

      foreach (var field in reader)
        switch (field.Tag)
        {
          case 1:
            {
              var buf_param = field.ToBytesRef();
              collector_CurrencyIncreaseds.Add(CurrencyIncreasedEvent_Serializer.Deserialize_Static(buf_param.Buffer, buf_param.Start, buf_param.Length));
            }
            break;
          case 2:
            {
              var buf_param = field.ToBytesRef();
              // A repeated tag 2 overwrites the earlier value, so the last one wins.
              message.ExpIncreased = ExpIncreasedEvent_Serializer.Deserialize_Static(buf_param.Buffer, buf_param.Start, buf_param.Length);
            }
            break;
          case 127:
            {
              var buf_param = field.ToBytesRef();
              // An empty base-event blob skips the nested reader, leaving the base fields as the
              // constructor set them.
              if (buf_param.Length > 0)
              {
                var reader_param = new ProtoReader(buf_param.Buffer, buf_param.Start, buf_param.Length);
                Event_Serializer.DeserializeFields_Static(message, reader_param);
              }
            }
            break;
        }
    }

    public static ResourcesIncreasedEvent Deserialize_Static(byte[] buffer, int start, int length)
    {
      // With no bytes, a new event is returned without running DeserializeFields_Static, so
      // CurrencyIncreaseds keeps whatever the constructor gives.
      if (buffer == null || buffer.Length == 0 || length == 0)
        return new ResourcesIncreasedEvent();

      // Example: a start of 4 in a 4-byte buffer is past the end and throws for start.
      if (start < 0 || start >= buffer.Length)
        throw new ArgumentOutOfRangeException("start");

      if (length < 0 || (start + length) > buffer.Length)
        throw new ArgumentOutOfRangeException("length");

      var message = new ResourcesIncreasedEvent();
      var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public ResourcesIncreasedEvent Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public ResourcesIncreasedEvent Deserialize(byte[] buffer)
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
      // A null buffer becomes the zero-length call above and returns an empty event instead of
      // throwing.
      if (buffer == null)
        return Deserialize_Static(null, 0, 0);

      return Deserialize_Static(buffer, 0, buffer.Length);
    }
  }
}
