/*
 * Holds the serializable setup for one battle scene, split across partial declarations, and offers
 * validation plus lookups of player and team settings by id. Validate relies on extension checks
 * for the enum and emptiness rules.
 */
using ProtoSharp;
using FastBuff;
using System;
using System.Runtime.CompilerServices;
using Brivabex.Protocol.Utils;

namespace Brivabex.Protocol.Battle
{
	[ProtoMessage, FbMessage]
	public partial class BattleSceneSettings : SimulatorObject.ISettings, DataConfig.IConfg
	{
		[ProtoField(1), FbField(1)] public BattleEntry BattleEntry = BattleEntry.FreestyleMatch;
		[ProtoField(2), FbField(2)] public BattleGameplay BattleGameplay = BattleGameplay.Cheese;
		[ProtoField(3), FbField(3)] public BattleRoomSize BattleRoomSize = BattleRoomSize.Small;
		[ProtoField(4), FbField(4)] public BattleFlags BattleFlags;
		[ProtoField(5), FbField(5)] public string SceneName;
		[ProtoField(6, Rule = ProtoFieldRule.None), FbField(6, Rule = FbFieldRule.Optional)] public PlayerSettings[] Players;
		[ProtoField(7), FbField(7)] public float SkillCooldownDurationDiscountRate = 0;
		[ProtoField(8), FbField(8)] public bool EnableCharacterAI = true; //启用角色AI
		[ProtoField(9, Rule = ProtoFieldRule.None), FbField(9, Rule = FbFieldRule.Optional)] public uint? TutorialChapterId;

		public void Validate()
		{
			BattleEntry.ValidateIsDefined("入口");
			BattleGameplay.ValidateIsDefined("玩法");
			BattleRoomSize.ValidateIsDefined("房间大小");
			SceneName.ValidateNotEmpty("场景名称");
			// Players may be null, and the null-conditional then skips its check entirely.
			Players?.ValidateNotEmpty("玩家信息");
			// A null or zero-length Teams array skips validation.
			if (Teams != null && Teams.Length > 0) { Teams.ValidateNotEmpty("队伍信息"); }
		}

		public PlayerSettings FindPlayerSettings(ulong userId)
		{
			if (Players == null) return null;
			// Array.Find returns the first element whose UserId matches, or null when none does.
			return Array.Find(Players, p => p.UserId == userId);
		}

		public TeamSettings FindTeamSettings(BattleTeamId teamId)
		{
			if (Teams == null) return null;
			return Array.Find(Teams, p => p.TeamId == teamId);
		}

		/// <summary>
		/// True when the character selection time, declared in another partial part, is zero.
		/// </summary>
		public bool AutoChooseCharacter => ChooseCharacterDuration == 0;
	}

}
