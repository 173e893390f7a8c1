/*
 * Converts a GameplayTemplate.Room to and from ProtoSharp's tagged binary form. The BattleRoomSize
 * in Size is written under tag 1 as a byte widened to a fixed-encoding 32-bit integer. Each Team
 * is written as a nested byte block under tag 2, encoded by the Team serializer. Deserialization
 * requires tag 1 and gathers the teams into an array. All public overloads route to
 * Serialize_Static and Deserialize_Static.
 */
using ProtoSharp;
using ProtoSharp.Inspection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brivabex.Protocol.Battle {
  #region Serializer

  public class GameplayTemplate_Room_Serializer : IProtoSerializer<GameplayTemplate.Room>, IProtoSerializer, IProtoMetaProvider {
    #region IProtoMetaProvider

    /// <summary>
    /// The instance properties below only return these statics, so this type reports null MetaData
    /// and null reference providers.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("e758219c-2513-34a1-9420-fbbc400fd892");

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
    /// The class has no instance state, so a single shared object serves every caller.
    /// </summary>
    public static readonly GameplayTemplate_Room_Serializer Instance = new GameplayTemplate_Room_Serializer();

    public static byte[] Serialize_Static(GameplayTemplate.Room message) {
      if (message == null) {
        throw new ArgumentNullException("message");
      }
      ProtoWriter __writer = new ProtoWriter();
      // Size passes through byte before being widened to int, so only its low eight bits are
      // written.
      __writer.WriteInt32(1, (byte)message.Size, ProtoFieldEncoding.Fixed);
      // A null Teams array writes no tag 2 field, while a null element inside it throws
      // ProtoNullValueException.
      if (message.Teams != null) {
        foreach (GameplayTemplate.Team element in message.Teams) {
          if (element == null) {
            throw new ProtoNullValueException();
          }
          __writer.WriteBytes(2, GameplayTemplate_Team_Serializer.Serialize_Static(element));
        }
      }
      return __writer.ToBytesBuffer();
    }

    public static byte[] SerializeObject_Static(object message) {
      // A null argument passes the cast and reaches ArgumentNullException; an object of another
      // type fails at the cast.
      return Serialize_Static((GameplayTemplate.Room)message);
    }

    public byte[] Serialize(GameplayTemplate.Room message) {
      return Serialize_Static(message);
    }

    byte[] IProtoSerializer.Serialize(object message) {
      return Serialize_Static((GameplayTemplate.Room)message);
    }

    #endregion

    #region Deserialize

    public static void DeserializeFields_Static(GameplayTemplate.Room message, ProtoReader reader) {
      bool __hasSize = false;
      ICollection<GameplayTemplate.Team> Teams_collection = new List<GameplayTemplate.Team>();
      foreach (ProtoFieldReader fieldReader in reader) {
        switch (fieldReader.Tag) {
          case 1:
            // The int read here is cast to byte before the enum, so in the default unchecked
            // context a value of 300 becomes 44 (300 - 256).
            message.Size = (BattleRoomSize)(byte)fieldReader.ToInt32(ProtoFieldEncoding.Fixed);
            __hasSize = true;
            break;
          case 2: {
            ProtoBufferRef __reference = fieldReader.ToBytesRef();
            Teams_collection.Add(GameplayTemplate_Team_Serializer.Deserialize_Static(__reference.Buffer, __reference.Start, __reference.Length));
            break;
          }
        }
      }
      // This check runs before Teams is assigned, so a message missing Size throws without Teams
      // being set from the list.
      if (!__hasSize) {
        throw new ProtoMissingRequiredFieldException(typeof(GameplayTemplate.Room), 1, "Size");
      }
      message.Teams = Teams_collection.ToArray();
    }

    public static GameplayTemplate.Room Deserialize_Static(byte[] buffer, int start, int length) {
      // An empty input cannot carry tag 1, so it is reported as missing Size.
      if ((buffer == null || buffer.Length == 0) || length == 0) {
        throw new ProtoMissingRequiredFieldException(typeof(GameplayTemplate.Room), 1, "Size");
      }
      if (start < 0 || start >= buffer.Length) {
        throw new ArgumentOutOfRangeException("start");
      }
      // The slice must fit the buffer: with 6 bytes, start 2 and length 5 give 7 > 6, which throws
      // for length.
      if (length < 0 || (start + length) > buffer.Length) {
        throw new ArgumentOutOfRangeException("length");
      }
      GameplayTemplate.Room message = new GameplayTemplate.Room();
      ProtoReader reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);
      return message;
    }

    public static object DeserializeObject_Static(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public GameplayTemplate.Room Deserialize(byte[] buffer, int start, int length) {
      return Deserialize_Static(buffer, start, length);
    }

    public GameplayTemplate.Room Deserialize(byte[] buffer) {
      // Passing (null, 0, 0) turns a null buffer into the missing-Size exception.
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
