/*
 * Converts a ChangableUIntProperty to and from ProtoSharp's tagged binary form. BaseValue,
 * MinValue and MaxValue are written as fixed-encoding unsigned 32-bit integers under tags 1 to 3.
 * Each Modifier follows as a nested byte block under tag 4, encoded by the Modifier serializer.
 * Deserialization requires all three integer tags and appends modifiers directly into a fresh List
 * stored on the message. All public overloads delegate to the two static methods.
 */
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle {
  #region Serializer

  public class ChangableUIntProperty_Serializer : IProtoSerializer<ChangableUIntProperty>, IProtoSerializer, IProtoMetaProvider {
    #region IProtoMetaProvider

    /// <summary>
    /// The instance properties below only return these statics, so MetaData and
    /// ReferenceMetaProviders report null for this type.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("aa795ed1-2eb6-3377-b15c-76562358c883");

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
    /// There is no per-instance state, so one shared object serves every caller.
    /// </summary>
    public static readonly ChangableUIntProperty_Serializer Instance = new ChangableUIntProperty_Serializer();

    /// <summary>
    /// The three values are always written, including 0. The writer and the reader both use Fixed
    /// encoding, and both sides must agree on it for the values to read back correctly.
    /// </summary>
    public static byte[] Serialize_Static(ChangableUIntProperty message) {
      if (message == null) {
        throw new ArgumentNullException("message");
      }
      ProtoWriter __writer = new ProtoWriter();
      // No ordering between BaseValue, MinValue and MaxValue is checked here; values such as base
      // 5, min 10, max 2 are encoded as given.
      __writer.WriteUInt32(1, message.BaseValue, ProtoFieldEncoding.Fixed);
      __writer.WriteUInt32(2, message.MinValue, ProtoFieldEncoding.Fixed);
      __writer.WriteUInt32(3, message.MaxValue, ProtoFieldEncoding.Fixed);
      // A null Modifiers list writes no tag 4 field; a null element inside it throws
      // ProtoNullValueException before anything is returned.
      if (message.Modifiers != null) {
        foreach (ChangableUIntProperty.Modifier element in message.Modifiers) {
          if (element == null) {
            throw new ProtoNullValueException();
          }
          __writer.WriteBytes(4, ChangableUIntProperty_Modifier_Serializer.Serialize_Static(element));
        }
      }
      return __writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message) {
      // A null argument passes the cast and reaches ArgumentNullException; an object of another
      // type fails at the cast.
      return Serialize_Static((ChangableUIntProperty)message);
    }

    public byte[] Serialize(ChangableUIntProperty message) {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message) {
      return Serialize_Static((ChangableUIntProperty)message);
    }

    #endregion

    #region Deserialize

    /// <summary>
    /// Flags record presence, so a field carrying 0 counts as present, while a field that never
    /// arrived makes the call throw.
    /// </summary>
    public static void DeserializeFields_Static(ChangableUIntProperty message, ProtoReader reader) {
      bool __hasBaseValue = false;
      bool __hasMinValue = false;
      bool __hasMaxValue = false;
      // Modifiers gets a new List before the loop, and decoded modifiers are added to it through
      // the same reference.
      message.Modifiers = new List<ChangableUIntProperty.Modifier>();
      ICollection<ChangableUIntProperty.Modifier> Modifiers_collection = message.Modifiers;
      foreach (ProtoFieldReader fieldReader in reader) {
        switch (fieldReader.Tag) {
          case 1:
            // Tags the switch does not list are skipped, and a repeated tag keeps the last value
            // read.
            message.BaseValue = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
            __hasBaseValue = true;
            break;
          case 2:
            message.MinValue = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
            __hasMinValue = true;
            break;
          case 3:
            message.MaxValue = fieldReader.ToUInt32(ProtoFieldEncoding.Fixed);
            __hasMaxValue = true;
            break;
          case 4: {
            ProtoBufferRef __reference = fieldReader.ToBytesRef();
            Modifiers_collection.Add(ChangableUIntProperty_Modifier_Serializer.Deserialize_Static(__reference.Buffer, __reference.Start, __reference.Length));
            break;
          }
        }
      }
      // The checks run in tag order, so with MinValue and MaxValue both absent the exception names
      // MinValue.
      if (!__hasBaseValue) {
        throw new ProtoMissingRequiredFieldException(typeof(ChangableUIntProperty), 1, "BaseValue");
      }
      if (!__hasMinValue) {
        throw new ProtoMissingRequiredFieldException(typeof(ChangableUIntProperty), 2, "MinValue");
      }
      if (!__hasMaxValue) {
        throw new ProtoMissingRequiredFieldException(typeof(ChangableUIntProperty), 3, "MaxValue");
      }
    }

    public static ChangableUIntProperty Deserialize_Static(byte[] buffer, int start, int length) {
      // An empty input cannot carry the required fields, so it is reported as missing BaseValue.
      if ((buffer == null || buffer.Length == 0) || length == 0) {
        throw new ProtoMissingRequiredFieldException(typeof(ChangableUIntProperty), 1, "BaseValue");
      }
      if (start < 0 || start >= buffer.Length) {
        throw new ArgumentOutOfRangeException("start");
      }
      // The range must fit the buffer: with 16 bytes, start 10 and length 7 give 17 > 16, which
      // throws for length.
      if (length < 0 || (start + length) > buffer.Length) {
        throw new ArgumentOutOfRangeException("length");
      }
      ChangableUIntProperty message = new ChangableUIntProperty();
      ProtoReader reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);
      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public ChangableUIntProperty Deserialize(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public ChangableUIntProperty Deserialize(byte[] buffer) {
      // Passing (null, 0, 0) yields the missing-BaseValue exception instead of a failure on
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
