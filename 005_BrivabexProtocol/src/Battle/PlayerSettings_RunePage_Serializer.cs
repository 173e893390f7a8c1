/*
 * Converts a PlayerSettings.RunePage to and from ProtoSharp's tagged binary form. The page's only
 * field is a sequence of RuneSlot entries, each written as a nested byte block under tag 1 and
 * encoded by the RuneSlot serializer. Nothing is required, so empty input produces an empty page
 * instead of an exception. All public overloads route to the two static methods.
 */
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle {
  #region Serializer

  public class PlayerSettings_RunePage_Serializer : IProtoSerializer<PlayerSettings.RunePage>, IProtoSerializer, IProtoMetaProvider {
    #region IProtoMetaProvider

    /// <summary>
    /// The instance properties below only return these statics, so MetaData and
    /// ReferenceMetaProviders are null for this type.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("f85cb003-3a18-3701-8948-9e3865f77b3b");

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
    /// The class holds no instance state, so one shared object suffices for all callers.
    /// </summary>
    public static readonly PlayerSettings_RunePage_Serializer Instance = new PlayerSettings_RunePage_Serializer();

    /// <summary>
    /// A page with null RuneSlots encodes to whatever the writer produces for no fields, and that
    /// input later takes the early return in Deserialize_Static.
    /// </summary>
    public static byte[] Serialize_Static(PlayerSettings.RunePage message) {
      if (message == null) {
        throw new ArgumentNullException("message");
      }
      ProtoWriter __writer = new ProtoWriter();
      if (message.RuneSlots != null) {
        foreach (PlayerSettings.RuneSlot element in message.RuneSlots) {
          // A null slot throws ProtoNullValueException rather than being skipped.
          if (element == null) {
            throw new ProtoNullValueException();
          }
          __writer.WriteBytes(1, PlayerSettings_RuneSlot_Serializer.Serialize_Static(element));
        }
      }
      return __writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message) {
      return Serialize_Static((PlayerSettings.RunePage)message);
    }

    public byte[] Serialize(PlayerSettings.RunePage message) {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message) {
      return Serialize_Static((PlayerSettings.RunePage)message);
    }

    #endregion

    #region Deserialize

    public static void DeserializeFields_Static(PlayerSettings.RunePage message, ProtoReader reader) {
      // Tags other than 1 are ignored by the switch. Slots keep the order in which their fields
      // appear in the buffer.
      ICollection<PlayerSettings.RuneSlot> RuneSlots_collection = new List<PlayerSettings.RuneSlot>();
      foreach (ProtoFieldReader fieldReader in reader) {
        switch (fieldReader.Tag) {
          case 1: {
            ProtoBufferRef __reference = fieldReader.ToBytesRef();
            RuneSlots_collection.Add(PlayerSettings_RuneSlot_Serializer.Deserialize_Static(__reference.Buffer, __reference.Start, __reference.Length));
            break;
          }
        }
      }
      // On this path RuneSlots is always an array, empty when no tag 1 field was present.
      message.RuneSlots = RuneSlots_collection.ToArray();
    }

    public static PlayerSettings.RunePage Deserialize_Static(byte[] buffer, int start, int length) {
      // This early return skips DeserializeFields_Static, so RuneSlots is not assigned the empty
      // array that the normal path would give.
      if ((buffer == null || buffer.Length == 0) || length == 0) {
        return new PlayerSettings.RunePage();
      }
      if (start < 0 || start >= buffer.Length) {
        throw new ArgumentOutOfRangeException("start");
      }
      // The slice must fit the buffer: with 4 bytes, start 1 and length 4 give 5 > 4, which throws
      // for length.
      if (length < 0 || (start + length) > buffer.Length) {
        throw new ArgumentOutOfRangeException("length");
      }
      PlayerSettings.RunePage message = new PlayerSettings.RunePage();
      ProtoReader reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);
      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public PlayerSettings.RunePage Deserialize(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public PlayerSettings.RunePage Deserialize(byte[] buffer) {
      // A null buffer is passed as (null, 0, 0), which returns an empty page instead of throwing.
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
