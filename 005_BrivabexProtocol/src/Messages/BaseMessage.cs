/*
 * Converts four message types (UserViewProps, ValidateBattleStatusAck, LobbySnapshot.User and
 * ChatSnapshot.ChatRoom) to and from ProtoSharp wire bytes, with one serializer class per type
 * split over three partial declarations. Serialize_Static writes the fields in tag order into a
 * fresh ProtoWriter, and nested messages are passed to their own serializers and embedded as byte
 * fields. Deserialize_Static checks the buffer bounds, creates an empty message and hands a
 * ProtoReader over that slice to DeserializeFields_Static, which fills fields by tag and then
 * requires that every required tag was seen. The other overloads, the interface members and the
 * static Instance all lead into these two static methods. The metadata partials expose a fixed
 * Guid with null metadata through IProtoMetaProvider.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using Brivabex.Protocol.Lobbies;
using Brivabex.Protocol.Users;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.LobbyTeams;

namespace Brivabex.Protocol.Messages
{
  public partial class UserViewProps_Serializer : IProtoSerializer<UserViewProps>
  {
    /// <summary>
    /// Writes UserViewProps in ascending tag order. Value-typed required fields are written
    /// unconditionally, and a null DisplayName, the one reference-typed required field, makes the
    /// call throw. Optional strings, nullable numbers and nested messages are written only when
    /// non-null, so an absent optional adds no bytes. A throw part-way through abandons the writer,
    /// so a caller never receives a partly written buffer.
    /// </summary>
    public static byte[] Serialize_Static (UserViewProps message)
    {
      // A null message counts as a caller error and is reported before any writer exists, unlike a
      // null required field, which is reported as a protocol error.
      if (message == null) {
        throw new ArgumentNullException("message");
      } // if
      ProtoWriter writer = new ProtoWriter();
      // UserId uses the fixed encoding, so it takes eight bytes whatever its value, while the
      // counters below are varints.
      writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.Fixed);
      if (message.DisplayName == null) {
        // Carries the type, tag 2 and field name, the same values DeserializeFields_Static throws
        // when tag 2 never arrives, so both directions report this rule the same way.
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 2, "DisplayName");
      } // if
      writer.WriteString(2, message.DisplayName, ProtoFieldEncoding.LengthDelimited);
      writer.WriteUInt32(5, message.Level, ProtoFieldEncoding.Varint);
      writer.WriteUInt32(6, message.Exp, ProtoFieldEncoding.Varint);
      if (message.Signature != null) {
        writer.WriteString(7, message.Signature, ProtoFieldEncoding.LengthDelimited);
      } // if
      if (message.Location != null) {
        writer.WriteString(8, message.Location, ProtoFieldEncoding.LengthDelimited);
      } // if
      // Gender is sent as its underlying int, and the enum value is not range-checked here, so any
      // integer stored in the property is written as it is.
      writer.WriteInt32(9, (int)message.Gender, ProtoFieldEncoding.Varint);
      writer.WriteUInt32(10, message.FollowingCount, ProtoFieldEncoding.Varint);
      writer.WriteUInt32(11, message.FollowerCount, ProtoFieldEncoding.Varint);
      // LadderSeasonId, LadderTier and LadderTierCups are nullable. A null value leaves the tag
      // out entirely instead of writing zero, so a reader can tell an unset value from zero.
      if (message.LadderSeasonId != null) {
        writer.WriteUInt32(12, message.LadderSeasonId.Value, ProtoFieldEncoding.Varint);
      } // if
      if (message.LadderTier != null) {
        writer.WriteInt32(13, (int)message.LadderTier.Value, ProtoFieldEncoding.Varint);
      } // if
      if (message.LadderTierCups != null) {
        writer.WriteUInt32(14, message.LadderTierCups.Value, ProtoFieldEncoding.Varint);
      } // if
      writer.WriteUInt32(15, message.Gold, ProtoFieldEncoding.Varint);
      writer.WriteUInt32(16, message.Diamond, ProtoFieldEncoding.Varint);
      writer.WriteUInt32(17, message.LikedCount, ProtoFieldEncoding.Varint);
      // A nested message is first serialized to its own byte array and then written as a bytes
      // field under this message's tag. The nested serializer applies its own required-field rules
      // and may throw from here.
      if (message.TutorialProgress != null) {
        writer.WriteBytes(18, BattleTutorialProgress_Serializer.Serialize_Static(message.TutorialProgress));
      } // if
      if (message.PlayerIcon != null) {
        writer.WriteBytes(19, PlayerIcon_Serializer.Serialize_Static(message.PlayerIcon));
      } // if
      // IsLogin is required and is written even when false.
      writer.WriteBool(20, message.IsLogin);
      // The buffer is taken from the writer only after every field succeeded.
      return writer.ToBytesBuffer();
    }
    /// <summary>
    /// Untyped entry point. The cast throws InvalidCastException for any other type, and a null
    /// object passes the cast and reaches the ArgumentNullException in Serialize_Static.
    /// </summary>
    public static byte[] SerializeObject_Static (object message)
    {
      return Serialize_Static((UserViewProps)message);
    }
    /// <summary>
    /// This instance method and the explicit IProtoSerializer member below only forward to
    /// Serialize_Static, so every entry point behaves the same.
    /// </summary>
    public byte[] Serialize (UserViewProps message)
    {
      return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize (object message)
    {
      return Serialize_Static((UserViewProps)message);
    }

    /// <summary>
    /// Reads each field the reader yields and dispatches on its tag. A tag with no case, such as 3,
    /// 4 or any number above 20, falls through the switch and is skipped. A repeated tag overwrites
    /// the earlier value, so the last occurrence wins. If an optional field is absent, the message
    /// keeps the value it already held.
    /// </summary>
    public static void DeserializeFields_Static (UserViewProps message, ProtoReader reader)
    {
      // One flag per required field. Tags 7, 8, 12, 13, 14, 18 and 19 have no flag because leaving
      // them out is allowed.
      bool gotUserId = false;
      bool gotDisplayName = false;
      bool gotLevel = false;
      bool gotExp = false;
      bool gotGender = false;
      bool gotFollowingCount = false;
      bool gotFollowerCount = false;
      bool gotGold = false;
      bool gotDiamond = false;
      bool gotLikedCount = false;
      bool gotIsLogin = false;
      // Fields arrive in wire order, which need not match tag order, so the required checks wait
      // until the whole slice has been read.
      foreach (ProtoFieldReader field in reader) {
        switch (field.Tag) {
          case 1: {
            // Each To... call passes the same encoding that Serialize_Static uses for that tag.
            // Changing one side without the other would misread the field.
            message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed);
            gotUserId = true;
            break;
          }
          case 2: {
            message.DisplayName = field.ToString(ProtoFieldEncoding.LengthDelimited);
            gotDisplayName = true;
            break;
          }
          case 5: {
            message.Level = field.ToUInt32(ProtoFieldEncoding.Varint);
            gotLevel = true;
            break;
          }
          case 6: {
            message.Exp = field.ToUInt32(ProtoFieldEncoding.Varint);
            gotExp = true;
            break;
          }
          case 7: {
            message.Signature = field.ToString(ProtoFieldEncoding.LengthDelimited);
            break;
          }
          case 8: {
            message.Location = field.ToString(ProtoFieldEncoding.LengthDelimited);
            break;
          }
          case 9: {
            // The wire int is cast straight to Gender. A number with no declared enum member is
            // stored as an undefined enum value and is not rejected.
            message.Gender = (Gender)field.ToInt32(ProtoFieldEncoding.Varint);
            gotGender = true;
            break;
          }
          case 10: {
            message.FollowingCount = field.ToUInt32(ProtoFieldEncoding.Varint);
            gotFollowingCount = true;
            break;
          }
          case 11: {
            message.FollowerCount = field.ToUInt32(ProtoFieldEncoding.Varint);
            gotFollowerCount = true;
            break;
          }
          case 12: {
            message.LadderSeasonId = field.ToUInt32(ProtoFieldEncoding.Varint);
            break;
          }
          case 13: {
            // Casting to the nullable enum makes the property non-null once tag 13 appears, which
            // is how presence survives the round trip.
            message.LadderTier = (LadderTier?)field.ToInt32(ProtoFieldEncoding.Varint);
            break;
          }
          case 14: {
            message.LadderTierCups = field.ToUInt32(ProtoFieldEncoding.Varint);
            break;
          }
          case 15: {
            message.Gold = field.ToUInt32(ProtoFieldEncoding.Varint);
            gotGold = true;
            break;
          }
          case 16: {
            message.Diamond = field.ToUInt32(ProtoFieldEncoding.Varint);
            gotDiamond = true;
            break;
          }
          case 17: {
            message.LikedCount = field.ToUInt32(ProtoFieldEncoding.Varint);
            gotLikedCount = true;
            break;
          }
          case 18: {
            // ToBytesRef gives the field's payload as a buffer, start and length. These go
            // straight to the nested serializer's Deserialize_Static, whose own bounds and
            // required-field checks then apply.
            ProtoBufferRef buffer = field.ToBytesRef();
            message.TutorialProgress = BattleTutorialProgress_Serializer.Deserialize_Static(buffer.Buffer, buffer.Start, buffer.Length);
            break;
          }
          case 19: {
            ProtoBufferRef buffer = field.ToBytesRef();
            message.PlayerIcon = PlayerIcon_Serializer.Deserialize_Static(buffer.Buffer, buffer.Start, buffer.Length);
            break;
          }
          case 20: {
            message.IsLogin = field.ToBool();
            gotIsLogin = true;
            break;
          }
        } // switch
      } // for
      // Runs in tag order after the loop, so when several fields are missing only the lowest tag
      // is reported. For example, a payload lacking both Level and Gold throws for tag 5.
      if (!gotUserId) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 1, "UserId");
      } // if
      if (!gotDisplayName) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 2, "DisplayName");
      } // if
      if (!gotLevel) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 5, "Level");
      } // if
      if (!gotExp) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 6, "Exp");
      } // if
      if (!gotGender) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 9, "Gender");
      } // if
      if (!gotFollowingCount) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 10, "FollowingCount");
      } // if
      if (!gotFollowerCount) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 11, "FollowerCount");
      } // if
      if (!gotGold) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 15, "Gold");
      } // if
      if (!gotDiamond) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 16, "Diamond");
      } // if
      if (!gotLikedCount) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 17, "LikedCount");
      } // if
      if (!gotIsLogin) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 20, "IsLogin");
      } // if
    }
    /// <summary>
    /// Validates the slice before parsing. A null or empty buffer, or a length of zero, is reported
    /// as the missing first required field instead of a bad argument. Worked case: with a 10-byte
    /// buffer, start 4 and length 6 pass because 4 + 6 = 10, length 7 fails the length check, and
    /// start 10 fails the start check.
    /// </summary>
    public static UserViewProps Deserialize_Static (byte[] buffer, int start, int length)
    {
      if (buffer == null || buffer.Length == 0 || length == 0) {
        throw new ProtoMissingRequiredFieldException(typeof(UserViewProps), 1, "UserId");
      } // if
      if (start < 0 || start >= buffer.Length) {
        throw new ArgumentOutOfRangeException("start");
      } // if
      if (length < 0 || start + length > buffer.Length) {
        throw new ArgumentOutOfRangeException("length");
      } // if
      // The message starts empty and DeserializeFields_Static fills it in place from a reader
      // built over the validated slice.
      UserViewProps message = new UserViewProps();
      ProtoReader reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);
      return message;
    }
    public static object DeserializeObject_Static (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    public UserViewProps Deserialize (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    /// <summary>
    /// Whole-buffer overload. A null buffer is forwarded as (null, 0, 0), so it ends in the same
    /// missing-field exception as an empty one and never returns null.
    /// </summary>
    public UserViewProps Deserialize (byte[] buffer)
    {
      if (buffer == null) {
        return Deserialize_Static(null, 0, 0);
      } else {
        return Deserialize_Static(buffer, 0, buffer.Length);
      }
    }
    object IProtoSerializer.Deserialize (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    object IProtoSerializer.Deserialize (byte[] buffer)
    {
      if (buffer == null) {
        return Deserialize_Static(null, 0, 0);
      } else {
        return Deserialize_Static(buffer, 0, buffer.Length);
      }
    }
  }
  public partial class UserViewProps_Serializer : IProtoSerializer<UserViewProps>
  {
    /// <summary>
    /// Fixed identifier returned by MetaId. MetaData_Static and ReferenceMetaProviders_Static are
    /// null, so the IProtoMetaProvider properties below return null for this type.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("994a6a4a-0555-30e7-844b-a4ec3aa4ed9c");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
  }
  public partial class UserViewProps_Serializer : IProtoSerializer<UserViewProps>, IProtoMetaProvider
  {
    /// <summary>
    /// Shared instance. Its members read only static fields or forward to static methods, so it
    /// holds no state of its own and one object serves every caller.
    /// </summary>
    public static readonly UserViewProps_Serializer Instance = new UserViewProps_Serializer();
    public Guid MetaId {
      get {
        return MetaId_Static;
      }
    }
    public byte[] MetaData {
      get {
        return MetaData_Static;
      }
    }
    public IProtoMetaProvider[] ReferenceMetaProviders {
      get {
        return ReferenceMetaProviders_Static;
      }
    }
  }
  public partial class ValidateBattleStatusAck_Serializer : IProtoSerializer<ValidateBattleStatusAck>
  {
    /// <summary>
    /// Writes the acknowledgement in tag order. R and the two preference enums are written as
    /// varint ints and UserId as fixed 64-bit. The nested LobbyTeamUid and Stats are both required,
    /// so a null in either throws before the fields after it are written.
    /// </summary>
    public static byte[] Serialize_Static (ValidateBattleStatusAck message)
    {
      if (message == null) {
        throw new ArgumentNullException("message");
      } // if
      ProtoWriter writer = new ProtoWriter();
      writer.WriteInt32(1, (int)message.R, ProtoFieldEncoding.Varint);
      if (message.LobbyTeamUid == null) {
        throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatusAck), 2, "LobbyTeamUid");
      } // if
      // LobbyTeamUid is embedded under tag 2 as the byte output of its own serializer.
      writer.WriteBytes(2, LobbyTeamUid_Serializer.Serialize_Static(message.LobbyTeamUid));
      writer.WriteUInt64(3, message.UserId, ProtoFieldEncoding.Fixed);
      writer.WriteInt32(4, (int)message.BattleTeamPref, ProtoFieldEncoding.Varint);
      writer.WriteInt32(5, (int)message.BattleCharacterPref, ProtoFieldEncoding.Varint);
      if (message.Stats == null) {
        throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatusAck), 6, "Stats");
      } // if
      writer.WriteBytes(6, LobbySnapshot_MatchStats_Serializer.Serialize_Static(message.Stats));
      return writer.ToBytesBuffer();
    }
    /// <summary>
    /// Same cast rules as the other untyped entry points: another type throws InvalidCastException,
    /// and null reaches the ArgumentNullException.
    /// </summary>
    public static byte[] SerializeObject_Static (object message)
    {
      return Serialize_Static((ValidateBattleStatusAck)message);
    }
    public byte[] Serialize (ValidateBattleStatusAck message)
    {
      return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize (object message)
    {
      return Serialize_Static((ValidateBattleStatusAck)message);
    }

    /// <summary>
    /// Every field of this message is required, so all six tags have a flag. Any tag outside 1 to 6
    /// is read past and ignored.
    /// </summary>
    public static void DeserializeFields_Static (ValidateBattleStatusAck message, ProtoReader reader)
    {
      bool gotR = false;
      bool gotLobbyTeamUid = false;
      bool gotUserId = false;
      bool gotBattleTeamPref = false;
      bool gotBattleCharacterPref = false;
      bool gotStats = false;
      foreach (ProtoFieldReader field in reader) {
        switch (field.Tag) {
          case 1: {
            // R is cast from the wire int to the nested Result enum without checking that the
            // number is a declared member.
            message.R = (ValidateBattleStatusAck.Result)field.ToInt32(ProtoFieldEncoding.Varint);
            gotR = true;
            break;
          }
          case 2: {
            ProtoBufferRef buffer = field.ToBytesRef();
            // An exception from the nested LobbyTeamUid parse propagates out of this loop, so a
            // bad nested field aborts the whole message, and gotLobbyTeamUid is never set.
            message.LobbyTeamUid = LobbyTeamUid_Serializer.Deserialize_Static(buffer.Buffer, buffer.Start, buffer.Length);
            gotLobbyTeamUid = true;
            break;
          }
          case 3: {
            message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed);
            gotUserId = true;
            break;
          }
          case 4: {
            message.BattleTeamPref = (BattleTeamPref)field.ToInt32(ProtoFieldEncoding.Varint);
            gotBattleTeamPref = true;
            break;
          }
          case 5: {
            message.BattleCharacterPref = (BattleCharacterPref)field.ToInt32(ProtoFieldEncoding.Varint);
            gotBattleCharacterPref = true;
            break;
          }
          case 6: {
            ProtoBufferRef buffer = field.ToBytesRef();
            message.Stats = LobbySnapshot_MatchStats_Serializer.Deserialize_Static(buffer.Buffer, buffer.Start, buffer.Length);
            gotStats = true;
            break;
          }
        } // switch
      } // for
      // Checked in tag order, so a payload with no R reports tag 1 even when other fields are also
      // absent.
      if (!gotR) {
        throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatusAck), 1, "R");
      } // if
      if (!gotLobbyTeamUid) {
        throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatusAck), 2, "LobbyTeamUid");
      } // if
      if (!gotUserId) {
        throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatusAck), 3, "UserId");
      } // if
      if (!gotBattleTeamPref) {
        throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatusAck), 4, "BattleTeamPref");
      } // if
      if (!gotBattleCharacterPref) {
        throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatusAck), 5, "BattleCharacterPref");
      } // if
      if (!gotStats) {
        throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatusAck), 6, "Stats");
      } // if
    }
    /// <summary>
    /// Same bounds rules as the other Deserialize_Static methods. Empty input is reported as a
    /// missing R, the first required tag.
    /// </summary>
    public static ValidateBattleStatusAck Deserialize_Static (byte[] buffer, int start, int length)
    {
      if (buffer == null || buffer.Length == 0 || length == 0) {
        throw new ProtoMissingRequiredFieldException(typeof(ValidateBattleStatusAck), 1, "R");
      } // if
      if (start < 0 || start >= buffer.Length) {
        throw new ArgumentOutOfRangeException("start");
      } // if
      if (length < 0 || start + length > buffer.Length) {
        throw new ArgumentOutOfRangeException("length");
      } // if
      ValidateBattleStatusAck message = new ValidateBattleStatusAck();
      ProtoReader reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);
      return message;
    }
    public static object DeserializeObject_Static (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    public ValidateBattleStatusAck Deserialize (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    /// <summary>
    /// A null buffer never yields null. It is sent to the empty-input exception.
    /// </summary>
    public ValidateBattleStatusAck Deserialize (byte[] buffer)
    {
      if (buffer == null) {
        return Deserialize_Static(null, 0, 0);
      } else {
        return Deserialize_Static(buffer, 0, buffer.Length);
      }
    }
    object IProtoSerializer.Deserialize (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    object IProtoSerializer.Deserialize (byte[] buffer)
    {
      if (buffer == null) {
        return Deserialize_Static(null, 0, 0);
      } else {
        return Deserialize_Static(buffer, 0, buffer.Length);
      }
    }
  }
  public partial class ValidateBattleStatusAck_Serializer : IProtoSerializer<ValidateBattleStatusAck>
  {
    /// <summary>
    /// Fixed MetaId for this type, with null metadata and reference providers.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("4ebaa471-ebb7-395e-937e-a5a4b035291e");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
  }
  public partial class ValidateBattleStatusAck_Serializer : IProtoSerializer<ValidateBattleStatusAck>, IProtoMetaProvider
  {
    /// <summary>
    /// Stateless shared instance, as with the other serializers.
    /// </summary>
    public static readonly ValidateBattleStatusAck_Serializer Instance = new ValidateBattleStatusAck_Serializer();
    public Guid MetaId {
      get {
        return MetaId_Static;
      }
    }
    public byte[] MetaData {
      get {
        return MetaData_Static;
      }
    }
    public IProtoMetaProvider[] ReferenceMetaProviders {
      get {
        return ReferenceMetaProviders_Static;
      }
    }
  }
  public partial class LobbySnapshot_User_Serializer : IProtoSerializer<LobbySnapshot.User>
  {
    /// <summary>
    /// Serializes the four required fields of a lobby user. Only Stats can be null and is checked
    /// before it is embedded. The id and the preference enums are value types and are always
    /// written.
    /// </summary>
    public static byte[] Serialize_Static (LobbySnapshot.User message)
    {
      if (message == null) {
        throw new ArgumentNullException("message");
      } // if
      ProtoWriter writer = new ProtoWriter();
      writer.WriteUInt64(1, message.UserId, ProtoFieldEncoding.Fixed);
      writer.WriteInt32(2, (int)message.BattleTeamPref, ProtoFieldEncoding.Varint);
      writer.WriteInt32(3, (int)message.BattleCharacterPref, ProtoFieldEncoding.Varint);
      if (message.Stats == null) {
        throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.User), 4, "Stats");
      } // if
      // Stats uses the same nested serializer as tag 6 of ValidateBattleStatusAck, so both
      // messages share one wire layout for match stats.
      writer.WriteBytes(4, LobbySnapshot_MatchStats_Serializer.Serialize_Static(message.Stats));
      return writer.ToBytesBuffer();
    }
    public static byte[] SerializeObject_Static (object message)
    {
      return Serialize_Static((LobbySnapshot.User)message);
    }
    public byte[] Serialize (LobbySnapshot.User message)
    {
      return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize (object message)
    {
      return Serialize_Static((LobbySnapshot.User)message);
    }

    /// <summary>
    /// Tags 1 to 4 map to UserId, the two preferences and Stats. The same-named fields in
    /// ValidateBattleStatusAck use tags 3 to 6, so the two parsers cannot read each other's
    /// payloads.
    /// </summary>
    public static void DeserializeFields_Static (LobbySnapshot.User message, ProtoReader reader)
    {
      bool gotUserId = false;
      bool gotBattleTeamPref = false;
      bool gotBattleCharacterPref = false;
      bool gotStats = false;
      foreach (ProtoFieldReader field in reader) {
        switch (field.Tag) {
          case 1: {
            message.UserId = field.ToUInt64(ProtoFieldEncoding.Fixed);
            gotUserId = true;
            break;
          }
          case 2: {
            message.BattleTeamPref = (BattleTeamPref)field.ToInt32(ProtoFieldEncoding.Varint);
            gotBattleTeamPref = true;
            break;
          }
          case 3: {
            message.BattleCharacterPref = (BattleCharacterPref)field.ToInt32(ProtoFieldEncoding.Varint);
            gotBattleCharacterPref = true;
            break;
          }
          case 4: {
            ProtoBufferRef buffer = field.ToBytesRef();
            message.Stats = LobbySnapshot_MatchStats_Serializer.Deserialize_Static(buffer.Buffer, buffer.Start, buffer.Length);
            gotStats = true;
            break;
          }
        } // switch
      } // for
      // If any of the four flags is still false after the loop, the exception names the first such
      // tag.
      if (!gotUserId) {
        throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.User), 1, "UserId");
      } // if
      if (!gotBattleTeamPref) {
        throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.User), 2, "BattleTeamPref");
      } // if
      if (!gotBattleCharacterPref) {
        throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.User), 3, "BattleCharacterPref");
      } // if
      if (!gotStats) {
        throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.User), 4, "Stats");
      } // if
    }
    /// <summary>
    /// Worked case: with a 1-byte buffer, start 0 passes (0 &lt; 1) and length 1 passes (0 + 1 =
    /// 1). Start 1 on that buffer fails the start check, and length 0 fails earlier as a missing
    /// UserId.
    /// </summary>
    public static LobbySnapshot.User Deserialize_Static (byte[] buffer, int start, int length)
    {
      if (buffer == null || buffer.Length == 0 || length == 0) {
        throw new ProtoMissingRequiredFieldException(typeof(LobbySnapshot.User), 1, "UserId");
      } // if
      if (start < 0 || start >= buffer.Length) {
        throw new ArgumentOutOfRangeException("start");
      } // if
      if (length < 0 || start + length > buffer.Length) {
        throw new ArgumentOutOfRangeException("length");
      } // if
      LobbySnapshot.User message = new LobbySnapshot.User();
      ProtoReader reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);
      return message;
    }
    public static object DeserializeObject_Static (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    public LobbySnapshot.User Deserialize (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    /// <summary>
    /// Null is forwarded as an empty slice, so it raises the missing-UserId exception.
    /// </summary>
    public LobbySnapshot.User Deserialize (byte[] buffer)
    {
      if (buffer == null) {
        return Deserialize_Static(null, 0, 0);
      } else {
        return Deserialize_Static(buffer, 0, buffer.Length);
      }
    }
    object IProtoSerializer.Deserialize (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    object IProtoSerializer.Deserialize (byte[] buffer)
    {
      if (buffer == null) {
        return Deserialize_Static(null, 0, 0);
      } else {
        return Deserialize_Static(buffer, 0, buffer.Length);
      }
    }
  }
  public partial class LobbySnapshot_User_Serializer : IProtoSerializer<LobbySnapshot.User>
  {
    /// <summary>
    /// Fixed MetaId for this type, with null metadata and reference providers.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("8ecb7988-eeeb-3b15-91bd-78e39ccc4eeb");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
  }
  public partial class LobbySnapshot_User_Serializer : IProtoSerializer<LobbySnapshot.User>, IProtoMetaProvider
  {
    /// <summary>
    /// Stateless shared instance.
    /// </summary>
    public static readonly LobbySnapshot_User_Serializer Instance = new LobbySnapshot_User_Serializer();
    public Guid MetaId {
      get {
        return MetaId_Static;
      }
    }
    public byte[] MetaData {
      get {
        return MetaData_Static;
      }
    }
    public IProtoMetaProvider[] ReferenceMetaProviders {
      get {
        return ReferenceMetaProviders_Static;
      }
    }
  }

  public partial class ChatSnapshot_ChatRoom_Serializer : IProtoSerializer<ChatSnapshot.ChatRoom>
  {
    /// <summary>
    /// Writes the five required fields of a chat room. Id and LastMessageSequence are unsigned
    /// fixed 64-bit, and CreateTime and UpdateTime are signed fixed 64-bit. Only Uid, a nested
    /// message, can be null, so it is the only field checked.
    /// </summary>
    public static byte[] Serialize_Static (ChatSnapshot.ChatRoom message)
    {
      if (message == null) {
        throw new ArgumentNullException("message");
      } // if
      ProtoWriter writer = new ProtoWriter();
      writer.WriteUInt64(1, message.Id, ProtoFieldEncoding.Fixed);
      if (message.Uid == null) {
        throw new ProtoMissingRequiredFieldException(typeof(ChatSnapshot.ChatRoom), 2, "Uid");
      } // if
      writer.WriteBytes(2, ChatRoomUid_Serializer.Serialize_Static(message.Uid));
      writer.WriteUInt64(3, message.LastMessageSequence, ProtoFieldEncoding.Fixed);
      // The timestamps use tags 5 and 6, matching the cases in DeserializeFields_Static. The fixed
      // signed encoding keeps each one at eight bytes, negative values included.
      writer.WriteInt64(5, message.CreateTime, ProtoFieldEncoding.Fixed);
      writer.WriteInt64(6, message.UpdateTime, ProtoFieldEncoding.Fixed);
      return writer.ToBytesBuffer();
    }
    public static byte[] SerializeObject_Static (object message)
    {
      return Serialize_Static((ChatSnapshot.ChatRoom)message);
    }
    public byte[] Serialize (ChatSnapshot.ChatRoom message)
    {
      return Serialize_Static(message);
    }
    byte[] IProtoSerializer.Serialize (object message)
    {
      return Serialize_Static((ChatSnapshot.ChatRoom)message);
    }

    /// <summary>
    /// All five fields are required. Tag 4 or any other tag without a case is skipped.
    /// </summary>
    public static void DeserializeFields_Static (ChatSnapshot.ChatRoom message, ProtoReader reader)
    {
      bool gotId = false;
      bool gotUid = false;
      bool gotLastMessageSequence = false;
      bool gotCreateTime = false;
      bool gotUpdateTime = false;
      foreach (ProtoFieldReader field in reader) {
        switch (field.Tag) {
          case 1: {
            message.Id = field.ToUInt64(ProtoFieldEncoding.Fixed);
            gotId = true;
            break;
          }
          case 2: {
            ProtoBufferRef buffer = field.ToBytesRef();
            // Uid is decoded from its embedded slice by its own serializer, and the flag is set
            // only after that parse returns.
            message.Uid = ChatRoomUid_Serializer.Deserialize_Static(buffer.Buffer, buffer.Start, buffer.Length);
            gotUid = true;
            break;
          }
          case 3: {
            message.LastMessageSequence = field.ToUInt64(ProtoFieldEncoding.Fixed);
            gotLastMessageSequence = true;
            break;
          }
          case 5: {
            message.CreateTime = field.ToInt64(ProtoFieldEncoding.Fixed);
            gotCreateTime = true;
            break;
          }
          case 6: {
            message.UpdateTime = field.ToInt64(ProtoFieldEncoding.Fixed);
            gotUpdateTime = true;
            break;
          }
        } // switch
      } // for
      // Checked in tag order, so when several fields are missing only the first absent one,
      // starting with Id, is reported.
      if (!gotId) {
        throw new ProtoMissingRequiredFieldException(typeof(ChatSnapshot.ChatRoom), 1, "Id");
      } // if
      if (!gotUid) {
        throw new ProtoMissingRequiredFieldException(typeof(ChatSnapshot.ChatRoom), 2, "Uid");
      } // if
      if (!gotLastMessageSequence) {
        throw new ProtoMissingRequiredFieldException(typeof(ChatSnapshot.ChatRoom), 3, "LastMessageSequence");
      } // if
      if (!gotCreateTime) {
        throw new ProtoMissingRequiredFieldException(typeof(ChatSnapshot.ChatRoom), 5, "CreateTime");
      } // if
      if (!gotUpdateTime) {
        throw new ProtoMissingRequiredFieldException(typeof(ChatSnapshot.ChatRoom), 6, "UpdateTime");
      } // if
    }
    /// <summary>
    /// Empty or null input is reported as a missing Id (tag 1). Otherwise start must lie inside the
    /// buffer and start + length must not run past its end.
    /// </summary>
    public static ChatSnapshot.ChatRoom Deserialize_Static (byte[] buffer, int start, int length)
    {
      if (buffer == null || buffer.Length == 0 || length == 0) {
        throw new ProtoMissingRequiredFieldException(typeof(ChatSnapshot.ChatRoom), 1, "Id");
      } // if
      if (start < 0 || start >= buffer.Length) {
        throw new ArgumentOutOfRangeException("start");
      } // if
      if (length < 0 || start + length > buffer.Length) {
        throw new ArgumentOutOfRangeException("length");
      } // if
      ChatSnapshot.ChatRoom message = new ChatSnapshot.ChatRoom();
      ProtoReader reader = new ProtoReader(buffer, start, length);
      DeserializeFields_Static(message, reader);
      return message;
    }
    public static object DeserializeObject_Static (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    public ChatSnapshot.ChatRoom Deserialize (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    /// <summary>
    /// Whole-buffer overload. Null is routed to the missing-Id exception instead of returning null.
    /// </summary>
    public ChatSnapshot.ChatRoom Deserialize (byte[] buffer)
    {
      if (buffer == null) {
        return Deserialize_Static(null, 0, 0);
      } else {
        return Deserialize_Static(buffer, 0, buffer.Length);
      }
    }
    object IProtoSerializer.Deserialize (byte[] buffer, int start, int length)
    {
      return Deserialize_Static(buffer, start, length);
    }
    object IProtoSerializer.Deserialize (byte[] buffer)
    {
      if (buffer == null) {
        return Deserialize_Static(null, 0, 0);
      } else {
        return Deserialize_Static(buffer, 0, buffer.Length);
      }
    }
  }
  public partial class ChatSnapshot_ChatRoom_Serializer : IProtoSerializer<ChatSnapshot.ChatRoom>
  {
    /// <summary>
    /// Fixed MetaId for this type. Both metadata fields are null, so the provider properties return
    /// null.
    /// </summary>
    public static readonly Guid MetaId_Static = new Guid("0ad66228-1835-381d-8f70-be8512efbf12");
    public static readonly byte[] MetaData_Static = null;
    public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
  }
  public partial class ChatSnapshot_ChatRoom_Serializer : IProtoSerializer<ChatSnapshot.ChatRoom>, IProtoMetaProvider
  {
    /// <summary>
    /// Stateless shared instance used in place of constructing new serializers.
    /// </summary>
    public static readonly ChatSnapshot_ChatRoom_Serializer Instance = new ChatSnapshot_ChatRoom_Serializer();
    public Guid MetaId {
      get {
        return MetaId_Static;
      }
    }
    public byte[] MetaData {
      get {
        return MetaData_Static;
      }
    }
    public IProtoMetaProvider[] ReferenceMetaProviders {
      get {
        return ReferenceMetaProviders_Static;
      }
    }
  }

} // namespace Brivabex.Protocol.Messages
