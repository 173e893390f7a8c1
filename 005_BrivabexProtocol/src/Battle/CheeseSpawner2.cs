/*
 * Runs a cheese spawner as a three-state machine (idle, spawning, disabled), each state held as a
 * snapshot object in State. While idle, lamps add energy through ApplyEnergyChargedEvent, and
 * reaching the template's SpawnEnergy starts a spawning phase that lasts until a stop time. Only
 * the server's OnUpdate moves time-based steps forward: it spawns the batch once the stop time has
 * passed, and it re-enables a disabled spawner when no cheeses are left in the scene. Each
 * transition happens in the OnEventApplied handlers, which also raise the public events.
 * SpawnCheese places the batch on a circle around the lamp and then moves the spawner to disabled
 * with auto-enable set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
	public sealed class CheeseSpawner2 : SceneElementComponent
	{
		public delegate void CheeseSpawnedEventHandler(CheeseSpawner2 sender, CheeseLamp spawningLamp);
		public delegate void CheeseSpawner2EventHandler(CheeseSpawner2 sender);
		public delegate void EnergyChargedEventHandler(CheeseSpawner2 sender, CheeseLamp spawningLamp, uint energy);

		public event EnergyChargedEventHandler   OnEnergyCharged;
		public event CheeseSpawnedEventHandler   OnSpawnStarted;
		public event CheeseSpawnedEventHandler   OnSpawnCompleted;
		public event CheeseSpawner2EventHandler  OnDisabled;
		public event CheeseSpawner2EventHandler  OnEnabled;

		/// <summary>
		/// Keeps the lamp that is currently spawning, so SpawningLamp does not search the scene on
		/// every read.
		/// </summary>
		private CachedProperty<CheeseLamp> m_spawningLamp;
		/// <summary>
		/// A one-shot list of cheese template ids; the next SpawnCheese uses it in place of a
		/// weighted draw and then clears it.
		/// </summary>
		private List<string> m_manualCheeseList;

		protected override void OnInitialize()
		{
			base.OnInitialize();

			State           = new CheeseSpawnerIdleSnapshot();
			// The first delegate checks whether a cached value still fits the current state: it
			// must be the lamp with the snapshot's LampEntityId while spawning, and null in any
			// other state. The second delegate finds that lamp in the scene, or returns null when
			// the spawner is not spawning.
			m_spawningLamp  = new CachedProperty<CheeseLamp>(
				v  => (State is CheeseSpawner2SpawningSnapshot s) ? ((v  != null) && (v.Id.Value == s.LampEntityId)) : (v == null),
				() => (State is CheeseSpawner2SpawningSnapshot s) ? Scene.FindEntity<SceneElement, CheeseLamp>(s.LampEntityId) : null
			);
			IsUpdateEnabled = true;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			// Only the server acts on time here; on both sides the state changes through events
			// applied in OnEventApplied.
			if(IsServer)
			{
				switch(State)
				{
					case CheeseSpawner2SpawningSnapshot  s:  OnUpdate_Spawning(s); break;
					case CheeseSpawnerDisabledSnapshot   s:  OnUpdate_Disabled(s); break;
				}
			}
		}

		private void OnUpdate_Spawning(CheeseSpawner2SpawningSnapshot s)
		{
			// The comparison is strict, so the batch spawns on the first update after StopTime and
			// not on the tick that equals it.
			if(Simulator.Time > s.StopTime)
			{
				// SpawnCheese ends by applying the completion event, which moves the spawner to
				// disabled, so this branch runs at most once per spawning phase.
				SpawnCheese(SpawningLamp);
			}
		}

		public void SetManualCheeseList(List<string> manualCheeseList)
		{
			// The list reference is stored as given. SpawnCheese removes entries from it with
			// RemoveAt, so the caller's list is emptied as cheeses spawn.
			m_manualCheeseList = manualCheeseList;
		}

		public void SpawnCheese(CheeseLamp lamp, bool autoEnd = true)
		{
			var spawnCount = SpawnCheeseCount;

			List<string> cheeseIds = null;
			if(m_manualCheeseList != null)
			{
				cheeseIds          = m_manualCheeseList;
				m_manualCheeseList = null;
			}
			else
			{
				cheeseIds                                              = new List<string>();
				BattleConfig.CheeseWeight              cheeseWeightTemplate  = DataConfig.Battle.CheeseWeights.FindElement(Template.CheeseWeightTemplateId);
				uint                                   remainingCount        = spawnCount;
				// Each weighted entry adds its random count, capped by what is left. For example,
				// with 5 to spawn: 3 of the first entry leaves 2, then a roll of 4 for the second
				// is capped to 2, and the loop stops at 0.
				foreach(BattleConfig.CheeseWeight.Cheese cheese in cheeseWeightTemplate.Cheeses)
				{
					uint count = Math.Min(cheese.GetCount(Random), remainingCount);
					cheeseIds.AddRange(Enumerable.Repeat(cheese.Id, (int) count));
					remainingCount -= count;

					if(remainingCount == 0)
					{
						break;
					}
				}

				// If the weighted entries run out before the total is reached, the fallback id
				// fills the gap. For example, entries that yield only 2 of 5 add 3 fallback
				// cheeses.
				cheeseIds.AddRange(Enumerable.Repeat(cheeseWeightTemplate.Fallback, (int)remainingCount));  // Fill the left cheeses using fallback.
			}

			for(int i = 0; i < spawnCount; ++i)
			{
				// Spreads the cheeses evenly around the lamp. With 4 cheeses the angles are 0, 90,
				// 180 and 270 degrees, and (sin, -cos) gives offsets (0,-1), (1,0), (0,1) and
				// (-1,0) before SpawnRadius scales them.
				float radian = MathUtils.GetRadian((360f / spawnCount) * i); // Radian = Degree * Pi / 180
				var   offset = new Vector2D((float)Math.Sin(radian), -(float)Math.Cos(radian));
				offset.Normalize();
				var position        = lamp.Transform.Position + new Vector2D(lamp.Template.SpawnOffsetX, lamp.Template.SpawnOffsetY) + (offset * lamp.Template.SpawnRadius);
				// Draws an id at random and removes it after the entity is created, so each id in
				// the list is used once and the kinds land at random positions on the circle.
				var randomIndex     = Random.Range(cheeseIds.Count);
				var cheeseTemplateId = cheeseIds[randomIndex];
				var cheeseTemplate = DataConfig.Items.FindElement<CheeseTemplate>(cheeseTemplateId);
				// With autoEnd the cheese expires at the current time plus its template's
				// ExistDuration; without it EndTime is null.
				var create = Scene.CreateEntityCreatedEvent(new ItemSettings()
				{
					TemplateId = cheeseTemplateId,
					Position  = position,
					RotationAngle = 0.0f,
					EndTime = autoEnd ? (uint?)(Simulator.Time + cheeseTemplate.ExistDuration) : null,
				});

				Scene.ApplyEvent(create);
				cheeseIds.RemoveAt(randomIndex);
			}

			// Applied after every cheese has been created. The handler for the current state
			// raises OnSpawnCompleted and makes sure the spawner is disabled with AutoEnable set.
			ApplyEvent(new CheeseSpawningCompletedEvent()
			{
				LampEntityId = (uint)lamp.Entity.Id
			});
		}

		private void OnUpdate_Disabled(CheeseSpawnerDisabledSnapshot s)
		{
			// A disabled spawner with AutoEnable set stays disabled until every cheese has left
			// the scene. A spawner disabled with autoEnable false waits for an explicit
			// ApplyCheeseSpawnerEnabledEvent.
			if(s.AutoEnable && (Scene.Cheeses.Count == 0))
			{
				ApplyCheeseSpawnerEnabledEvent();
			}
		}

		protected override void OnEventApplied(Event.IArgs args)
		{
			base.OnEventApplied(args);
			switch(State)
			{
				case CheeseSpawnerIdleSnapshot         s:  OnEventApplied_Idle(s, args); break;
				case CheeseSpawner2SpawningSnapshot    s:  OnEventApplied_Spawning(args); break;
				case CheeseSpawnerDisabledSnapshot     s:  OnEventApplied_Disabled(s, args); break;
			}
		}

		private void OnEventApplied_Idle(CheeseSpawnerIdleSnapshot state, Event.IArgs args)
		{
			switch(args)
			{
				case CheeseSpawner2EnergyChargedEvent  a:
				{
					// Energy is clamped to SpawnEnergy. For example, 80 + 30 with a SpawnEnergy of
					// 100 stores 100, while the event still reports the 30 that was charged.
					state.Energy = Math.Min(state.Energy + a.Energy, Template.SpawnEnergy);
					OnEnergyCharged?.Invoke(this, Scene.FindEntity<SceneElement, CheeseLamp>(a.LampEntityId), a.Energy);
					break;
				}
				case CheeseSpawner2SpawningStartedEvent  a:
				{
					State = new CheeseSpawner2SpawningSnapshot()
					{
						StopTime      = a.StopTime,
						LampEntityId  = a.LampEntityId,
					};
					// State is replaced before the event is raised, so SpawningLamp already
					// resolves to the new lamp inside handlers.
					OnSpawnStarted?.Invoke(this, SpawningLamp);
					break;
				}
				case CheeseSpawnerDisabledEvent        a:
				{
					State = new CheeseSpawnerDisabledSnapshot()
					{
						AutoEnable = a.AutoEnable,
					};
					OnDisabled?.Invoke(this);
					break;
				}
			}
		}

		private void OnEventApplied_Spawning(Event.IArgs args)
		{
			switch(args)
			{
				case CheeseSpawningCompletedEvent  a:
				{
					// The lamp must be read before State changes, because once the state is not
					// spawning the cached property resolves to null.
					var lamp = SpawningLamp;
					State = new CheeseSpawnerDisabledSnapshot()
					{
						AutoEnable = true,  // Automatically enable after the cheeses in current batch spawned.
					};
					OnSpawnCompleted?.Invoke(this, lamp);
					OnDisabled?.Invoke(this);
					break;
				}
			}
		}

		private void OnEventApplied_Disabled(CheeseSpawnerDisabledSnapshot state, Event.IArgs args)
		{
			switch(args)
			{
				case CheeseSpawningCompletedEvent  a:
				{
					// Automatically enable after the cheeses in current batch spawned.
					state.AutoEnable = true;
					// This handles a batch spawned directly, for example through a public
					// SpawnCheese call while disabled; the lamp comes from the event because the
					// disabled state has no lamp of its own.
					var lamp         = Scene.FindEntity<SceneElement, CheeseLamp>(a.LampEntityId.Value);
					OnSpawnCompleted?.Invoke(this, lamp);
					break;
				}
				case CheeseSpawnerEnabledEvent     a:
				{
					// A fresh idle snapshot is created, so energy is not carried across a disable
					// and enable cycle.
					State = new CheeseSpawnerIdleSnapshot();
					OnEnabled?.Invoke(this);
					break;
				}
			}
		}

		internal void ApplyEnergyChargedEvent(uint energy, CheeseLamp lamp)
		{
			ApplyEvent(new CheeseSpawner2EnergyChargedEvent()
			{
				Energy        = energy,
				LampEntityId  = (uint) lamp.Entity.Id
			});

			// Checked after the charge event is applied, so the clamped energy counts;
			// EnergyProgress has a value only while the state is idle.
			if(EnergyProgress.Value >= 1.0f)
			{
				ApplyEvent(new CheeseSpawner2SpawningStartedEvent()
				{
					StopTime  = Simulator.Time + Template.SpawnDuration,
					LampEntityId = (uint)lamp.Entity.Id
				});
			}
		}

		public void ApplyCheeseSpawnerEnabledEvent()
		{
			ApplyEvent(new CheeseSpawnerEnabledEvent());
		}

		public void ApplyCheeseSpawnerDisabledEvent(bool autoEnable = true)
		{
			ApplyEvent(new CheeseSpawnerDisabledEvent() 
			{
				AutoEnable = autoEnable 
			});
		}

		public CheeseSpawner2Template Template            => (CheeseSpawner2Template)ElementTemplate;
		public bool                   IsIdle              => State is CheeseSpawnerIdleSnapshot;
		public bool                   IsSpawning          => State is CheeseSpawner2SpawningSnapshot;
		public bool                   IsDisabled          => State is CheeseSpawnerDisabledSnapshot;
		public bool                   IsAutoEnable        => (State is CheeseSpawnerDisabledSnapshot s) && s.AutoEnable;
		public uint?                  Energy              => (State is CheeseSpawnerIdleSnapshot s) ? (uint?)s.Energy : null;
		/// <summary>
		/// For example, 50 energy against a SpawnEnergy of 200 gives 0.25; a full charge gives
		/// exactly 1.0 because of the clamp.
		/// </summary>
		public float?                 EnergyProgress      => (State is CheeseSpawnerIdleSnapshot s) ? (1.0f * s.Energy) / Template.SpawnEnergy : (float?)null;
		public uint?                  SpawnRemainingTime  => (State is CheeseSpawner2SpawningSnapshot s) ? MathUtils.SafeSub(s.StopTime, Simulator.Time) : (uint?)null;
		/// <summary>
		/// Without a template count, one cheese is spawned per character; 3 cats and 2 mice give 5.
		/// </summary>
		public uint                   SpawnCheeseCount    => (uint)(Template.SpawnCheeseCount ?? (Scene.Cats.Count + Scene.Mice.Count));
		public CheeseLamp             SpawningLamp        => m_spawningLamp.GetValue();
	}
}
