/*
 * Converts a SignInConfig message to and from tagged bytes. It carries a required nested
 * RewardList under tag 2, repeated Week and ContinuousSign elements under tags 3 and 4, and a
 * required StartTime under tag 1 handled by ProtoSharp's date-time serializer. Serialization
 * writes tag 1 last, so byte order does not follow tag numbers; the reader's switch accepts fields
 * in any order. Reading flags Rewards in bit 0 and StartTime in bit 1 and checks both after the
 * loop.
 */
namespace Brivabex.Protocol.Users
{
  using global::System;
  using global::System.Collections.Generic;
  using global::System.Linq;
  using global::System.Text;
  using global::ProtoSharp;
  using global::ProtoSharp.Inspection;

  public class SignInConfig_Serializer : IProtoSerializer<global::Brivabex.Protocol.Users.SignInConfig>, IProtoMetaProvider
  {
    public readonly static SignInConfig_Serializer Instance = new SignInConfig_Serializer();

    public readonly static Guid MetaId_Static = new Guid("414efe57-809d-39bd-826f-f77a168c0953");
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

    public static byte[] Serialize_Static(global::Brivabex.Protocol.Users.SignInConfig message)
    {
      if (message == null) throw new global::System.ArgumentNullException("message");

      var writer = new ProtoWriter();

      // The Rewards check runs before anything is written, so a null throws without producing
      // partial output.
      if (message.Rewards == null) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.SignInConfig), 2, "Rewards");
      writer.WriteBytes(2, RewardList_Serializer.Serialize_Static(message.Rewards));

      // A null Weeks or ContinuousSigns collection writes no fields and comes back as an empty
      // array.
      if (message.Weeks != null)
      {
        foreach (var each in message.Weeks)
        {
          // A null element aborts the whole message, because it cannot be written as a field.
          if (each == null) throw new global::ProtoSharp.ProtoNullValueException();

          writer.WriteBytes(3, SignInConfig_Week_Serializer.Serialize_Static(each));
        }
      }

      if (message.ContinuousSigns != null)
      {
        foreach (var each in message.ContinuousSigns)
        {
          if (each == null) throw new global::ProtoSharp.ProtoNullValueException();

          writer.WriteBytes(4, SignInConfig_ContinuousSign_Serializer.Serialize_Static(each));
        }
      }

      // StartTime goes to the writer unconditionally, since the reader throws when tag 1 is
      // missing. It is embedded as the bytes ProtoDateTimeSerializer produces and read back with
      // that serializer's Deserialize over the same span.
      writer.WriteBytes(1, global::ProtoSharp.Extensions.ProtoDateTimeSerializer.Instance.Serialize(message.StartTime));

      return writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message)
    {
      return Serialize_Static((global::Brivabex.Protocol.Users.SignInConfig)message);
    }

    public byte[] Serialize(global::Brivabex.Protocol.Users.SignInConfig message)
    {
      return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize(object message)
    {
      return Serialize_Static((global::Brivabex.Protocol.Users.SignInConfig)message);
    }

    public static void DeserializeFields_Static(global::Brivabex.Protocol.Users.SignInConfig message, ProtoReader reader)
    {
      // Bit numbers do not match tags here: bit 0 stands for tag 2 (Rewards) and bit 1 for tag 1
      // (StartTime).
      var __flags = 0;

      ICollection<global::Brivabex.Protocol.Users.SignInConfig.Week> __reference_3 = new List<global::Brivabex.Protocol.Users.SignInConfig.Week>();
      ICollection<global::Brivabex.Protocol.Users.SignInConfig.ContinuousSign> __reference_4 = new List<global::Brivabex.Protocol.Users.SignInConfig.ContinuousSign>();

      foreach (var each in reader)
      {
        switch (each.Tag)
        {
          case 2:
            {
              var bytes = each.ToBytesRef();
              message.Rewards = RewardList_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length);
              __flags |= (1 << 0);
              break;
            }
          case 3:
            {
              var bytes = each.ToBytesRef();
              // Each tag-3 or tag-4 field adds one element in input order; repeated tag 1 or 2
              // keeps its last value, and unknown tags are skipped.
              __reference_3.Add(SignInConfig_Week_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
              break;
            }
          case 4:
            {
              var bytes = each.ToBytesRef();
              __reference_4.Add(SignInConfig_ContinuousSign_Serializer.Deserialize_Static(bytes.Buffer, bytes.Start, bytes.Length));
              break;
            }
          // This case comes last in the switch, but case order has no effect on which field a tag
          // matches.
          case 1:
            {
              var bytes = each.ToBytesRef();
              message.StartTime = global::ProtoSharp.Extensions.ProtoDateTimeSerializer.Instance.Deserialize(bytes.Buffer, bytes.Start, bytes.Length);
              __flags |= (1 << 1);
              break;
            }
        }
      }

      // The checks are interleaved with the array assignments. A missing Rewards throws before
      // Weeks and ContinuousSigns are set, while a missing StartTime throws after both arrays are
      // already on the caller's message. Example: with only tags 2 and 3 read, __flags is 1, so
      // Rewards passes and StartTime fails.
      if ((__flags & (1 << 0)) == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.SignInConfig), 2, "Rewards");
      message.Weeks = __reference_3.ToArray();
      message.ContinuousSigns = __reference_4.ToArray();
      if ((__flags & (1 << 1)) == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.SignInConfig), 1, "StartTime");
    }

    public static global::Brivabex.Protocol.Users.SignInConfig Deserialize_Static(byte[] buffer, int start, int length)
    {
      // An absent or empty slice is reported as missing Rewards, tag 2, because bit 0 belongs to
      // that field; this happens before any range check.
      if (buffer == null || buffer.Length == 0 || length == 0) throw new global::ProtoSharp.ProtoMissingRequiredFieldException(typeof(global::Brivabex.Protocol.Users.SignInConfig), 2, "Rewards");

      // start must fall inside the buffer, and start + length must not pass its end: in a 12-byte
      // buffer, start 10 with length 3 throws for length.
      if (start < 0 || start >= buffer.Length) throw new global::System.ArgumentOutOfRangeException("start");
      if (length < 0 || start + length > buffer.Length) throw new global::System.ArgumentOutOfRangeException("length");

      var message = new global::Brivabex.Protocol.Users.SignInConfig();
      var reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);

      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public global::Brivabex.Protocol.Users.SignInConfig Deserialize(byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }

    public global::Brivabex.Protocol.Users.SignInConfig Deserialize(byte[] buffer)
    {
      // A null buffer goes through the empty-slice path and throws the missing-Rewards exception,
      // not ArgumentNullException.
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
