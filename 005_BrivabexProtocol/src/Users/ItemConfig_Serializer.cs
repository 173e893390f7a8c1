/*
 * Converts an ItemConfig message to and from a tagged binary form using ProtoWriter and
 * ProtoReader, and requires all five of its fields. Serialization writes the two nested messages
 * through their own serializers as byte fields 1 and 2, then two unsigned counts and a float as
 * fields 3 to 5. Deserialization checks the buffer slice, creates a message and has
 * DeserializeFields_Static fill it. That method records each tag it sees in a bitmask and checks
 * the bitmask once the whole slice has been read.
 */
namespace Brivabex.Protocol.Users
{
  using global::System;
  using global::System.Collections.Generic;
  using global::System.Linq;
  using global::System.Text;
  using global::ProtoSharp;
  using global::ProtoSharp.Inspection;

  public class ItemConfig_Serializer : IProtoSerializer<global::Brivabex.Protocol.Users.ItemConfig>, IProtoMetaProvider
  {
    /// <summary>
    /// One shared object for callers that need the interface form; the class holds only static
    /// readonly fields, so this object can serve every call.
    /// </summary>
    public readonly static ItemConfig_Serializer Instance = new ItemConfig_Serializer();

    public readonly static Guid MetaId_Static = new Guid("8e93c153-d3cb-34ce-b3b9-b2aa9f3f5264");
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

    /// <summary>
    /// Null nested fields throw before ToBytesBuffer runs, so a caller never receives a partial
    /// buffer.
    /// </summary>
    public static byte[] Serialize_Static(global::Brivabex.Protocol.Users.ItemConfig message)
    {
      if (message == null) throw new global::System.ArgumentNullException("message");

      var writer = new ProtoWriter();

      if (message.Items == null) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.ItemConfig), 1, "Items");
      // The nested message becomes its own byte array, embedded under tag 1; the reader later
      // recovers that span with ToBytesRef and passes it to ItemTemplateList_Serializer.
      writer.WriteBytes(1, ItemTemplateList_Serializer.Serialize_Static(message.Items));
      if (message.ItemFallLists == null) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.ItemConfig), 2, "ItemFallLists");
      writer.WriteBytes(2, ItemFallLists_Serializer.Serialize_Static(message.ItemFallLists));

      // The value fields need no null check and go to the writer unconditionally, zeros included;
      // this matters because the reader rejects a message that lacks any of tags 3 to 5.
      writer.WriteUInt32(3, message.MaxItemCount, ProtoFieldEncoding.VariantInt);
      writer.WriteUInt32(4, message.MaxTreasureSlotCount, ProtoFieldEncoding.VariantInt);
      writer.WriteFloat(5, message.OpenTreasureDiamondsPerMinute);

      return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
      // An argument of another type fails the cast with InvalidCastException; null passes the cast
      // and then meets the ArgumentNullException in Serialize_Static.
      return Serialize_Static((global::Brivabex.Protocol.Users.ItemConfig)message);
    }

    public byte[] Serialize(global::Brivabex.Protocol.Users.ItemConfig message)
    {
      return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize(object message)
    {
      return Serialize_Static((global::Brivabex.Protocol.Users.ItemConfig)message);
    }

    /// <summary>
    /// Bit n of __flags marks that tag n+1 was seen. The caller's message is filled as fields
    /// arrive, so if a required-field exception is thrown, the fields read before it stay assigned.
    /// </summary>
    public static void DeserializeFields_Static(global::Brivabex.Protocol.Users.ItemConfig message, ProtoReader reader)
    {
      var __flags = 0;

      // Tags outside 1 to 5 match no case and are skipped; if a tag appears twice, the later value
      // overwrites the earlier one.
      foreach (var each in reader)
      {
        switch (each.Tag)
        {
          case 1:
            {
              var bytes = each.ToBytesRef();
              message.Items = ItemTemplateList_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length);
              __flags |= (1 << 0);
              break;
            }
          case 2:
            {
              var bytes = each.ToBytesRef();
              message.ItemFallLists = ItemFallLists_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length);
              __flags |= (1 << 1);
              break;
            }
          case 3:
            {
              message.MaxItemCount = each.ToUInt32(ProtoFieldEncoding.VariantInt);
              __flags |= (1 << 2);
              break;
            }
          case 4:
            {
              message.MaxTreasureSlotCount = each.ToUInt32(ProtoFieldEncoding.VariantInt);
              __flags |= (1 << 3);
              break;
            }
          case 5:
            {
              message.OpenTreasureDiamondsPerMinute = each.ToFloat();
              __flags |= (1 << 4);
              break;
            }
        }
      }

      // These checks run only after the loop, so fields may arrive in any order. Example: if tags
      // 1, 2, 3 and 5 were read, __flags is 1+2+4+16 = 23, bit 3 (value 8) is clear, and the
      // MaxTreasureSlotCount line throws.
      if ((__flags & (1 << 0)) == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.ItemConfig), 1, "Items");
      if ((__flags & (1 << 1)) == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.ItemConfig), 2, "ItemFallLists");
      if ((__flags & (1 << 2)) == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.ItemConfig), 3, "MaxItemCount");
      if ((__flags & (1 << 3)) == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.ItemConfig), 4, "MaxTreasureSlotCount");
      if ((__flags & (1 << 4)) == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.ItemConfig), 5, "OpenTreasureDiamondsPerMinute");
    }

    public static global::Brivabex.Protocol.Users.ItemConfig Deserialize_Static(byte[] buffer, int start, int length)
    {
      // A slice that is absent or empty cannot contain tag 1, so it is reported as missing Items;
      // this test runs before the range checks, so length 0 lands here whatever start is.
      if (buffer == null || buffer.Length == 0 || length == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.ItemConfig), 1, "Items");

      // With a 10-byte buffer, start 4 and length 6 end at 10 and pass, while length 7 ends at 11
      // and throws for length; start equal to buffer.Length is rejected.
      if (start < 0 || start >= buffer.Length) throw new global::System.ArgumentOutOfRangeException("start");
      if (length < 0 || start + length > buffer.Length) throw new global::System.ArgumentOutOfRangeException("length");

      var message = new global::Brivabex.Protocol.Users.ItemConfig();
      var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public global::Brivabex.Protocol.Users.ItemConfig Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public global::Brivabex.Protocol.Users.ItemConfig Deserialize(byte[] buffer)
    {
      // A null buffer takes the empty-slice path and so throws the missing-Items exception, not
      // ArgumentNullException.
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
