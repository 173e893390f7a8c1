/*
 * Converts a ChangableFloatProperty to and from ProtoSharp's tagged binary form. BaseValue,
 * MinValue and MaxValue are written as floats under tags 1 to 3. Each Modifier follows as a nested
 * byte block under tag 4, encoded by the Modifier serializer. On reading, all three float tags are
 * required and modifiers are appended straight into a List placed on the message. All public
 * overloads route to Serialize_Static and Deserialize_Static.
 */
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;

namespace Brivabex.Protocol.Battle {
  #region Serializer

  public class ChangableFloatProperty_Serializer : IProtoSerializer<ChangableFloatProperty>, IProtoSerializer, IProtoMetaProvider {
    #region IProtoMetaProvider

    /// <summary>
    /// The instance properties below only return these statics, so this type reports null MetaData
    /// and no reference providers.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("303a5c29-c9e7-3095-ac63-9f80af2df242");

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
    /// The class holds no instance state, so this one shared object can serve all callers.
    /// </summary>
    public static readonly ChangableFloatProperty_Serializer Instance = new ChangableFloatProperty_Serializer();

    /// <summary>
    /// The three floats are value types and are always written, even when zero. The serializer does
    /// not compare them, so a MinValue above MaxValue is encoded as given.
    /// </summary>
    public static byte[] Serialize_Static(ChangableFloatProperty message) {
      if (message == null) {
        throw new ArgumentNullException("message");
      }
      ProtoWriter __writer = new ProtoWriter();
      __writer.WriteFloat(1, message.BaseValue);
      __writer.WriteFloat(2, message.MinValue);
      __writer.WriteFloat(3, message.MaxValue);
      // A null Modifiers list writes no tag 4 field, while a null element inside it throws
      // ProtoNullValueException.
      if (message.Modifiers != null) {
        foreach (ChangableFloatProperty.Modifier element in message.Modifiers) {
          if (element == null) {
            throw new ProtoNullValueException();
          }
          __writer.WriteBytes(4, ChangableFloatProperty_Modifier_Serializer.Serialize_Static(element));
        }
      }
      return __writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message) {
      // A null argument passes the cast and reaches the ArgumentNullException in Serialize_Static;
      // an object of another type fails at the cast.
      return Serialize_Static((ChangableFloatProperty)message);
    }

    public byte[] Serialize(ChangableFloatProperty message) {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message) {
      return Serialize_Static((ChangableFloatProperty)message);
    }

    #endregion

    #region Deserialize

    /// <summary>
    /// Presence is tracked with flags rather than by value, so a field sent as 0.0 still counts as
    /// present.
    /// </summary>
    public static void DeserializeFields_Static(ChangableFloatProperty message, ProtoReader reader) {
      bool __hasBaseValue = false;
      bool __hasMinValue = false;
      bool __hasMaxValue = false;
      // Modifiers is replaced with a new list before reading, so decoded items go straight into
      // the message and any list it had before is dropped.
      message.Modifiers = new List<ChangableFloatProperty.Modifier>();
      ICollection<ChangableFloatProperty.Modifier> Modifiers_collection = message.Modifiers;
      foreach (ProtoFieldReader fieldReader in reader) {
        switch (fieldReader.Tag) {
          case 1:
            message.BaseValue = fieldReader.ToFloat();
            __hasBaseValue = true;
            break;
          case 2:
            message.MinValue = fieldReader.ToFloat();
            __hasMinValue = true;
            break;
          case 3:
            message.MaxValue = fieldReader.ToFloat();
            __hasMaxValue = true;
            break;
          case 4: {
            // The reference is a slice of the same buffer, and the Modifier serializer decodes
            // only that slice.
            ProtoBufferRef __reference = fieldReader.ToBytesRef();
            Modifiers_collection.Add(ChangableFloatProperty_Modifier_Serializer.Deserialize_Static(__reference.Buffer, __reference.Start, __reference.Length));
            break;
          }
        }
      }
      // The checks run in tag order, so when several floats are missing the exception names the
      // lowest tag, such as BaseValue before MaxValue.
      if (!__hasBaseValue) {
        throw new ProtoMissingRequiredFieldException(typeof(ChangableFloatProperty), 1, "BaseValue");
      }
      if (!__hasMinValue) {
        throw new ProtoMissingRequiredFieldException(typeof(ChangableFloatProperty), 2, "MinValue");
      }
      if (!__hasMaxValue) {
        throw new ProtoMissingRequiredFieldException(typeof(ChangableFloatProperty), 3, "MaxValue");
      }
    }

    public static ChangableFloatProperty Deserialize_Static(byte[] buffer, int start, int length) {
      // An empty input cannot hold the required tags, so it is reported as missing BaseValue, the
      // first required field.
      if ((buffer == null || buffer.Length == 0) || length == 0) {
        throw new ProtoMissingRequiredFieldException(typeof(ChangableFloatProperty), 1, "BaseValue");
      }
      if (start < 0 || start >= buffer.Length) {
        throw new ArgumentOutOfRangeException("start");
      }
      // The requested range must fit inside the buffer: with 12 bytes, start 4 and length 9 give
      // 13 > 12, which throws for length.
      if (length < 0 || (start + length) > buffer.Length) {
        throw new ArgumentOutOfRangeException("length");
      }
      ChangableFloatProperty message = new ChangableFloatProperty();
      ProtoReader reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);
      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public ChangableFloatProperty Deserialize(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public ChangableFloatProperty Deserialize(byte[] buffer) {
      // Passing (null, 0, 0) turns a null buffer into the missing-BaseValue exception.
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
