/*
 * A request for world rankings of a given WorldRankingType and WorldRankingTime. TopCount, a uint,
 * says how many leading entries to return.
 */
using System;
using ProtoSharp;
using FastBuff;
using System.Xml.Serialization;
using Dvm;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol.Rankings;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Messages
{
	/// <summary>
	/// 查询世界排名
	/// 
	/// 注意：只查询处于排行榜前段的成绩。
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class QueryTopWorldRankings : Dvm.Message
	{
		public static Dvm.Message.MetaInfo s_metaInfo = null;
		protected override Dvm.Message.MetaInfo Meta { get { return s_metaInfo; } }

		[ProtoField(1)]
		[FbField(1)]
		public WorldRankingType Type;

		[ProtoField(2)]
		[FbField(2)]
		public WorldRankingTime Time;

		/// <summary>
		/// 查询多少
		/// </summary>
		[ProtoField(3)]
		[FbField(3)]
		public uint TopCount;
	}
}
