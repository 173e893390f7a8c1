/*
 * Runs an area buff skill. When it starts on the server, each configured buff goes to every
 * character in a circle around the caster that can still take buffs. One AoeBuffsAddedEvent per
 * buff records who got it. The skill then goes straight to cooldown, or holds a releasing state
 * that OnUpdate ends once its stop time passes. OnEventApplied turns applied events back into the
 * OnAoeBuffsAdded callback, with resolved characters and the matching buff entry.
 */
using System.Collections.Generic;
using System.Linq;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Protocol.Battle {
	/// <summary>
	/// <b>添加 AoE Buff</b>
	/// <para>1. 为一团范围内 N 个目标添加 M 个Buff</para>
	/// </summary>
	public class AddAoeBuffs : Skill {
		public delegate void AoeBuffsAddedEventHandler(AddAoeBuffs sender, IEnumerable<Character> targets, AddAoeBuffsTemplate.Buff buff);

		public event AoeBuffsAddedEventHandler OnAoeBuffsAdded;

		private AddAoeBuffsTemplate m_template;

		protected override void OnInitialize() {
			base.OnInitialize();
			m_template = (AddAoeBuffsTemplate)SkillTemplate;
			IsUpdateEnabled = true;
		}

		protected override void OnSkillStarted(UseSkillCommand command) {
			if (IsServer) {
				foreach (var buff in m_template.Buffs) {
					var e = new AoeBuffsAddedEvent {
						BuffTemplateId = buff.BuffTemplateId
					};
					// Targets are queried separately for each buff, because every entry has its
					// own radius, team and role filter; blocking characters are excluded.
					foreach (var target in QueryTargets(buff)) {
						if (!target.BuffManager.CanAddBuff()) {
							continue;
						}
						target.BuffManager.ApplyBuffAddedEvent(buff.BuffTemplateId, Id.Value, Simulator.Time + buff.BuffDuration);
						e.Targets.Add(target.Id);
					}
					// A buff that reached nobody produces no event, so listeners are never called
					// with an empty target list.
					if (e.Targets.Count > 0)
						ApplyEvent(e);
				}
				if (m_template.ReleaseDuration == 0) {
					ApplyCooldownStartedEvent();
				}
				else {
					ApplySkillReleasingStartedEvent(m_template.ReleaseDuration);
				}
			}
		}

		protected override void OnUpdate() {
			base.OnUpdate();
			if (IsServer) {
				switch (State) {
					case SkillReleasingSnapshot s:
						// The strict comparison ends the releasing state only on the first tick
						// after StopTime.
						if (Simulator.Time > s.StopTime)
							ApplyCooldownStartedEvent();
						break;
				}
			}
		}

		protected override void OnEventApplied(Event.IArgs args) {
			switch (State) {
				case SkillIdleSnapshot s:
					switch (args) {
						case AoeBuffsAddedEvent e:
							// Every event's BuffTemplateId must match a configured buff, or First
							// throws. Characters are looked up lazily as the sequence is read, and
							// an id that is not found yields null.
							OnAoeBuffsAdded?.Invoke(this, e.Targets.Select(id => Scene.FindEntity<Character>(id)),
									m_template.Buffs.First(b => b.BuffTemplateId == e.BuffTemplateId));
							return;
					}
					break;
			}
			base.OnEventApplied(args);
		}

		/// <summary>
		/// Returns true as soon as any single buff entry would hit at least one character.
		/// </summary>
		internal bool HasAnyTargets() {
			foreach (var buff in m_template.Buffs) {
				if (QueryTargets(buff).Any()) {
					return true;
				}
			}
			return false;
		}

		internal IEnumerable<Character> QueryTargets(AddAoeBuffsTemplate.Buff buff) {
			return Scene.QueryCharactersInCircle(
					Character,
					Transform.Position,
					buff.QueryRadius,
					buff.QueryTargetTeam,
					buff.QueryTargetRole,
					TargetStatusFilter.ExceptBlocking
			);
		}

	}
}
