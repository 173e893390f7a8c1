/*
 * Event args for an opened treasure, linking the treasure, the opener and the created pickable
 * item by entity id. XmlAttribute makes XmlSerializer write each id as an attribute.
 */
using System.Xml.Serialization;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	[ProtoMessage]
	[FbMessage]
	public class TreasureOpenedEvent : Event.IArgs
	{
		/// <summary>
		/// 宝箱实体ID
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		[XmlAttribute]
		public uint TreasureEntityId;

		/// <summary>
		/// 开启者实体ID
		/// </summary>
		[ProtoField(2)]
		[FbField(2)]
		[XmlAttribute]
		public uint OpenerEntityId;

		/// <summary>
		/// 道具实体ID
		/// </summary>
		[ProtoField(3)]
		[FbField(3)]
		[XmlAttribute]
		public uint PickableItemEntityId;
	}
}
