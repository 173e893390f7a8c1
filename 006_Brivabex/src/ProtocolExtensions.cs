/*
 * Extension helpers between protocol types, Unity types and the signed-in user's state. Vector and
 * color conversions copy components field by field, and a Vector3 loses its z. Relationship checks
 * read the contact list from AppRuntime.User.Entity, which must be set before they are called. The
 * remaining helpers normalize ladder tiers, split tier names, classify chat rooms and find lobby
 * team members.
 */
using Brivabex.App;
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Chat;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Users;
using System.Linq;
using UnityEngine;

namespace Brivabex
{
    public static class ProtocolExtensions
    {
        public static Vector2 AsUnity(this Vector2D v)
        {
            return new Vector2(v.X, v.Y);
        }

        public static Vector2D AsCm(this Vector2 v)
        {
            return new Vector2D(v.x, v.y);
        }

        public static Vector2D AsCm(this Vector3 v)
        {
            return new Vector2D(v.x, v.y);
        }

        public static UnityEngine.Color AsUnity(this ColorDesc c)
        {
            return new UnityEngine.Color(c.R, c.G, c.B, c.A);
        }

        public static ColorDesc AsCm(this UnityEngine.Color v)
        {
            return new ColorDesc
            {
                R = v.r,
                G = v.g,
                B = v.b,
                A = v.a,
            };
        }

        /// <summary>
        /// True when the player is a contact whom the user follows.
        /// </summary>
        public static bool IsFollowing(this IPlayerDetail player)
        {
            return AppRuntime.User.Entity.Contacts.FindContact(player.UserId, c => c.IsFollowing) != null;
        }

        public static bool IsFriend(this IPlayer player)
        {
            // A friend is a mutual follow, so the contact must be both following and followed; a
            // player with no contact entry gives false.
            var c = AppRuntime.User.Entity.Contacts.FindContact(player.UserId);
            if (c == null)
            {
                return false;
            }
            else
            {
                return c.IsFollowing && c.IsFollowed;
            }
        }

        public static bool IsSelf(this IPlayer player)
        {
            return player.UserId == AppRuntime.User.Entity.UserId;
        }

        public static LadderTier ResetTier(this LadderTier? tier)
        {
            // An absent tier and Level0 both map to Level1, so the result is never Level0.
            if (!tier.HasValue || tier.Value == LadderTier.Level0)
            {
                return LadderTier.Level1;
            }

            return tier.Value;
        }

        public static void GetTierInfo(this LadderTier tier, out string name, out int number)
        {
            // Splits the enum name into its text and its last character parsed as a digit; for
            // example, Level1 gives name "Level" and number 1. A name that does not end in a digit
            // makes int.Parse throw.
            var tierText = tier.ToString();
            int len = tierText.Length;
            name = tierText.Substring(0, len - 1);
            number = int.Parse(tierText.Substring(len - 1, 1));
        }

        public static bool IsMainChatRoom(this ChatRoomUid chatRoomUid)
        {
            switch (chatRoomUid.Type)
            {
                case ChatRoomType.World:
                case ChatRoomType.Faction:
                case ChatRoomType.Union:
                    return true;
                default:
                    return false;
            }
        }

        public static LobbyTeamSnapshot.TeamSlot FindMember(this BattleSnapshot.LobbyTeam team, ulong userId)
        {
            // Returns the first slot with the user id, or the default TeamSlot value if none
            // matches.
            return team.Members.FirstOrDefault(m => m.UserId == userId);
        }
    }
}
