using Brivabex.Protocol.DataAdapters;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Users
{
	/// <summary>
	/// 道具属性
	/// </summary>
	[ProtoMessage]
	[FbMessage]
	public class ItemProps: IItem
	{
		/// <summary>
		/// 道具ID
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		public string Id { get; set; }

		/// <summary>
		/// 数量
		/// </summary>
		[ProtoField(2)]
		[FbField(2)]
		public uint Amount { get;  set; }
		
		/// <summary>
		/// 变化后的值
		/// </summary>
		[ProtoField(3)]
		[FbField(3)]
		public uint ValueAfterChanged { get;  set; }
	}
}
