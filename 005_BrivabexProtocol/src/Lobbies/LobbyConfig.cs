/*
 * Holds the lobby settings: lobby templates, the freestyle and ladder matchmaker configs, team
 * templates and three timing values, each tagged with matching ProtoSharp and FastBuff field
 * numbers, with the timings also stored as XML attributes. Validate checks that every reference
 * field is non-null and every timing is non-zero.
 */
namespace Brivabex.Protocol.Lobbies
{
    using Brivabex.Protocol.LobbyTeams;
    using Brivabex.Protocol.Utils;
using static Brivabex.Protocol.DataConfig;
    using FastBuff;
    using ProtoSharp;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;

    [ProtoMessage, FbMessage]
    public class LobbyConfig : IConfg
    {
        [ProtoField(1), FbField(1)]
        public LobbyTemplateList Lobbies;
        [ProtoField(2), FbField(2)]
        public MatchMakerConfig FreestyleMatchMaker;
        [ProtoField(3), FbField(3)]
        public MatchMakerConfig LadderMatchMaker;
        /// <summary>
        /// The tag is hex 0x13 (19) for both formats, so ProtoField and FbField numbering stay
        /// identical here as for every other field.
        /// </summary>
        [ProtoField(0x13), FbField(0x13)]
        public LobbyTeamTemplateList LobbyTeams;
        [XmlAttribute, ProtoField(12), FbField(12)]
        public uint ApplicationExpirationSeconds = 600;
        [XmlAttribute, ProtoField(13), FbField(13)]
        public uint MatchExpirationSeconds = 600;
        [XmlAttribute, ProtoField(14), FbField(14)]
        public uint CreateMatchIntervalSeconds = 5;

        public void Validate()
        {
            this.Lobbies.ValidateNotNull<LobbyTemplateList>("大厅");
            this.ApplicationExpirationSeconds.ValidateNotZero("报名过期时间（秒）");
            this.MatchExpirationSeconds.ValidateNotZero("匹配过期时间（秒）");
            this.CreateMatchIntervalSeconds.ValidateNotZero("创建房间的间隔时间（秒）");
            this.FreestyleMatchMaker.ValidateNotNull<MatchMakerConfig>("自由赛的匹配规则");
            this.LadderMatchMaker.ValidateNotNull<MatchMakerConfig>("天梯赛的匹配规则");
            this.LobbyTeams.ValidateNotNull<LobbyTeamTemplateList>("队伍");
        }
    }
}
