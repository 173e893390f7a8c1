/*
 * Holds the per-user character list and two default template ids, kept by UserSnapshot under tag
 * 13.
 */
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Messages
{
	[ProtoMessage, FbMessage]
	public class CharactersSnapshot : Brivabex.Protocol.Messages.UserSnapshot.GameplaySnapshot
	{
		[ProtoField(1, Rule = ProtoFieldRule.None), FbField(1, Rule = FbFieldRule.None)]
		public Brivabex.Protocol.Characters.CharacterProps[] Characters;
		/// <summary>
		/// Tags 2 to 4 are unused here, and tag 5 follows tag 1.
		/// </summary>
		[ProtoField(5), FbField(5)]
		public string DefaultCatTemplateId;
		[ProtoField(6), FbField(6)]
		public string DefaultMouseTemplateId;
	}
}
