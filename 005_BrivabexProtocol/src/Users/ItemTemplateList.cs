/*
 * Gathers treasure and non-consumable templates into one sequence for the DataConfigContainer
 * base. In XML they are read as separate repeated Treasure and NonConsumableItem elements.
 * GetElements builds the combined list on its first call and then reuses the cached result.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Users
{
	/// <summary>
    /// 道具项模板列表
	/// </summary>
    [ProtoMessage]
    [FbMessage]
    public class ItemTemplateList : DataConfigContainer<string, ItemTemplate>
    {
		/// <summary>
		/// 宝箱项
		/// </summary>
		[ProtoField(1, Rule = ProtoFieldRule.Repeated)]
		[FbField(1, Rule = FastBuff.FbFieldRule.Repeated)]
        [XmlElement("Treasure")]
		public TreasureTemplate[] Treasures;
		
		/// <summary>
		/// 非消耗品项
		/// </summary>
		[ProtoField(2, Rule = ProtoFieldRule.Repeated)]
		[FbField(2, Rule = FastBuff.FbFieldRule.Repeated)]
        [XmlElement("NonConsumableItem")]
		public NonConsumableItemTemplate[] NonConsumableItems;
		
		/// <summary>
		/// Filled on the first GetElements call. It is not rebuilt if Treasures or
		/// NonConsumableItems are replaced afterwards.
		/// </summary>
		private List<ItemTemplate> m_items;

		/// <summary>
		/// 获取所有道具模板项
		/// </summary>
		public override IEnumerable<ItemTemplate> GetElements()
		{
			if (m_items == null)
			{
				m_items = new List<ItemTemplate>();
				// Treasures go before non-consumables. With 2 treasures and 1 non-consumable, the
				// order is T1, T2, N1.
				MergeElements(m_items,Treasures);
				MergeElements(m_items, NonConsumableItems);
			}
			
			return m_items;
		}
		
		/// <summary>
		/// MergeElements
		/// </summary>
		private static void MergeElements<T>(List<ItemTemplate> list, T[] elements) where T:ItemTemplate
		{
			// A null array, meaning no elements of that kind were loaded, adds nothing instead of
			// throwing.
			if (elements != null)
			{
				foreach (var item in elements)
					list.Add(item);
			}
		}
    }
}
