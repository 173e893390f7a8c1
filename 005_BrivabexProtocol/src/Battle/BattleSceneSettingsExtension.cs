/*
 * Adds time limits that default from DataConfig.Battle, plus an optional perceive radius; a zero
 * ChooseCharacterDuration makes AutoChooseCharacter true.
 */
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Battle
{
	public partial class BattleSceneSettings
	{
		[ProtoField(11), FbField(11)] public uint GameTotalDuration = DataConfig.Battle.GameTotalDuration;
		[ProtoField(12), FbField(12)] public uint ChooseCharacterDuration = DataConfig.Battle.ChooseCharacterDuration;
		[ProtoField(13, Rule = ProtoFieldRule.None), FbField(13, Rule = FbFieldRule.Optional)] public float? PerceiveRadius;
	}
}
