/*
 * Identifies a chat room by a type tag plus the one optional field that type uses, with matching
 * ProtoSharp and FastBuff field numbers for serialization. Factory methods fill the right field
 * for each type. ToString renders the type name and values joined by '-', and Parse reverses that
 * through the same factories. Equality and hashing compare only the field belonging to the type,
 * and CreateContact sorts its two ids, so both orders give equal uids.
 */
using System;
using Brivabex.Protocol.LobbyTeams;
using ProtoSharp;

namespace Brivabex.Protocol.Chat
{
    /// <summary>
    /// 一个房间对应一个全局唯一uid
    /// </summary>
    [ProtoMessage]
    [FastBuff.FbMessage]
    public partial class ChatRoomUid : IEquatable<ChatRoomUid>
    {
        /// <summary>
        /// Used with a split count of 2, so only the first '-' separates the type from the rest.
        /// </summary>
        private static readonly char[] Splitter = new[] { '-' };

        /// <summary>
        /// 房间类型
        /// </summary>
        [ProtoField(1)]
        [FastBuff.FbField(1)]
        public ChatRoomType Type;

        /// <summary>
        /// 战斗房间id
        /// </summary>
        [ProtoField(2, Rule = ProtoFieldRule.Optional)]
        [FastBuff.FbField(2, Rule = FastBuff.FbFieldRule.Optional)]
        public ulong? BattleRoomId;

        /// <summary>
        /// 双人聊天室 - 小的userId
        /// </summary>
        [ProtoField(3, Rule = ProtoFieldRule.Optional)]
        [FastBuff.FbField(3, Rule = FastBuff.FbFieldRule.Optional)]
        public ulong? UserId1;

        /// <summary>
        /// 双人聊天室 - 大的userId
        /// </summary>
        [ProtoField(4, Rule = ProtoFieldRule.Optional)]
        [FastBuff.FbField(4, Rule = FastBuff.FbFieldRule.Optional)]
        public ulong? UserId2;

        /// <summary>
        /// 幸运星编队聊天室
        /// </summary>
        [ProtoField(5, Rule = ProtoFieldRule.Optional)]
        [FastBuff.FbField(5, Rule = FastBuff.FbFieldRule.Optional)]
        public LobbyTeamUid LobbyTeamUid;

        /// <summary>
        /// 自己的聊天室
        /// </summary>
        [ProtoField(7, Rule = ProtoFieldRule.Optional)]
        [FastBuff.FbField(7, Rule = FastBuff.FbFieldRule.Optional)]
        public ulong? UserId;

        /// <summary>
        /// 世界聊天室
        /// </summary>
        [ProtoField(8, Rule = ProtoFieldRule.Optional)]
        [FastBuff.FbField(8, Rule = FastBuff.FbFieldRule.Optional)]
        public uint? ChannelId;

        public static ChatRoomUid CreateBattle(ulong battleRoomId)
        {
            var uid = new ChatRoomUid();
            uid.Type = ChatRoomType.Battle;
            uid.BattleRoomId = battleRoomId;
            return uid;
        }

        /// <summary>
        /// Equal ids are rejected, and the smaller id always lands in UserId1: CreateContact(7, 3)
        /// and CreateContact(3, 7) give the same uid, shown as Contact-3-7.
        /// </summary>
        public static ChatRoomUid CreateContact(ulong user1, ulong user2)
        {
            if (user1 == user2)
                throw new ArgumentException("userId should not be same");

            if (user2 < user1)
            {
                var temp = user1;
                user1 = user2;
                user2 = temp;
            }

            var uid = new ChatRoomUid();
            uid.Type = ChatRoomType.Contact;
            uid.UserId1 = user1;
            uid.UserId2 = user2;
            return uid;
        }

        public static ChatRoomUid CreateLobbyTeam(LobbyTeamUid lobbyTeamUid)
        {
            var room = new ChatRoomUid();
            room.Type = ChatRoomType.LobbyTeam;
            room.LobbyTeamUid = lobbyTeamUid;
            return room;
        }

        public static ChatRoomUid CreateSystem(ulong userId)
        {
            var uid = new ChatRoomUid();
            uid.Type = ChatRoomType.System;
            uid.UserId = userId;
            return uid;
        }

        public static ChatRoomUid CreateWorld(uint channelId)
        {
            var uid = new ChatRoomUid();
            uid.Type = ChatRoomType.World;
            uid.ChannelId = channelId;
            return uid;
        }

        /// <summary>
        /// Produces the text Parse reads back. A type outside the five handled throws
        /// NotSupportedException here, as it also does in Equals and GetHashCode.
        /// </summary>
        public override string ToString()
        {
            switch (Type)
            {
                case ChatRoomType.Battle:
                    return $"{Type}-{BattleRoomId}";
                case ChatRoomType.Contact:
                    return $"{Type}-{UserId1}-{UserId2}";
                case ChatRoomType.LobbyTeam:
                    return $"{Type}-{LobbyTeamUid}";
                case ChatRoomType.System:
                    return $"{Type}-{UserId}";
                case ChatRoomType.World:
                    return $"{Type}-{ChannelId}";
                default:
                    throw new NotSupportedException(Type.ToString());
            }
        }

        /// <summary>
        /// Returns UserId2 when given UserId1 and UserId1 for any other id, so room 3-7 maps 3 to
        /// 7, 7 to 3, and a non-member 9 to 3.
        /// </summary>
        public ulong GetAnotherContactUserId(ulong userId)
        {
            if (Type != ChatRoomType.Contact)
                throw new ArgumentException("Not a contact chat room");

            return UserId1 == userId ? UserId2.Value : UserId1.Value;
        }

        public static ChatRoomUid Parse(string value)
        {
            // The whole remainder after the first '-' goes to the type's parser, so Contact and
            // LobbyTeam values may contain further dashes.
            var parts = value.Split(Splitter, 2);
            if (parts.Length != 2)
                throw new ArgumentException("Illegal ChatRoomUid");

            // Enum.Parse matches the type name case-sensitively and throws on an unknown name.
            var type = (ChatRoomType)Enum.Parse(typeof(ChatRoomType), parts[0]);
            switch (type)
            {
                case ChatRoomType.Battle:
                {
                    var battleRoomId = ulong.Parse(parts[1]);
                    return CreateBattle(battleRoomId);
                }
                case ChatRoomType.Contact:
                {
                    // The remainder is split again into the two ids. Going through CreateContact
                    // re-sorts them and rejects equal ids.
                    var users = parts[1].Split(Splitter, 2);
                    var user1 = ulong.Parse(users[0]);
                    var user2 = ulong.Parse(users[1]);

                    return CreateContact(user1, user2);
                }
                case ChatRoomType.LobbyTeam:
                {
                    var teamUid = LobbyTeamUid.Parse(parts[1]);
                    return CreateLobbyTeam(teamUid);
                }
                case ChatRoomType.System:
                {
                    var userId = ulong.Parse(parts[1]);
                    return CreateSystem(userId);
                }
                case ChatRoomType.World:
                {
                    var channelId = uint.Parse(parts[1]);
                    return CreateWorld(channelId);
                }
                default:
                    throw new NotSupportedException(type.ToString());
            }
        }

        #region Equals

        public bool Equals(ChatRoomUid other)
        {
            // Uids of different types are never equal, even when the same number sits in different
            // fields.
            if (other == null || other.Type != Type)
                return false;

            switch (Type)
            {
                case ChatRoomType.Battle:
                    return other.BattleRoomId == BattleRoomId;
                case ChatRoomType.Contact:
                    return other.UserId1 == UserId1 && other.UserId2 == UserId2;
                case ChatRoomType.LobbyTeam:
                    return other.LobbyTeamUid == LobbyTeamUid;
                case ChatRoomType.System:
                    return other.UserId == UserId;
                case ChatRoomType.World:
                    return other.ChannelId == ChannelId;
                default:
                    throw new NotSupportedException(Type.ToString());
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is ChatRoomUid)
                return Equals((ChatRoomUid)obj);

            return false;
        }

        public override int GetHashCode()
        {
            // Each case combines the type hash with the same field Equals compares, so equal uids
            // hash alike. XOR makes the Contact hash independent of which id comes first.
            var x = Type.GetHashCode();
            switch (Type)
            {
                case ChatRoomType.Battle:
                    return x ^ BattleRoomId.GetHashCode();
                case ChatRoomType.Contact:
                    return x ^ UserId1.GetHashCode() ^ UserId2.GetHashCode();
                case ChatRoomType.LobbyTeam:
                    return x ^ LobbyTeamUid.GetHashCode();
                case ChatRoomType.System:
                    return x ^ UserId.GetHashCode();
                case ChatRoomType.World:
                    return x ^ ChannelId.GetHashCode();
                default:
                    throw new NotSupportedException(Type.ToString());
            }
        }

        /// <summary>
        /// Two nulls are equal; a null and a non-null are not, whichever side is null.
        /// </summary>
        public static bool operator ==(ChatRoomUid x, ChatRoomUid y)
        {
            if (x is null && y is null)
                return true;

            return x?.Equals(y) == true;
        }

        /// <summary>
        /// Always the exact negation of ==, including for nulls.
        /// </summary>
        public static bool operator !=(ChatRoomUid x, ChatRoomUid y)
        {
            if (x is null && y is null)
                return false;

            return x?.Equals(y) != true;
        }

        #endregion
    }
}
