/*
 * Describes gameplay modes as configuration that is read from XML and serialized as messages. Each
 * mode lists rooms by size. Each room lists teams, and each team has cat and mouse counts and a
 * score cap. Validate methods reject undefined enums, empty lists and zero values. Lookup helpers
 * find a room by size or a team by ID, and sum character counts across teams.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Characters;
using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 玩法配置模板。
    /// </summary>
    [ProtoMessage, FbMessage]
    public sealed class GameplayTemplate : IConfg
    {
        /// <summary>
        /// 玩法类型。
        /// </summary>
        [ProtoField(1), FbField(1)]
        [XmlAttribute]
        public BattleGameplay Id;

        /// <summary>
        /// 玩法支持的房间列表。
        /// </summary>
        [ProtoField(2), FbField(2)]
        [XmlElement("Room")]
        public Room[] Rooms;

        /// <summary>
        /// 解锁等级。
        /// </summary>
        [ProtoField(3), FbField(3)]
        [XmlAttribute]
        public uint UnlockLevel = 1u;

        /// <summary>
        /// Checks only this object's own fields. Room and Team implement Validate explicitly, so
        /// they run only when called through IConfg.
        /// </summary>
        public void Validate()
        {
            Id.ValidateIsDefined();
            Rooms.ValidateNotEmpty("房间");
            UnlockLevel.ValidateNotZero("解锁等级");
        }

        /// <summary>
        /// 查找指定大小的房间配置。
        /// </summary>
        /// <param name="roomSize">房间大小。</param>
        /// <returns>返回找到的房间对象，如果找不到则返回null。</returns>
        public Room FindRoom(BattleRoomSize roomSize)
        {
            // Returns the first room of that size, or null. Array.Find throws
            // ArgumentNullException if Rooms was never set.
            return Array.Find(Rooms, r => r.Size == roomSize);
        }

        /// <summary>
        /// 房间配置。
        /// </summary>
        [ProtoMessage, FbMessage]
        public class Room : IConfg
        {
            /// <summary>
            /// 房间大小。
            /// </summary>
            [ProtoField(1), FbField(1)]
            [XmlAttribute]
            public BattleRoomSize Size;

            /// <summary>
            /// 阵营列表。
            /// </summary>
            [ProtoField(2), FbField(2)]
            [XmlElement("Team")]
            public Team[] Teams;

            /// <summary>
            /// Implemented explicitly, so it runs only when called through IConfg.
            /// </summary>
            void IConfg.Validate()
            {
                Size.ValidateIsDefined("房间大小");
                Teams.ValidateNotEmpty("队伍");
            }

            /// <summary>
            /// 查找指定阵营配置。
            /// </summary>
            /// <param name="teamId">阵营ID。</param>
            /// <returns>返回找到的阵营，或者null。</returns>
            public Team FindTeam(BattleTeamId teamId)
            {
                // Returns the first team with that ID, or null. Array.Find throws
                // ArgumentNullException when Teams is null.
                return Array.Find(Teams, t => t.Id == teamId);
            }

            /// <summary>
            /// 总玩家数。
            /// </summary>
            public uint TotalPlayerCount
            {
                get
                {
                    // Adds the cats and mice of every team: a team with 1 cat and 4 mice and one
                    // with 0 cats and 5 mice give 10.
                    return (uint)(Teams.Sum(t => t.CatCount + t.MouseCount));
                }
            }

            /// <summary>
            /// 总猫数量。
            /// </summary>
            public uint TotalCatCount
            {
                get
                {
                    return (uint)(Teams.Sum(t => t.CatCount));
                }
            }

            /// <summary>
            /// 总老鼠数量。
            /// </summary>
            public uint TotalMouseCount
            {
                get
                {
                    return (uint)(Teams.Sum(t => t.MouseCount));
                }
            }
        }

        /// <summary>
        /// 阵营配置。
        /// </summary>
        [ProtoMessage, FbMessage]
        public class Team : IConfg
        {
            /// <summary>
            /// 阵营ID。
            /// </summary>
            [ProtoField(1), FbField(1)]
            [XmlAttribute]
            public BattleTeamId Id;

            /// <summary>
            /// 猫的数量。
            /// </summary>
            [ProtoField(2), FbField(2)]
            [XmlAttribute]
            public uint CatCount;

            /// <summary>
            /// 老鼠的数量。
            /// </summary>
            [ProtoField(3), FbField(3)]
            [XmlAttribute]
            public uint MouseCount;

            /// <summary>
            /// 最大得分。
            /// </summary>
            [ProtoField(4), FbField(4)]
            [XmlAttribute]
            public uint MaxScore;

            /// <summary>
            /// 是否启用敌方全部死亡即获胜。
            /// </summary>
            [ProtoField(5), FbField(5)]
            [XmlAttribute]
            public bool EnableEnemyDeathWin = false;

            /// <summary>
            /// Counts are not checked here, so a team may have zero cats and zero mice.
            /// </summary>
            void IConfg.Validate()
            {
                Id.ValidateIsDefined("ID");
                MaxScore.ValidateNotZero("最大得分");
            }

            /// <summary>
            /// 根据角色类型获取对应数量。
            /// </summary>
            /// <param name="character">角色。</param>
            /// <returns>返回对应的数量。</returns>
            public uint GetCharacterCount(CharacterRole character)
            {
                // Only Cat and Mouse map to counts; any other role throws NotSupportedException
                // carrying the role name.
                switch (character)
                {
                    case CharacterRole.Cat:
                        return CatCount;
                    case CharacterRole.Mouse:
                        return MouseCount;
                    default:
                        throw new NotSupportedException(character.ToString());
                }
            }

            /// <summary>
            /// 总角色数。
            /// </summary>
            public uint TotalCharacterCount
            {
                // Counts this team only; Room.TotalPlayerCount covers all teams.
                get { return CatCount + MouseCount; }
            }
        }
    }
}
