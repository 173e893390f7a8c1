/*
 * Converts a MissionGroupList message to and from tagged bytes: a required MissionDifficulty Id
 * under tag 1, a required signed Weight under tag 2, and any number of nested MissionGroup
 * messages under tag 3. Serialization writes the two scalars and then each group through
 * MissionGroup_Serializer. DeserializeFields_Static flags the two required tags in a bitmask and
 * collects the groups in a list. It checks the bitmask before assigning the array, so a message
 * missing Id or Weight never has MissionGroups set by it.
 */
namespace Brivabex.Protocol.Users
{
  using global::System;
  using global::System.Collections.Generic;
  using global::System.Linq;
  using global::System.Text;
  using global::ProtoSharp;
  using global::ProtoSharp.Inspection;

  public class MissionGroupList_Serializer : IProtoSerializer<global::Brivabex.Protocol.Users.MissionGroupList>, IProtoMetaProvider
  {
    public readonly static MissionGroupList_Serializer Instance = new MissionGroupList_Serializer();

    public readonly static Guid MetaId_Static = new Guid("be694f9d-677b-3ac1-a296-6e8da69a8dd5");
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

    public static byte[] Serialize_Static(global::Brivabex.Protocol.Users.MissionGroupList message)
    {
      if (message == null) throw new global::System.ArgumentNullException("message");

      var writer = new ProtoWriter();

      // The enum travels as its int value. Reading casts the number back without checking it
      // against the declared members, so an unlisted number is kept as an enum value.
      writer.WriteInt32(1, (int)message.Id, ProtoFieldEncoding.VariantInt);
      // Zigzag encoding maps signed values to small unsigned ones (0 to 0, -1 to 1, 1 to 2, -2 to
      // 3), so small negative weights stay short. The reader must use the same ZigzagInt setting
      // for tag 2, or the value is misread.
      writer.WriteInt32(2, message.Weight, ProtoFieldEncoding.ZigzagInt);

      // A null group collection writes no tag-3 fields and comes back from deserialization as an
      // empty array.
      if (message.MissionGroups != null)
      {
        foreach (var each in message.MissionGroups)
        {
          // One null group aborts the whole message, because it cannot be written as a field.
          if (each == null) throw new global::ProtoSharp.ProtoNullValueException();

          writer.WriteBytes(3, MissionGroup_Serializer.Serialize_Static(each));
        }
      }

      return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
      return Serialize_Static((global::Brivabex.Protocol.Users.MissionGroupList)message);
    }

    public byte[] Serialize(global::Brivabex.Protocol.Users.MissionGroupList message)
    {
      return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize(object message)
    {
      return Serialize_Static((global::Brivabex.Protocol.Users.MissionGroupList)message);
    }

    public static void DeserializeFields_Static(global::Brivabex.Protocol.Users.MissionGroupList message, ProtoReader reader)
    {
      // Bit 0 records Id and bit 1 records Weight; groups are optional and have no flag.
      var __flags = 0;

      ICollection<global::Brivabex.Protocol.Users.MissionGroup> __reference_3 = new List<global::Brivabex.Protocol.Users.MissionGroup>();

      foreach (var each in reader)
      {
        switch (each.Tag)
        {
          case 1:
            {
              message.Id = (global::Brivabex.Protocol.Users.MissionDifficulty)each.ToInt32(ProtoFieldEncoding.VariantInt);
              __flags |= (1 << 0);
              break;
            }
          case 2:
            {
              message.Weight = each.ToInt32(ProtoFieldEncoding.ZigzagInt);
              __flags |= (1 << 1);
              break;
            }
          case 3:
            {
              // Each tag-3 field adds one group in input order; a repeated tag 1 or 2 keeps its
              // last value.
              var bytes = each.ToBytesRef();
              __reference_3.Add(MissionGroup_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
              break;
            }
        }
      }

      // If only Weight arrived, __flags is 2, bit 0 is clear, and this line throws for Id; the
      // MissionGroups assignment below is then never reached.
      if ((__flags & (1 << 0)) == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.MissionGroupList), 1, "Id");
      if ((__flags & (1 << 1)) == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.MissionGroupList), 2, "Weight");
      message.MissionGroups = __reference_3.ToArray();
    }

    public static global::Brivabex.Protocol.Users.MissionGroupList Deserialize_Static(byte[] buffer, int start, int length)
    {
      // An absent or empty slice is reported as missing Id, the first required field, before any
      // range check runs.
      if (buffer == null || buffer.Length == 0 || length == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.MissionGroupList), 1, "Id");

      // For a 6-byte buffer, start 2 with length 4 ends exactly at 6 and is accepted; length 5
      // would end at 7 and throws for length.
      if (start < 0 || start >= buffer.Length) throw new global::System.ArgumentOutOfRangeException("start");
      if (length < 0 || start + length > buffer.Length) throw new global::System.ArgumentOutOfRangeException("length");

      var message = new global::Brivabex.Protocol.Users.MissionGroupList();
      var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public global::Brivabex.Protocol.Users.MissionGroupList Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public global::Brivabex.Protocol.Users.MissionGroupList Deserialize(byte[] buffer)
    {
      // A null buffer turns into the empty-slice call and so surfaces as the missing-Id exception.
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
