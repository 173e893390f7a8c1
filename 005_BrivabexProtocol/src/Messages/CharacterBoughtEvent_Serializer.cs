/*
 * Converts a CharacterBoughtEvent to and from a tagged field buffer using ProtoWriter and
 * ProtoReader. Serialize_Static first writes the inherited event fields as one nested blob under
 * tag 127. It then writes the result code, the template id and each currency-decreased entry.
 * DeserializeFields_Static reads fields in whatever order they arrive and passes tag 127 back
 * through Event_Serializer into the same object. Every other entry point forwards to these two
 * methods, and Deserialize_Static adds the buffer-range checks.
 */
using Brivabex.Protocol.EventSourcing;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Messages
{
  public class CharacterBoughtEvent_Serializer : IProtoSerializer<CharacterBoughtEvent>
  {
    /// <summary>
    /// Shared instance; the instance and interface members only forward to the static methods.
    /// </summary>
    public static readonly CharacterBoughtEvent_Serializer Instance = new CharacterBoughtEvent_Serializer();

    public static readonly Guid MetaId_Static = new Guid("991266cd-d241-3830-8544-13461310e71f");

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
    /// Serialize a CharacterBoughtEvent to buffer
    /// </summary>
    public static byte[] Serialize_Static(CharacterBoughtEvent message)
    {
      if (message == null)
        throw new ArgumentNullException("message");

      var writer = new ProtoWriter();
      // The base-event part of the same object is written first, wrapped as bytes, so its own tags
      // are read by a separate reader and do not mix with tags 1 to 3.
      writer.WriteBytes(127, Event_Serializer.Serialize_Static(message));
      // R is written as its integer value with ZigZag encoding, which keeps small negative values
      // short (-1 is stored as 1).
      writer.WriteInt32(1, (System.Int32)message.R, ProtoFieldEncoding.ZigZag);
      // A null template id throws before any bytes are returned, so this required field is never
      // left out of the output.
      if (message.CharacterTemplateId == null)
        throw new ProtoMissingRequiredFieldException(typeof(CharacterBoughtEvent), 2, "CharacterTemplateId");
      writer.WriteString(2, message.CharacterTemplateId, ProtoFieldEncoding.Bytes);
      // A null list writes no tag 3 at all, but a null entry inside the list throws; each entry
      // becomes its own tag 3 field.
      if (message.CurrencyDecreaseds != null)
        foreach (var field in message.CurrencyDecreaseds)
        {
          if (field == null)
            throw new ProtoNullValueException();
          writer.WriteBytes(3, CurrencyDecreasedEvent_Serializer.Serialize_Static(field));
        }

      return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
      return Serialize_Static((CharacterBoughtEvent)message);
    }

    public byte[] Serialize(CharacterBoughtEvent message)
    {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message)
    {
      return Serialize_Static((CharacterBoughtEvent)message);
    }

    public static void DeserializeFields_Static(CharacterBoughtEvent message, ProtoReader reader)
    {
      var required_R = false;
      var required_CharacterTemplateId = false;
      // A fresh list replaces whatever the message held, so a payload without tag 3 yields an
      // empty list rather than null.
      message.CurrencyDecreaseds = new List<CurrencyDecreasedEvent>();
      var collector_CurrencyDecreaseds = message.CurrencyDecreaseds;

      foreach (var field in reader)
        switch (field.Tag)
        {
          case 1:
            // A repeated tag 1 overwrites the earlier value, so the last one wins; tags not listed
            // in this switch are skipped.
            message.R = (CharacterBoughtEvent.Result)field.ToInt32(ProtoFieldEncoding.ZigZag);
            required_R = true;
            break;
          case 2:
            message.CharacterTemplateId = field.ToString(ProtoFieldEncoding.Bytes);
            required_CharacterTemplateId = true;
            break;
          case 3:
            {
              var buf_param = field.ToBytesRef();
              collector_CurrencyDecreaseds.Add(CurrencyDecreasedEvent_Serializer.Deserialize_Static(buf_param.Buffer, buf_param.Start, buf_param.Length));
            }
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

      // The checks run in tag order, so a payload missing both required fields reports R.
      if (!required_R)
        throw new ProtoMissingRequiredFieldException(typeof(CharacterBoughtEvent), 1, "R");
      if (!required_CharacterTemplateId)
        throw new ProtoMissingRequiredFieldException(typeof(CharacterBoughtEvent), 2, "CharacterTemplateId");
    }

    public static CharacterBoughtEvent Deserialize_Static(byte[] buffer, int start, int length)
    {
      // An absent or empty payload cannot hold the required R, so it is reported as that missing
      // field rather than as an argument error.
      if (buffer == null || buffer.Length == 0 || length == 0)
        throw new ProtoMissingRequiredFieldException(typeof(CharacterBoughtEvent), 1, "R");

      if (start < 0 || start >= buffer.Length)
        throw new ArgumentOutOfRangeException("start");

      // Example: with a 10-byte buffer, start 8 and length 3 give 11 > 10 and throw; start 8 and
      // length 2 pass.
      if (length < 0 || (start + length) > buffer.Length)
        throw new ArgumentOutOfRangeException("length");

      var message = new CharacterBoughtEvent();
      var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public CharacterBoughtEvent Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public CharacterBoughtEvent Deserialize(byte[] buffer)
    {
      // A null buffer is sent on with zero length, so it surfaces as the missing-R exception, not
      // ArgumentNullException.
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
  }
}
