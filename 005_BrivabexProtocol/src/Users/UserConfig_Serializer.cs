/*
 * Converts UserConfig to and from ProtoSharp bytes. Serialize_Static writes each field under its
 * numeric tag and hands nested configs to their own serializers. It throws
 * ProtoMissingRequiredFieldException when a required reference field is null. Deserialize_Static
 * checks the buffer range and creates a UserConfig. DeserializeFields_Static then walks the tagged
 * fields, records each one seen, collects repeated fields and finally throws for any required
 * field that never appeared. The instance and interface members all forward to these statics.
 */
using System;
using ProtoSharp;
using ProtoSharp.Inspection;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Users
{
    /// <summary>
    /// Implements both the generic and the non-generic serializer interfaces plus the meta provider
    /// interface, so callers can use it with or without knowing the UserConfig type.
    /// </summary>
    public class UserConfig_Serializer : IProtoSerializer<UserConfig>, IProtoSerializer, IProtoMetaProvider
    {
        /// <summary>
        /// Holds no state, so this single instance can serve every caller.
        /// </summary>
        public static readonly UserConfig_Serializer Instance = new UserConfig_Serializer();

        /// <summary>
        /// MetaId returns this constant, so every instance reports the same identifier.
        /// </summary>
        public static readonly Guid MetaId_Static = new Guid(0xc20526fa, 0x329b, 0x3663, 0x91, 0x9c, 0x67, 0x0e, 0xc7, 0x09, 0xd9, 0xf7);
        public Guid MetaId
        {
            get { return MetaId_Static; }
        }

		/// <summary>
		/// MetaData is null, so this provider supplies no meta bytes.
		/// </summary>
		public static readonly byte[] MetaData_Static = null;
        public byte[] MetaData
        {
            get { return MetaData_Static; }
        }

		/// <summary>
		/// Also null, so no referenced meta providers are reported.
		/// </summary>
		public static readonly IProtoMetaProvider[] ReferenceMetaProviders_Static = null;
        public IProtoMetaProvider[] ReferenceMetaProviders
        {
            get { return ReferenceMetaProviders_Static; }
        }
        
        /// <summary>
        /// Writes the fields in a fixed order that does not follow tag order; tags 21 and 22 come
        /// after 37. Each call builds its own writer, so calls share no state.
        /// </summary>
        public static byte[] Serialize_Static(UserConfig message)
        {
            // A null message is rejected before anything is written.
            if (message == null)
            {
                throw new ArgumentNullException("message");
            }
        
            ProtoWriter writer = new ProtoWriter();
        
			// Value-typed fields such as this uint cannot be null, so they are always written,
			// including when they are 0.
			writer.WriteUInt32(1, message.MaxPlayerNameLength, ProtoFieldEncoding.Variant);
            // Required reference fields are null-checked just before they are written. The
            // exception carries the type, tag and name, for example tag 4 and Currencies here.
            if (message.Currencies == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 4, "Currencies");
            }
			// The nested config is first turned into its own byte array by its serializer and then
			// written as a length-delimited bytes field under tag 4.
			writer.WriteBytes(4, CurrencyList_Serializer.Serialize_Static(message.Currencies));
            if (message.Rankings == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 6, "Rankings");
            }
			writer.WriteBytes(6, Brivabex.Protocol.Rankings.RankingsConfig_Serializer.Serialize_Static(message.Rankings));
            if (message.LevelUpExps == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 7, "LevelUpExps");
            }
			writer.WriteBytes(7, Brivabex.Protocol.Utils.LevelUpExps_Serializer.Serialize_Static(message.LevelUpExps));
            if (message.Chat == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 8, "Chat");
            }
			writer.WriteBytes(8, ChatConfig_Serializer.Serialize_Static(message.Chat));
            if (message.ObjectStorage == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 9, "ObjectStorage");
            }
			writer.WriteBytes(9, Brivabex.Protocol.ObjectStorage.ObjectStorageConfig_Serializer.Serialize_Static(message.ObjectStorage));
			writer.WriteUInt32(10, message.MaxSignatureLength, ProtoFieldEncoding.Variant);
			writer.WriteUInt32(11, message.MaxQueryUserCount, ProtoFieldEncoding.Variant);
            if (message.Lobby == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 12, "Lobby");
            }
			writer.WriteBytes(12, Brivabex.Protocol.Lobbies.LobbyConfig_Serializer.Serialize_Static(message.Lobby));
            if (message.LadderTournament == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 13, "LadderTournament");
            }
			writer.WriteBytes(13, LadderTournamentConfig_Serializer.Serialize_Static(message.LadderTournament));
            if (message.SignIn == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 14, "SignIn");
            }
			writer.WriteBytes(14, SignInConfigContainer_Serializer.Serialize_Static(message.SignIn));
			// TimeZoneOffset is signed, so ZigZag encoding keeps small negative values short. For
			// example, -8 encodes as 15 and 8 encodes as 16.
			writer.WriteInt32(15, message.TimeZoneOffset, ProtoFieldEncoding.ZigZag);
            if (message.Missions == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 16, "Missions");
            }
			writer.WriteBytes(16, MissionConfig_Serializer.Serialize_Static(message.Missions));
			writer.WriteUInt32(17, message.MaxFollowingCount, ProtoFieldEncoding.Variant);
			writer.WriteUInt32(18, message.RecentTeamFriendCount, ProtoFieldEncoding.Variant);
            // SystemIconIds is optional: null writes nothing. Otherwise each string is written as
            // a separate tag-19 entry, which is how a repeated field appears on the wire.
            if (message.SystemIconIds != null)
            {
                foreach (string systemIconId in message.SystemIconIds)
                {
					writer.WriteString(19, systemIconId, ProtoFieldEncoding.LengthDelimited);
                }
            }
            // SceneUnlock is also optional as a whole, but a null element inside a non-null array
            // throws ProtoNullValueException. By then earlier fields are already in the writer,
            // which is then abandoned.
            if (message.SceneUnlock != null)
            {
                foreach (UserConfig.SceneUnlockConfig repeated_ in message.SceneUnlock)
                {
                    if (repeated_ == null)
                    {
                        throw new ProtoNullValueException();
                    }
					writer.WriteBytes(23, UserConfig_SceneUnlockConfig_Serializer.Serialize_Static(repeated_));
                }
            }
			writer.WriteUInt32(24, message.RecentWinRateCount, ProtoFieldEncoding.Variant);
            if (message.NewbieBattles == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 25, "NewbieBattles");
            }
			writer.WriteBytes(25, UserConfig_NewbieBattlesConfig_Serializer.Serialize_Static(message.NewbieBattles));
            if (message.Gm == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 27, "Gm");
            }
			writer.WriteBytes(27, GmConfig_Serializer.Serialize_Static(message.Gm));
			// Booleans have no null state and are written even when false.
			writer.WriteBool(28, message.EnableRootVersionCheck);
            // A null RootVersionUrl throws, but an empty string passes this check.
            if (message.RootVersionUrl == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 29, "RootVersionUrl");
            }
			writer.WriteString(29, message.RootVersionUrl, ProtoFieldEncoding.LengthDelimited);
			writer.WriteUInt32(30, message.ReloadRootVersionJsonIntervalMinutes, ProtoFieldEncoding.Variant);
			writer.WriteBool(31, message.IsTencentTestLogin);
			writer.WriteUInt32(32, message.ZoneId, ProtoFieldEncoding.Variant);
            if (message.Runes == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 33, "Runes");
            }
			writer.WriteBytes(33, RuneConfig_Serializer.Serialize_Static(message.Runes));
			writer.WriteBool(34, message.SkipTencentMTP);
			writer.WriteUInt32(35, message.EventCacheExpirationMinutes, ProtoFieldEncoding.Variant);
			writer.WriteUInt32(36, message.MaxEventCacheSize, ProtoFieldEncoding.Variant);
			writer.WriteUInt32(37, message.UserViewCacheExpiration, ProtoFieldEncoding.Variant);
            // Tags 21 and 22 are written last. DeserializeFields_Static dispatches by tag, so
            // their position in the output does not matter when reading.
            if (message.OnlineTimeoutString == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 21, "OnlineTimeoutString");
            }
			writer.WriteString(21, message.OnlineTimeoutString, ProtoFieldEncoding.LengthDelimited);
            if (message.OnlineHeartbeatIntervalString == null)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 22, "OnlineHeartbeatIntervalString");
            }
			writer.WriteString(22, message.OnlineHeartbeatIntervalString, ProtoFieldEncoding.LengthDelimited);
            
            return writer.ToBytesBuffer();
        }
        
        /// <summary>
        /// Untyped entry point. A non-UserConfig argument fails the cast with InvalidCastException,
        /// while null passes the cast and then hits the ArgumentNullException.
        /// </summary>
        public static byte[] SerializeObject_Static(object message)
        {
            return Serialize_Static((UserConfig) message);
        }

        public byte[] Serialize(UserConfig message)
        {
            return Serialize_Static(message);
        }

        byte[] IProtoSerializer.Serialize(object message)
        {
            return Serialize_Static((UserConfig) message);
        }

        /// <summary>
        /// Fills an existing message from the reader. The mask flags record which non-repeated
        /// fields appeared. Their numbers do not match the tags (tag 1 sets mask30, tag 4 sets
        /// mask2), so pair flags with fields through the switch, not by number.
        /// </summary>
        public static void DeserializeFields_Static(UserConfig message, ProtoReader reader)
        {
            bool mask31 = false, mask30 = false, mask28 = false, mask2 = false, mask6 = false, mask3 = false, mask8 = false, mask1 = false, mask27 = false, mask26 = false, mask29 = false, mask4 = false, mask22 = false, mask20 = false, mask19 = false, mask25 = false, mask15 = false, mask32 = false, mask24 = false, mask16 = false, mask17 = false, mask11 = false, mask9 = false, mask5 = false, mask21 = false;
            // Each occurrence of a repeated tag adds one element to these lists. The lists become
            // arrays only after the loop.
            ICollection<string> SystemIconId = new List<string>();
            ICollection<UserConfig.SceneUnlockConfig> SceneUnlock = new List<UserConfig.SceneUnlockConfig>();
            bool mask18 = false, mask14 = false, mask12 = false, mask10 = false, mask13 = false;
            
            // If a non-repeated tag appears more than once, the last value overwrites the earlier
            // ones. Tags with no case here, such as 2, 3, 5, 20 and 26, leave message unchanged.
            foreach (ProtoFieldReader fieldReader in reader)
            {
                switch (fieldReader.Tag)
                {
                    case 1:
						message.MaxPlayerNameLength = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask30 = true;
                        break;
                    case 4:
                    {
                        ProtoBufferRef outRef27;
						// ToBytesRef gives a buffer, start and length view of the nested field.
						// That view goes straight to the nested deserializer.
						outRef27 = fieldReader.ToBytesRef();
						message.Currencies = CurrencyList_Serializer.Deserialize_Static(outRef27.Buffer, outRef27.Start, outRef27.Length);
                        mask2 = true;
                        break;
                    }
                    case 6:
                    {
                        ProtoBufferRef outRef26;
						outRef26 = fieldReader.ToBytesRef();
						message.Rankings = Brivabex.Protocol.Rankings.RankingsConfig_Serializer.Deserialize_Static(outRef26.Buffer, outRef26.Start, outRef26.Length);
                        mask27 = true;
                        break;
                    }
                    case 7:
                    {
                        ProtoBufferRef outRef25;
						outRef25 = fieldReader.ToBytesRef();
						message.LevelUpExps = Brivabex.Protocol.Utils.LevelUpExps_Serializer.Deserialize_Static(outRef25.Buffer, outRef25.Start, outRef25.Length);
                        mask6 = true;
                        break;
                    }
                    case 8:
                    {
                        ProtoBufferRef outRef24;
						outRef24 = fieldReader.ToBytesRef();
						message.Chat = ChatConfig_Serializer.Deserialize_Static(outRef24.Buffer, outRef24.Start, outRef24.Length);
                        mask29 = true;
                        break;
                    }
                    case 9:
                    {
                        ProtoBufferRef outRef23;
						outRef23 = fieldReader.ToBytesRef();
						message.ObjectStorage = Brivabex.Protocol.ObjectStorage.ObjectStorageConfig_Serializer.Deserialize_Static(outRef23.Buffer, outRef23.Start, outRef23.Length);
                        mask22 = true;
                        break;
                    }
                    case 10:
						message.MaxSignatureLength = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask14 = true;
                        break;
                    case 11:
						message.MaxQueryUserCount = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask13 = true;
                        break;
                    case 12:
                    {
                        ProtoBufferRef outRef22;
						outRef22 = fieldReader.ToBytesRef();
						message.Lobby = Brivabex.Protocol.Lobbies.LobbyConfig_Serializer.Deserialize_Static(outRef22.Buffer, outRef22.Start, outRef22.Length);
                        mask11 = true;
                        break;
                    }
                    case 13:
                    {
                        ProtoBufferRef outRef21;
						outRef21 = fieldReader.ToBytesRef();
						message.LadderTournament = LadderTournamentConfig_Serializer.Deserialize_Static(outRef21.Buffer, outRef21.Start, outRef21.Length);
                        mask24 = true;
                        break;
                    }
                    case 14:
                    {
                        ProtoBufferRef outRef20;
						outRef20 = fieldReader.ToBytesRef();
						message.SignIn = SignInConfigContainer_Serializer.Deserialize_Static(outRef20.Buffer, outRef20.Start, outRef20.Length);
                        mask26 = true;
                        break;
                    }
                    case 15:
						// Must match the ZigZag encoding used when writing, or negative offsets
						// would decode wrongly.
						message.TimeZoneOffset = fieldReader.ToInt32(ProtoFieldEncoding.ZigZag);
                        mask1 = true;
                        break;
                    case 16:
                    {
                        ProtoBufferRef outRef19;
						outRef19 = fieldReader.ToBytesRef();
						message.Missions = MissionConfig_Serializer.Deserialize_Static(outRef19.Buffer, outRef19.Start, outRef19.Length);
                        mask8 = true;
                        break;
                    }
                    case 17:
						message.MaxFollowingCount = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask15 = true;
                        break;
                    case 18:
						message.RecentTeamFriendCount = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask25 = true;
                        break;
                    case 19:
						// The repeated tags 19 and 23 set no flag, so their absence is allowed and
						// produces empty arrays rather than null.
						SystemIconId.Add(fieldReader.ToString(ProtoFieldEncoding.LengthDelimited));
                        break;
                    case 23:
                    {
                        ProtoBufferRef outRef18;
						outRef18 = fieldReader.ToBytesRef();
						// Elements are appended in stream order, so the SceneUnlock array keeps
						// the order in which they were written.
						SceneUnlock.Add(UserConfig_SceneUnlockConfig_Serializer.Deserialize_Static(outRef18.Buffer, outRef18.Start, outRef18.Length));
                        break;
                    }
                    case 24:
						message.RecentWinRateCount = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask10 = true;
                        break;
                    case 25:
                    {
                        ProtoBufferRef outRef17;
						outRef17 = fieldReader.ToBytesRef();
						message.NewbieBattles = UserConfig_NewbieBattlesConfig_Serializer.Deserialize_Static(outRef17.Buffer, outRef17.Start, outRef17.Length);
                        mask32 = true;
                        break;
                    }
                    case 27:
                    {
                        ProtoBufferRef outRef16;
						outRef16 = fieldReader.ToBytesRef();
						message.Gm = GmConfig_Serializer.Deserialize_Static(outRef16.Buffer, outRef16.Start, outRef16.Length);
                        mask5 = true;
                        break;
                    }
                    case 28:
						message.EnableRootVersionCheck = fieldReader.ToBool();
                        mask17 = true;
                        break;
                    case 29:
						message.RootVersionUrl = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        mask28 = true;
                        break;
                    case 30:
						message.ReloadRootVersionJsonIntervalMinutes = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask31 = true;
                        break;
                    case 31:
						message.IsTencentTestLogin = fieldReader.ToBool();
                        mask19 = true;
                        break;
                    case 32:
						message.ZoneId = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask4 = true;
                        break;
                    case 33:
                    {
                        ProtoBufferRef outRef15;
						outRef15 = fieldReader.ToBytesRef();
						message.Runes = RuneConfig_Serializer.Deserialize_Static(outRef15.Buffer, outRef15.Start, outRef15.Length);
                        mask20 = true;
                        break;
                    }
                    case 34:
						message.SkipTencentMTP = fieldReader.ToBool();
                        mask21 = true;
                        break;
                    case 35:
						message.EventCacheExpirationMinutes = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask3 = true;
                        break;
                    case 36:
						message.MaxEventCacheSize = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask16 = true;
                        break;
                    case 37:
						message.UserViewCacheExpiration = fieldReader.ToUInt32(ProtoFieldEncoding.Variant);
                        mask9 = true;
                        break;
                    // Tags 21 and 22 are matched by value, so where they sit in the stream does
                    // not matter.
                    case 21:
						message.OnlineTimeoutString = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        mask18 = true;
                        break;
                    case 22:
						message.OnlineHeartbeatIntervalString = fieldReader.ToString(ProtoFieldEncoding.LengthDelimited);
                        mask12 = true;
                        break;
                }
            }
            // After the loop, every non-repeated field must have been seen. The first missing one,
            // in this check order, raises the exception, and message keeps whatever was already
            // assigned to it.
            if (!mask30)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 1, "MaxPlayerNameLength");
            }

            if (!mask2)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 4, "Currencies");
            }

            if (!mask27)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 6, "Rankings");
            }

            if (!mask6)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 7, "LevelUpExps");
            }

            if (!mask29)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 8, "Chat");
            }

            if (!mask22)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 9, "ObjectStorage");
            }

            if (!mask14)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 10, "MaxSignatureLength");
            }

            if (!mask13)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 11, "MaxQueryUserCount");
            }

            if (!mask11)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 12, "Lobby");
            }

            if (!mask24)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 13, "LadderTournament");
            }

            if (!mask26)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 14, "SignIn");
            }

            if (!mask1)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 15, "TimeZoneOffset");
            }

            if (!mask8)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 16, "Missions");
            }

            if (!mask15)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 17, "MaxFollowingCount");
            }

            if (!mask25)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 18, "RecentTeamFriendCount");
            }
			// The repeated fields are assigned partway through the checks. If tag 24 or a later
			// required field is missing, SystemIconIds and SceneUnlock are already set when the
			// exception is thrown. If an earlier field is missing, they are left untouched.
			message.SystemIconIds = SystemIconId.ToArray();
			message.SceneUnlock = SceneUnlock.ToArray();
            if (!mask10)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 24, "RecentWinRateCount");
            }

            if (!mask32)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 25, "NewbieBattles");
            }

            if (!mask5)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 27, "Gm");
            }

            if (!mask17)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 28, "EnableRootVersionCheck");
            }

            if (!mask28)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 29, "RootVersionUrl");
            }

            if (!mask31)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 30, "ReloadRootVersionJsonIntervalMinutes");
            }

            if (!mask19)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 31, "IsTencentTestLogin");
            }

            if (!mask4)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 32, "ZoneId");
            }

            if (!mask20)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 33, "Runes");
            }

            if (!mask21)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 34, "SkipTencentMTP");
            }

            if (!mask3)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 35, "EventCacheExpirationMinutes");
            }

            if (!mask16)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 36, "MaxEventCacheSize");
            }

            if (!mask9)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 37, "UserViewCacheExpiration");
            }

            // Tags 21 and 22 are checked last, matching where they are written.
            if (!mask18)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 21, "OnlineTimeoutString");
            }

            if (!mask12)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 22, "OnlineHeartbeatIntervalString");
            }}

        /// <summary>
        /// Validates the byte range, then builds a new message and a reader over just that slice.
        /// </summary>
        public static UserConfig Deserialize_Static(byte[] buffer, int start, int length)
        {            
            // Null, empty or zero-length input throws the same exception as an absent tag 1, not
            // an argument exception.
            if (buffer == null || buffer.Length == 0 || length == 0)
            {
                throw new ProtoMissingRequiredFieldException(typeof(UserConfig), 1, "MaxPlayerNameLength");
            }

            // start must point inside the buffer. For a 10-byte buffer, start may be 0 through 9.
            if (start < 0 || start >= buffer.Length)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // start + length may equal buffer.Length exactly. On a 10-byte buffer, start 4 with
            // length 6 reads the last six bytes, while length 7 throws. Negative lengths also
            // throw here.
            if (length < 0 || start + length > buffer.Length)
            {
                throw new ArgumentOutOfRangeException("length");
            }
        
            UserConfig message = new UserConfig();
            ProtoReader reader = new ProtoReader(buffer, start, length);
            // Any exception thrown while reading fields propagates, and the partly filled message
            // is not returned.
            DeserializeFields_Static(message, reader);
            return message;
        }
        
        public static object DeserializeObject_Static(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        public UserConfig Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// A null buffer takes the zero-length path, so it throws the missing-field exception
        /// rather than ArgumentNullException.
        /// </summary>
        public UserConfig Deserialize(byte[] buffer)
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

        object IProtoSerializer.Deserialize(byte[] buffer, int start, int length)
        {
            return Deserialize_Static(buffer, start, length);
        }

        /// <summary>
        /// Same null handling as the generic overload, returned as object.
        /// </summary>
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
