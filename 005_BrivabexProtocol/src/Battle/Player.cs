/*
 * Sets up a battle participant as an entity. On initialization it caches the PlayerSettings,
 * resolves the player's team and attaches the connection, character, score and AI components, then
 * starts the AI only on the server. Player's read-only properties forward to the cached settings.
 * PlayerComponent lets any component on a Player reach those properties and its sibling components
 * through the owning entity.
 */
using System.Collections.Generic;
using Brivabex.Protocol.Battle.AI;
using Brivabex.Protocol.Characters;

namespace Brivabex.Protocol.Battle
{
	public sealed class Player : BattleEntity
	{
		private PlayerSettings m_settings;

		/// <summary>
		/// Must run before any settings-backed property is read, because those properties
		/// dereference m_settings; the cast throws if the entity was given a settings object that
		/// is not a PlayerSettings.
		/// </summary>
		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_settings = (PlayerSettings)Settings;

			// Indexing the first entry requires AvailableCharacters to hold at least one
			// character, otherwise initialization throws here before the team or any component is
			// set up.
			var character = m_settings.AvailableCharacters[0];
			var templateCharacter = DataConfig.Characters.FindElement(character.TemplateId);
			var isCat = templateCharacter.Role == CharacterRole.Cat;

			Team = GameManager.FindTeam(m_settings.TeamId);

			ConnectionManager = AddComponent<ConnectionManager>();
			CharacterManager = AddComponent<CharacterManager>();
			ScoreManager = AddComponent<ScoreManager>();
			AI = AddComponent<StatedPlayerAI>();

			// Only the server starts the AI; elsewhere the StatedPlayerAI component is still added
			// but left idle by this method.
			if(IsServer)
			{
				AI.StartAI();
			}
		}

		public ulong UserId { get { return m_settings.UserId; } }
		public string UserDisplayName { get { return m_settings.UserDisplayName; } }
		public uint Level{ get{ return m_settings.Level; } }
		/// <summary>
		/// True when this player's user id matches the simulator's local user id, so at most one
		/// player per user id counts as local.
		/// </summary>
		public bool IsLocalPlayer { get { return UserId == Simulator.LocalUserId; } }
		public Team Team { get; private set; }
		public IList<PlayerSettings.Character> AvailableCharacters{ get { return m_settings.AvailableCharacters; } }
		public string DefaultCharacterTemplateId { get { return m_settings.DefaultCharacterTemplateId; } }
		public bool IsAI { get { return m_settings.IsAI; } }
		public string AIAgentTemplateId { get { return m_settings.AIAgentTemplateId; } }
		public uint DefaultRunePageIndex { get { return m_settings.DefaultRunePageIndex; } }
		public IList<PlayerSettings.RunePage> RunePages { get { return m_settings.RunePages; } }

		public CharacterManager CharacterManager { get; private set; }
		public ScoreManager ScoreManager { get; private set; }
		public ConnectionManager ConnectionManager { get; private set; }
		public StatedPlayerAI AI { get; private set; }
	}

	public abstract class PlayerComponent : BattleComponent
	{
		/// <summary>
		/// The cast throws if the component is attached to an entity that is not a Player; the
		/// component shortcuts below return null until the owner's OnInitialize has assigned them.
		/// </summary>
		public Player Player { get { return (Player)Entity; } }
		public ulong UserId { get{ return Player.UserId; } }
		public string UserDisplayName { get{ return Player.UserDisplayName; } }
		public bool IsLocalPlayer { get { return Player.IsLocalPlayer; } }
		public bool IsAI { get { return Player.IsAI; } }
		public Team Team { get { return Player.Team; } }
		public ConnectionManager ConnectionManager { get { return Player.ConnectionManager; } }
		public CharacterManager CharacterManager { get { return Player.CharacterManager; } }
		public ScoreManager ScoreManager { get { return Player.ScoreManager; } }
		public StatedPlayerAI AI { get { return Player.AI; } }
	}
}
