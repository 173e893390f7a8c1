/*
 * Converts QuickChatMessageTeam messages to and from ProtoSharp's tagged binary form. The
 * BattleTeamId in Id is written as a fixed-encoding 32-bit integer under tag 1. Each
 * QuickChatMessageGroup is written as a nested byte block under tag 2, encoded by the group
 * serializer. Deserialization reads fields in whatever order they come, requires tag 1, and stores
 * the groups as an array. All public overloads, typed and untyped, route to the two static
 * methods.
 */
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle {
  #region Serializer

  public class BattleConfig_QuickChatMessageTeam_Serializer : IProtoSerializer<BattleConfig.QuickChatMessageTeam>, IProtoSerializer, IProtoMetaProvider {
    #region IProtoMetaProvider

    /// <summary>
    /// The instance properties below only return these statics, so MetaData and
    /// ReferenceMetaProviders report null for this type.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("d1f9a2a6-aef0-3498-8e47-4e36776dd321");

    public static readonly byte[] MetaData_Static = null;

    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;

    public Guid MetaId {
      get { return MetaId_Static; }
    }

    public byte[] MetaData {
      get { return MetaData_Static; }
    }

    public IProtoMetaProvider[] ReferenceMetaProviders {
      get { return ReferenceMetaProviders_Static; }
    }

    #endregion

    #region Serialize

    /// <summary>
    /// The class has no instance state, so one shared object is enough for all callers.
    /// </summary>
    public static readonly BattleConfig_QuickChatMessageTeam_Serializer Instance = new BattleConfig_QuickChatMessageTeam_Serializer();

    /// <summary>
    /// Id is a value type and is always written, so this method has no missing-Id check; only a
    /// null message or a null group element throws.
    /// </summary>
    public static byte[] Serialize_Static(BattleConfig.QuickChatMessageTeam message) {
      if (message == null) {
        throw new ArgumentNullException("message");
      }
      ProtoWriter __writer = new ProtoWriter();
      // The enum goes through an int cast, and the reader casts the int back, so the enum's
      // numeric value is what travels.
      __writer.WriteInt32(1, (int)message.Id, ProtoFieldEncoding.Fixed);
      if (message.Groups != null) {
        foreach (BattleConfig.QuickChatMessageGroup element in message.Groups) {
          if (element == null) {
            throw new ProtoNullValueException();
          }
          // Each group is encoded in full into its own byte array first, giving one tag 2 field
          // per group.
          __writer.WriteBytes(2, BattleConfig_QuickChatMessageGroup_Serializer.Serialize_Static(element));
        }
      }
      return __writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message) {
      // A null argument passes the cast and reaches ArgumentNullException; an object of the wrong
      // type fails at the cast.
      return Serialize_Static((BattleConfig.QuickChatMessageTeam)message);
    }

    public byte[] Serialize(BattleConfig.QuickChatMessageTeam message) {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message) {
      return Serialize_Static((BattleConfig.QuickChatMessageTeam)message);
    }

    #endregion

    #region Deserialize

    /// <summary>
    /// Unknown tags are skipped by the switch. A repeated tag 1 keeps the last value.
    /// </summary>
    public static void DeserializeFields_Static(BattleConfig.QuickChatMessageTeam message, ProtoReader reader) {
      bool __hasId = false;
      ICollection<BattleConfig.QuickChatMessageGroup> Groups_collection = new List<BattleConfig.QuickChatMessageGroup>();
      foreach (ProtoFieldReader fieldReader in reader) {
        switch (fieldReader.Tag) {
          case 1:
            // The cast back to BattleTeamId does not check the value, so any 32-bit integer read
            // here becomes an enum value.
            message.Id = (BattleTeamId)fieldReader.ToInt32(ProtoFieldEncoding.Fixed);
            __hasId = true;
            break;
          case 2: {
            ProtoBufferRef __reference = fieldReader.ToBytesRef();
            Groups_collection.Add(BattleConfig_QuickChatMessageGroup_Serializer.Deserialize_Static(__reference.Buffer, __reference.Start, __reference.Length));
            break;
          }
        }
      }
      // This check runs before Groups is assigned, so a message without Id throws and Groups is
      // never set from the collected list.
      if (!__hasId) {
        throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.QuickChatMessageTeam), 1, "Id");
      }
      message.Groups = Groups_collection.ToArray();
    }

    public static BattleConfig.QuickChatMessageTeam Deserialize_Static(byte[] buffer, int start, int length) {
      // An empty buffer or a zero length cannot hold tag 1, so it is reported as a missing Id.
      if ((buffer == null || buffer.Length == 0) || length == 0) {
        throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.QuickChatMessageTeam), 1, "Id");
      }
      if (start < 0 || start >= buffer.Length) {
        throw new ArgumentOutOfRangeException("start");
      }
      // start + length must not exceed the buffer: with 8 bytes, start 5 and length 4 give 9 > 8,
      // which throws for length.
      if (length < 0 || (start + length) > buffer.Length) {
        throw new ArgumentOutOfRangeException("length");
      }
      BattleConfig.QuickChatMessageTeam message = new BattleConfig.QuickChatMessageTeam();
      ProtoReader reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);
      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public BattleConfig.QuickChatMessageTeam Deserialize(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public BattleConfig.QuickChatMessageTeam Deserialize(byte[] buffer) {
      // Passing (null, 0, 0) reaches the missing-Id exception instead of dereferencing a null
      // buffer.
      if (buffer == null) {
        return Deserialize_Static(null, 0, 0);
      }
      return Deserialize_Static(buffer, 0, buffer.Length);
    }

    object IProtoSerializer.Deserialize(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    object IProtoSerializer.Deserialize(byte[] buffer) {
      if (buffer == null) {
        return Deserialize_Static(null, 0, 0);
      }
      return Deserialize_Static(buffer, 0, buffer.Length);
    }

    #endregion
  }

  #endregion
}
