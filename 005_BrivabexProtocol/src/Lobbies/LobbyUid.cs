/*
 * Identifies a lobby by its type and numeric id, with a text form built by ToString and read back
 * by Parse. Value equality over both fields drives Equals, GetHashCode and both operators.
 * BattleEntry maps the lobby type to a battle entry kind.
 */
using System;
using Brivabex.Protocol.Battle;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Lobbies
{
    [ProtoMessage]
    [FbMessage]
    public class LobbyUid : IEquatable<LobbyUid>
    {
        [ProtoField(1)]
        [FbField(1)]
        public LobbyType LobbyType;

        [ProtoField(2)]
        [FbField(2)]
        public uint LobbyId;

        public LobbyUid(LobbyType lobbyType, uint id){
            LobbyType = lobbyType;
            LobbyId = id;
        }

        public LobbyUid() {}
        public override string ToString()
        {
            return $"Lobby-{LobbyType}-{LobbyId}";
        }

        public static LobbyUid Parse(string value){
            // The first part is not checked, e.g. "Lobby-LadderMatch-7" gives LadderMatch with id
            // 7; any extra hyphen makes the count wrong and throws.
            var values = value.Split('-');
            if (values.Length != 3)
                throw new ArgumentException("Illegal LobbyUid");

            return new LobbyUid((LobbyType)Enum.Parse(typeof(LobbyType), values[1]), uint.Parse(values[2]));
        }

        public BattleEntry BattleEntry
        {
            get
            {
                switch (LobbyType)
                {
                    // Ladder matches share the freestyle battle entry; types not listed here
                    // throw.
                    case LobbyType.LadderMatch:
                    case LobbyType.FreestyleMatch:
                        return BattleEntry.FreestyleMatch;
                    case LobbyType.LadderTournament:
                        return BattleEntry.LadderTournament;
                    default:
                        throw new NotSupportedException(LobbyType.ToString());
                }
            }
        }

        public bool Equals(LobbyUid other){
            return !ReferenceEquals(other, null) && LobbyType == other.LobbyType
                && LobbyId == other.LobbyId;
        }

        public override bool Equals(object obj){
            return obj is LobbyUid && Equals((LobbyUid) obj);
        }

        public override int GetHashCode(){
            // XOR of both field hashes, so equal pairs hash equally.
            return LobbyType.GetHashCode() ^ LobbyId.GetHashCode();
        }

        public static bool operator ==(LobbyUid x, LobbyUid y){
            // A null left side equals only a null right side; Equals rejects a null right side.
            if (ReferenceEquals(x, null) && ReferenceEquals(y, null)) return true;
            return !ReferenceEquals(x, null) && x.Equals(y);
        }

        public static bool operator !=(LobbyUid x, LobbyUid y){
            if (ReferenceEquals(x, null) && ReferenceEquals(y, null)) return false;
            return ReferenceEquals(x, null) || !x.Equals(y);
        }
    }
}
