/*
 * Converts result and preference enums between protocol areas. Most conversions match members by
 * name through Enum.Parse. AsSkin and the lobby AsBattle first handle specific members explicitly,
 * and AsEnum supplies a fallback when no name matches.
 */
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Lobbies;

namespace Brivabex.Protocol.Messages
{
    /// <summary>
    /// 为了兼容已实现的版本，增加了一些扩展方法
    /// </summary>
    public static class MessageExtensions
    {
        public static CharacterSkinBoughtEvent.Result AsSkin(this ItemDecreasedEvent.Result result)
        {
            // The value and the case labels are both cast to int for the comparison. Only
            // InvalidItemTemplateId and NotEnoughItemAmount are mapped, and any other value
            // reaches the throw below, whose message is the value's name.
            switch ((int) result)
            {
                case (int) ItemDecreasedEvent.Result.InvalidItemTemplateId:
                    return CharacterSkinBoughtEvent.Result.InvalidFragmentTemplateId;
                case (int) ItemDecreasedEvent.Result.NotEnoughItemAmount:
                    return CharacterSkinBoughtEvent.Result.NotEnoughFragment;
            }

            throw new System.NotSupportedException(result.ToString());
        }
        
        public static LobbyTeamJoinedEvent.Result AsBattle(this LobbyWorldInvitationAcceptedEvent.Result result)
        {
            switch ((int) result)
            {
                // TeamMemberAlreadyAdded is mapped explicitly to AlreadyJoined. Other values are
                // matched by name, and AcceptLobbyWorldInvitationFailure is used when no name
                // matches.
                case (int) LobbyWorldInvitationAcceptedEvent.Result.TeamMemberAlreadyAdded:
                    return LobbyTeamJoinedEvent.Result.AlreadyJoined;
            }
            return result.AsEnum(LobbyTeamJoinedEvent.Result.AcceptLobbyWorldInvitationFailure);
        }

        public static BattlePlayerLikedEvent.Result AsBattle(this BattleRoomPlayerLikeAddedEvent.Result result)
        {
            return result.AsEnum(BattlePlayerLikedEvent.Result.BattleNotFind);
        }

        public static BattleTeamId AsTeamId(this BattleTeamPref teamPref)
        {
            // Enum.Parse matches names case-sensitively and throws ArgumentException when the name
            // is missing from the target enum. None of these four team and character conversions
            // catches that exception.
            return (BattleTeamId) System.Enum.Parse(typeof(BattleTeamId), teamPref.ToString());
        }
        
        public static BattleTeamPref AsTeamPref(this BattleTeamId teamId)
        {
            return (BattleTeamPref) System.Enum.Parse(typeof(BattleTeamPref), teamId.ToString());
        }

        public static Characters.CharacterRole AsCharacterRole(this BattleCharacterPref characterPref)
        {
            return (Characters.CharacterRole) System.Enum.Parse(typeof(Characters.CharacterRole), characterPref.ToString());
        }
        
        public static BattleCharacterPref AsCharacterPref(this Characters.CharacterRole characterRole)
        {
            return (BattleCharacterPref) System.Enum.Parse(typeof(BattleCharacterPref), characterRole.ToString());
        }
        
        public static T2 AsEnum<T1, T2>(this T1 value, T2 defaultValue)
            where T1: struct
            where T2: struct
        {
            try
            {
                // A value with no name in T1 prints as digits, and Enum.Parse accepts digits as a
                // number. Such a value therefore passes through numerically instead of taking
                // defaultValue. Only ArgumentException is caught.
                return (T2) System.Enum.Parse(typeof(T2), value.ToString());
            }
            catch (System.ArgumentException)
            {
                return defaultValue;
            }
        }
    }
}
