/*
 * Message naming the target ids that received one buff template from an area buff skill.
 */
using System.Collections.Generic;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle {
	/// <summary>
	/// AoE Buff 添加事件。
	/// </summary>
	[FbMessage]
	[ProtoMessage]
	public class AoeBuffsAddedEvent : Event.IArgs {
		[FbField(1), ProtoField(1)] public string BuffTemplateId;
		[FbField(2), ProtoField(2)] public List<uint> Targets = new();
	}
}
