/*
 * Treasure item template naming separate pickable-item weight configurations for cats and for
 * mice. Validate checks both with ValidateNotEmpty, and ChoicePickableItem makes a weighted random
 * pick of an item template.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;
using Random = Brivabex.Protocol.Battle.Random;

namespace Brivabex.Protocol.Battle
{
	[ProtoMessage]
	[FbMessage]
	public class TreasureTemplate : ItemTemplate
	{
		/// <summary>
		/// 猫可拾取道具权重配置ID
		/// </summary>
		[ProtoField(1)]
		[FbField(1)]
		[XmlAttribute]
		public string CatPickableItemWeightId;

		/// <summary>
		/// 老鼠可拾取道具权重配置ID
		/// </summary>
		[ProtoField(2)]
		[FbField(2)]
		[XmlAttribute]
		public string MousePickableItemWeightId;

		public override void Validate()
		{
			base.Validate();
			CatPickableItemWeightId.ValidateNotEmpty("猫可拾取道具权重配置");
			MousePickableItemWeightId.ValidateNotEmpty("老鼠可拾取道具权重配置");
		}

		internal string ChoicePickableItem(Random random, TreasureOperator.PickableItemWeight pickableItemWeight)
		{
			// The draw is Range's value plus one. The loop walks the items' running total and
			// picks the first item whose total reaches the draw. Weights 3 and 5 with a draw of 4
			// give totals 3 then 8, so the second item wins. If no total reaches the draw, null is
			// returned.
			var randomWeight = (uint) random.Range((float) pickableItemWeight.TotalWeight) + 1;

			uint weight = 0;
			string templateId = null;

			//依次对每个道具作权重计算
			foreach (var item in pickableItemWeight.Items)
			{
				weight += item.Weight;
				if (weight >= randomWeight)
				{
					//选中该模板
					templateId = item.TemplateId;
					break;
				}
			}

			return templateId;
		}

		/// <summary>
		/// 是否是补给，因为猫和老鼠可拾取道具权重配置ID相同，所以该宝箱属于补给，具体可以去TreasureInitializer类查看
		/// </summary>
		public bool IsSupply => CatPickableItemWeightId == MousePickableItemWeightId;
	}
}
