/*
 * Adds an auto-start countdown flag and an optional team list, which may be null, to battle scene
 * settings.
 */
using ProtoSharp;
using FastBuff;
namespace Brivabex.Protocol.Battle
{
	#region BattleSceneSettings

	public partial class BattleSceneSettings
	{
		[ProtoField(14), FbField(14)] public bool AutoStartCountdown = true;

		[ProtoField(15, Rule = ProtoFieldRule.None), FbField(15, Rule = FbFieldRule.Optional)] public TeamSettings[] Teams;
	}

	#endregion
}
