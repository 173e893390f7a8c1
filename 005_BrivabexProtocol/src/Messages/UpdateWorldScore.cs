/*
 * Sends a user's new world scores as a list tagged with that user's id.
 */
using ProtoSharp;
using System.Collections.Generic;
using FastBuff;
using Brivabex.Protocol;
using Brivabex.Protocol.Rankings;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class UpdateWorldScore : Dvm.Message
	{
		[ProtoField(1), FbField(1)]
		public ulong UserId;
		[ProtoField(2), FbField(2)]
		public List<Brivabex.Protocol.Messages.WorldScore> WorldScores;
		/// <summary>
		/// Null until assigned, and shared by all instances through Meta.
		/// </summary>
		public static Dvm.Message.MetaInfo s_metaInfo;
		protected override Dvm.Message.MetaInfo Meta
		{
			get
			{
				return Brivabex.Protocol.Messages.UpdateWorldScore.s_metaInfo;
			}
		}
	}
}
