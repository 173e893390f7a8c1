/*
 * Converts an ItemFallLists message to and from tagged bytes; its two fields are repeated nested
 * messages and neither is required. Each element of WeightedItemFallLists is written as its own
 * tag-1 byte field, and each element of RoundTableItemFallLists as a tag-2 field, through the
 * matching element serializer. Reading gathers the elements into two temporary lists and stores
 * them on the message as arrays once the slice is used up.
 */
namespace Brivabex.Protocol.Users
{
  using global::System;
  using global::System.Collections.Generic;
  using global::System.Linq;
  using global::System.Text;
  using global::ProtoSharp;
  using global::ProtoSharp.Inspection;

  public class ItemFallLists_Serializer : IProtoSerializer<global::Brivabex.Protocol.Users.ItemFallLists>, IProtoMetaProvider
  {
    public readonly static ItemFallLists_Serializer Instance = new ItemFallLists_Serializer();

    public readonly static Guid MetaId_Static = new Guid("60335de6-d100-301f-80c0-bbf3b1df9dd7");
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

    public static byte[] Serialize_Static(global::Brivabex.Protocol.Users.ItemFallLists message)
    {
      if (message == null) throw new global::System.ArgumentNullException("message");

      var writer = new ProtoWriter();

      // A null collection writes nothing, just as an empty one does; after a round trip it comes
      // back as an empty array, not null.
      if (message.WeightedItemFallLists != null)
      {
        foreach (var each in message.WeightedItemFallLists)
        {
          // A null element has no encoding, so the whole message fails with
          // ProtoNullValueException.
          if (each == null) throw new global::ProtoSharp.ProtoNullValueException();

          writer.WriteBytes(1, WeightedItemFallList_Serializer.Serialize_Static(each));
        }
      }

      if (message.RoundTableItemFallLists != null)
      {
        foreach (var each in message.RoundTableItemFallLists)
        {
          if (each == null) throw new global::ProtoSharp.ProtoNullValueException();

          writer.WriteBytes(2, RoundTableItemFallList_Serializer.Serialize_Static(each));
        }
      }

      return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
      return Serialize_Static((global::Brivabex.Protocol.Users.ItemFallLists)message);
    }

    public byte[] Serialize(global::Brivabex.Protocol.Users.ItemFallLists message)
    {
      return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize(object message)
    {
      return Serialize_Static((global::Brivabex.Protocol.Users.ItemFallLists)message);
    }

    /// <summary>
    /// Each list keeps input order, so tag-1 and tag-2 fields may be interleaved in the bytes
    /// without changing the order within either list.
    /// </summary>
    public static void DeserializeFields_Static(global::Brivabex.Protocol.Users.ItemFallLists message, ProtoReader reader)
    {
      ICollection<global::Brivabex.Protocol.Users.WeightedItemFallList> __reference_1 = new List<global::Brivabex.Protocol.Users.WeightedItemFallList>();
      ICollection<global::Brivabex.Protocol.Users.RoundTableItemFallList> __reference_2 = new List<global::Brivabex.Protocol.Users.RoundTableItemFallList>();

      foreach (var each in reader)
      {
        switch (each.Tag)
        {
          // Each occurrence of the tag adds one element; tags other than 1 and 2 are skipped.
          case 1:
            {
              var bytes = each.ToBytesRef();
              __reference_1.Add(WeightedItemFallList_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
              break;
            }
          case 2:
            {
              var bytes = each.ToBytesRef();
              __reference_2.Add(RoundTableItemFallList_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
              break;
            }
        }
      }

      // Both arrays are assigned even when their tag never appeared, so both properties end up as
      // arrays, possibly of length zero.
      message.WeightedItemFallLists = __reference_1.ToArray();
      message.RoundTableItemFallLists = __reference_2.ToArray();
    }

    public static global::Brivabex.Protocol.Users.ItemFallLists Deserialize_Static(byte[] buffer, int start, int length)
    {
      // With no required fields, an absent or empty slice yields a newly constructed message
      // without reading; this also covers a null buffer passed to either one-argument Deserialize.
      if (buffer == null || buffer.Length == 0 || length == 0) return new global::Brivabex.Protocol.Users.ItemFallLists();

      // start must fall inside the buffer, and start + length must not run past its end. For an
      // 8-byte buffer, start 8 throws for start, and start 3 with length 6 throws for length.
      if (start < 0 || start >= buffer.Length) throw new global::System.ArgumentOutOfRangeException("start");
      if (length < 0 || start + length > buffer.Length) throw new global::System.ArgumentOutOfRangeException("length");

      var message = new global::Brivabex.Protocol.Users.ItemFallLists();
      var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public global::Brivabex.Protocol.Users.ItemFallLists Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public global::Brivabex.Protocol.Users.ItemFallLists Deserialize(byte[] buffer)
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
