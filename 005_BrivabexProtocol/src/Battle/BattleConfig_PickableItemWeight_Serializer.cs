/*
 * Converts PickableItemWeight messages to and from ProtoSharp's tagged binary form.
 * Serialize_Static writes each Item as a nested byte block under tag 2, using the Item serializer.
 * It then writes the required Id string under tag 1. DeserializeFields_Static walks the fields in
 * whatever order they arrive, collects the items into a list and stores them as an array. Every
 * static, instance and untyped IProtoSerializer entry point funnels into Serialize_Static or
 * Deserialize_Static, so all argument checks sit in those two methods.
 */
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle {
  #region Serializer

  public class BattleConfig_PickableItemWeight_Serializer : IProtoSerializer<BattleConfig.PickableItemWeight>, IProtoSerializer, IProtoMetaProvider {
    #region IProtoMetaProvider

    /// <summary>
    /// The three IProtoMetaProvider properties below only return these statics, so MetaData and
    /// ReferenceMetaProviders always report null for this type.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("20a79088-c826-3d1a-b61c-686a4dff0cf5");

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
    /// The class holds no instance state, so this single shared object can serve every caller.
    /// </summary>
    public static readonly BattleConfig_PickableItemWeight_Serializer Instance = new BattleConfig_PickableItemWeight_Serializer();

    /// <summary>
    /// Items are written before Id, so the output holds the tag 2 blocks first and tag 1 last. A
    /// null Items array writes no tag 2 field at all, while a null element inside it throws.
    /// Because the item loop runs first, a message with a null item and a null Id reports the null
    /// item.
    /// </summary>
    public static byte[] Serialize_Static(BattleConfig.PickableItemWeight message) {
      if (message == null) {
        throw new ArgumentNullException("message");
      }
      ProtoWriter __writer = new ProtoWriter();
      if (message.Items != null) {
        foreach (BattleConfig.PickableItemWeight.Item element in message.Items) {
          if (element == null) {
            throw new ProtoNullValueException();
          }
          // Each item is encoded in full into its own byte array and then written as one tag 2
          // field, so three items produce three separate tag 2 fields.
          __writer.WriteBytes(2, BattleConfig_PickableItemWeight_Item_Serializer.Serialize_Static(element));
        }
      }
      // Id is checked only after the items are encoded, so a missing Id throws after that work is
      // done and no bytes are returned.
      if (message.Id == null) {
        throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.PickableItemWeight), 1, "Id");
      }
      __writer.WriteString(1, message.Id, ProtoFieldEncoding.Utf8);
      return __writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message) {
      // A null argument passes the cast and reaches the ArgumentNullException in Serialize_Static;
      // an object of another type fails at the cast.
      return Serialize_Static((BattleConfig.PickableItemWeight)message);
    }

    public byte[] Serialize(BattleConfig.PickableItemWeight message) {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message) {
      return Serialize_Static((BattleConfig.PickableItemWeight)message);
    }

    #endregion

    #region Deserialize

    /// <summary>
    /// Tags other than 1 and 2 match no case and are skipped. If tag 1 appears more than once, the
    /// last value wins.
    /// </summary>
    public static void DeserializeFields_Static(BattleConfig.PickableItemWeight message, ProtoReader reader) {
      ICollection<BattleConfig.PickableItemWeight.Item> Items_collection = new List<BattleConfig.PickableItemWeight.Item>();
      bool __hasId = false;
      foreach (ProtoFieldReader fieldReader in reader) {
        switch (fieldReader.Tag) {
          case 2: {
            // The reference points into the same buffer, so the nested item is decoded from that
            // slice without a separate copy being made here.
            ProtoBufferRef __reference = fieldReader.ToBytesRef();
            Items_collection.Add(BattleConfig_PickableItemWeight_Item_Serializer.Deserialize_Static(__reference.Buffer, __reference.Start, __reference.Length));
            break;
          }
          case 1:
            message.Id = fieldReader.ToString(ProtoFieldEncoding.Utf8);
            __hasId = true;
            break;
        }
      }
      // Items is assigned before the Id check, so it is always an array, empty when no tag 2 field
      // was seen, even on a call that then throws.
      message.Items = Items_collection.ToArray();
      if (!__hasId) {
        throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.PickableItemWeight), 1, "Id");
      }
    }

    public static BattleConfig.PickableItemWeight Deserialize_Static(byte[] buffer, int start, int length) {
      // An empty input cannot carry the required tag 1, so it is reported as a missing Id rather
      // than as a bad argument.
      if ((buffer == null || buffer.Length == 0) || length == 0) {
        throw new ProtoMissingRequiredFieldException(typeof(BattleConfig.PickableItemWeight), 1, "Id");
      }
      if (start < 0 || start >= buffer.Length) {
        throw new ArgumentOutOfRangeException("start");
      }
      // The slice must lie inside the buffer: with 10 bytes, start 8 and length 3 give 11 > 10,
      // which throws for length.
      if (length < 0 || (start + length) > buffer.Length) {
        throw new ArgumentOutOfRangeException("length");
      }
      BattleConfig.PickableItemWeight message = new BattleConfig.PickableItemWeight();
      ProtoReader reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);
      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public BattleConfig.PickableItemWeight Deserialize(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public BattleConfig.PickableItemWeight Deserialize(byte[] buffer) {
      // Routing null as (null, 0, 0) raises the missing-Id exception instead of failing on
      // buffer.Length.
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
