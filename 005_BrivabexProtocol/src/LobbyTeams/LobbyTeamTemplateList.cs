/*
 * Holds the XML list of team templates for DataConfigContainer. GetElements hands back the Teams
 * array itself, including when it is null.
 */
using System.Collections.Generic;
using static Brivabex.Protocol.DataConfig;
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Brivabex.Protocol.Lobbies;

namespace Brivabex.Protocol.LobbyTeams
{
	/// <summary>
	/// 战队模板列表
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class LobbyTeamTemplateList : DataConfigContainer<LobbyType, LobbyTeamTemplate>
	{
		[XmlElement("Team")]
		[ProtoField(1)]
		[FbField(1)]
		public LobbyTeamTemplate[] Teams;

		public override IEnumerable<LobbyTeamTemplate> GetElements()
		{
			return Teams;
		}
	}
}
