/*
 * Component snapshot args for an idle treasure, holding only RefreshTime as field 1.
 */
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	[ProtoMessage]
	[FbMessage]
	public class TreasureIdleSnapshot : ComponentSnapshot.IArgs
	{
		/// <summary>
		/// 刷新时间
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		public uint RefreshTime;
	}
}
