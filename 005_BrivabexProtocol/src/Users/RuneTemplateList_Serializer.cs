/*
 * Converts a RuneTemplateList message to and from tagged bytes. Its two optional repeated fields
 * hold PropertyModifyRuneTemplate elements under tag 1 and BuffRuneTemplate elements under tag 2.
 * Each element is serialized by its own serializer and embedded as one byte field per element.
 * Reading sends every occurrence to the matching element deserializer, collects the results in two
 * lists, and turns them into arrays after the whole slice is read.
 */
namespace Brivabex.Protocol.Users
{
  using global::System;
  using global::System.Collections.Generic;
  using global::System.Linq;
  using global::System.Text;
  using global::ProtoSharp;
  using global::ProtoSharp.Inspection;

  public class RuneTemplateList_Serializer : IProtoSerializer<global::Brivabex.Protocol.Users.RuneTemplateList>, IProtoMetaProvider
  {
    public readonly static RuneTemplateList_Serializer Instance = new RuneTemplateList_Serializer();

    public readonly static Guid MetaId_Static = new Guid("071a7aa7-49c0-3e03-a8e1-32e15f384d34");
    public Guid MetaId
    {
      get
      {
        return MetaId_Static;
      }
    }

    public readonly static byte[] MetaData_Static = null;
    public byte[] MetaData
    {
      get
      {
        return MetaData_Static;
      }
    }

    public readonly static IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
    public IProtoMetaProvider[] ReferenceMetaProviders
    {
      get
      {
        return ReferenceMetaProviders_Static;
      }
    }

    public static byte[] Serialize_Static(global::Brivabex.Protocol.Users.RuneTemplateList message)
    {
      if (message == null) throw new global::System.ArgumentNullException("message");

      var writer = new ProtoWriter();

      // A null collection is skipped, exactly like an empty one; deserialization gives back an
      // empty array either way.
      if (message.PropertyModifyRunes != null)
      {
        foreach (var each in message.PropertyModifyRunes)
        {
          // A null rune has no encoding, so it aborts the whole message with
          // ProtoNullValueException.
          if (each == null) throw new global::ProtoSharp.ProtoNullValueException();

          // Each element gets its own tag-1 field, so a list of three runes produces three tag-1
          // entries.
          writer.WriteBytes(1, PropertyModifyRuneTemplate_Serializer.Serialize_Static(each));
        }
      }

      if (message.BuffRunes != null)
      {
        foreach (var each in message.BuffRunes)
        {
          if (each == null) throw new global::ProtoSharp.ProtoNullValueException();

          writer.WriteBytes(2, BuffRuneTemplate_Serializer.Serialize_Static(each));
        }
      }

      return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
      return Serialize_Static((global::Brivabex.Protocol.Users.RuneTemplateList)message);
    }

    public byte[] Serialize(global::Brivabex.Protocol.Users.RuneTemplateList message)
    {
      return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize(object message)
    {
      return Serialize_Static((global::Brivabex.Protocol.Users.RuneTemplateList)message);
    }

    /// <summary>
    /// No field is required here, so there is no flag bitmask; a slice holding only unknown tags
    /// yields two empty arrays.
    /// </summary>
    public static void DeserializeFields_Static(global::Brivabex.Protocol.Users.RuneTemplateList message, ProtoReader reader)
    {
      ICollection<global::Brivabex.Protocol.Users.PropertyModifyRuneTemplate> __reference_1 = new List<global::Brivabex.Protocol.Users.PropertyModifyRuneTemplate>();
      ICollection<global::Brivabex.Protocol.Users.BuffRuneTemplate> __reference_2 = new List<global::Brivabex.Protocol.Users.BuffRuneTemplate>();

      foreach (var each in reader)
      {
        switch (each.Tag)
        {
          case 1:
            {
              // ToBytesRef exposes the embedded span as buffer, start and length, which the
              // element deserializer then checks against its own range rules.
              var bytes = each.ToBytesRef();
              __reference_1.Add(PropertyModifyRuneTemplate_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
              break;
            }
          case 2:
            {
              var bytes = each.ToBytesRef();
              __reference_2.Add(BuffRuneTemplate_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
              break;
            }
        }
      }

      // Assigned unconditionally after the loop, so both properties are arrays, never left unset
      // by this method.
      message.PropertyModifyRunes = __reference_1.ToArray();
      message.BuffRunes = __reference_2.ToArray();
    }

    public static global::Brivabex.Protocol.Users.RuneTemplateList Deserialize_Static(byte[] buffer, int start, int length)
    {
      // An absent or empty slice returns a newly constructed message without reading it; both
      // one-argument Deserialize overloads reach this for a null buffer.
      if (buffer == null || buffer.Length == 0 || length == 0) return new global::Brivabex.Protocol.Users.RuneTemplateList();

      // The empty check comes first, so zero length never triggers these exceptions. For a 5-byte
      // buffer, start 5 fails for start, and start 1 with length 5 fails for length.
      if (start < 0 || start >= buffer.Length) throw new global::System.ArgumentOutOfRangeException("start");
      if (length < 0 || start + length > buffer.Length) throw new global::System.ArgumentOutOfRangeException("length");

      var message = new global::Brivabex.Protocol.Users.RuneTemplateList();
      var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public global::Brivabex.Protocol.Users.RuneTemplateList Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public global::Brivabex.Protocol.Users.RuneTemplateList Deserialize(byte[] buffer)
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
    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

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
