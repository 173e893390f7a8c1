/*
 * An item component whose TombstoneSnapshot state records a linear energy charge. Energy rises
 * from StartEnergy at StartTime, at a rate set by the number of charging characters, and is capped
 * at MaxEnergy. Apply methods build events, and OnEventApplied routes each one to a handler that
 * writes the snapshot and raises OnIdle or OnDisappear. On the server, OnUpdate moves through the
 * phases: appear, then idle until full, then removal once DisappearStopTime passes. Through
 * IQteProvider it also exposes its template's Qte and its Context.
 */
using System.Linq;
using Brivabex.Physics;
using Brivabex.Protocol.Utils;
using ProtoSharp;
using Random = Brivabex.Protocol.Battle.Random;

namespace Brivabex.Protocol.Battle
{
    public sealed class Tombstone : ItemComponent, IQteProvider
    {
        public delegate void TombstoneEventHandler(Tombstone sender);

        public event TombstoneEventHandler OnIdle;

        public event TombstoneEventHandler OnDisappear;

        QteTemplate IQteProvider.Template
        {
            get { return Template.Qte; }
        }

        object IQteProvider.Context
        {
            get { return Context; }
        }

        public TombstoneTemplate Template
        {
            get { return (TombstoneTemplate) ItemTemplate; }
        }

        private TombstoneSnapshot TheState
        {
            get { return (TombstoneSnapshot) State; }
        }

        public uint MaxEnergy
        {
            get { return TheState.MaxEnergy; }
            set { TheState.MaxEnergy = value; }
        }

        public uint Energy
        {
            get
            {
                var elapsedTime = MathUtils.SafeSub(Simulator.Time, TheState.StartTime);
                // Energy is computed on each read, not stored. The product is divided by 1000
                // last, so integer division truncates only once. With StartEnergy 20, rate 5 and
                // 3000 elapsed, it is 20 + 5 * 3000 / 1000 = 35, then capped at MaxEnergy.
                var elapsedEnergy = TheState.StartEnergy + Template.CalculateChargeSpeed(TheState.ChargerCount) * elapsedTime / 1000;
                return System.Math.Min(MaxEnergy, elapsedEnergy);
            }
        }

        public float EnergyProgress
        {
            get { return 1f * Energy / MaxEnergy; }
        }

        public uint RemainingTime
        {
            get
            {
                var remainingEnergy = MathUtils.SafeSub(MaxEnergy, Energy);
                var chargeSpeed = Template.CalculateChargeSpeed(TheState.ChargerCount);
                // Time until full at the current rate, in Simulator.Time units. With MaxEnergy
                // 100, Energy 35 and rate 5, it is (100 - 35) * 1000 / 5 = 13000.
                return remainingEnergy * 1000u / chargeSpeed;
            }
        }

        public bool IsAppear
        {
            get { return TheState.AppearStopTime != null; }
        }

        public bool IsIdle
        {
            // IsIdle only checks that no disappearance has begun, so it is also true during the
            // appear phase. OnUpdate therefore tests IsAppear first and returns.
            get { return TheState.DisappearStopTime == null; }
        }

        public bool IsDisappear
        {
            get { return TheState.DisappearStopTime != null; }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            State = new TombstoneSnapshot();
            IsUpdateEnabled = true;
        }

        /// <summary>
        /// 应用初始化事件
        /// </summary>
        internal void ApplyInitializedEvent()
        {
            // Charging is counted from the end of both the template's appear duration and the
            // ghost appear duration, while the appear phase ends after the template's duration
            // alone. MaxEnergy is the template value for the owner's death count, reduced by the
            // rune decrease.
            ApplyEvent(new TombstoneInitializedEvent
            {
                MaxEnergy = MathUtils.SafeSub(Template.GetMaxEnergy(OwnerCharacter.Life.DeathCount), OwnerCharacter.RuneManager.DecreaseTombstoneEnergy),
                StartTime = Simulator.Time + Template.AppearDuration + DataConfig.Battle.MouseGhostAppearDuration,
                AppearStopTime = Simulator.Time + Template.AppearDuration,
            });
        }

        /// <summary>
        /// 尝试应用充能变更事件
        /// </summary>
        internal void TryApplyChargeChangedEvent(uint energyIncreased = 0)
        {
            // Counts the characters in the scene whose charger is active and aimed at this
            // tombstone.
            var chargerCount = (uint) Scene.Characters.Count(IsCharger);
            if (chargerCount == TheState.ChargerCount && energyIncreased == 0)
            {
                return; //如果没有充能者的情况没有改变，且不需要额外增加充能值，则不发送事件
            }

            // The charge is rebased at the current time: energy gained at the old rate is folded
            // into StartEnergy before the new rate applies. For example, Energy 35 plus a bonus of
            // 10 with MaxEnergy 100 restarts at 45.
            var startEnergy = System.Math.Min(MaxEnergy, Energy + energyIncreased);
            ApplyEvent(new TombstoneChargeStartedEvent
            {
                StartEnergy = startEnergy,
                StartTime = Simulator.Time,
                ChargerCount = chargerCount
            });
        }

        private bool IsCharger(Character character)
        {
            var charger = character.TombstoneCharger;
            return charger != null && charger.IsCharging && charger.Tombstone == this;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!IsServer)
            {
                return; //只有服务端触发逻辑
            }

            // At most one phase step runs per update, since each earlier branch returns.
            if (IsAppear && Simulator.Time >= TheState.AppearStopTime.Value)
            {
                ApplyTombstoneIdleEvent();
                return;
            }

            if (IsIdle && Energy >= MaxEnergy)
            {
                // Reaching full energy hands over to the owner's Mouse component, whose
                // ghost-disappeared event is applied here.
                OwnerCharacter.Mouse.ApplyGhostDisappearedEvent();
                return;
            }

            if (IsDisappear && Simulator.Time >= TheState.DisappearStopTime.Value)
            {
                Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Entity.Id));
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);
            switch (args)
            {
                case TombstoneInitializedEvent e:
                    OnTombstoneInitializedEvent(e);
                    break;
                case TombstoneChargeStartedEvent e:
                    OnTombstoneChargeStartedEvent(e);
                    break;
                case TombstoneIdleEvent e:
                    OnTombstoneIdleEvent(e);
                    break;
                case TombstoneDisappearEvent e:
                    OnTombstoneDisappearedEvent(e);
                    break;
            }
        }

        private void OnTombstoneInitializedEvent(TombstoneInitializedEvent e)
        {
            // Initialization resets the charge to zero energy and zero chargers, starting at the
            // event's StartTime.
            TheState.MaxEnergy = e.MaxEnergy;
            TheState.StartEnergy = 0;
            TheState.StartTime = e.StartTime;
            TheState.ChargerCount = 0;
            TheState.AppearStopTime = e.AppearStopTime;
        }

        private void OnTombstoneChargeStartedEvent(TombstoneChargeStartedEvent e)
        {
            TheState.StartEnergy = e.StartEnergy;
            TheState.StartTime = e.StartTime;
            TheState.ChargerCount = e.ChargerCount;
        }

        private void OnTombstoneIdleEvent(TombstoneIdleEvent e)
        {
            TheState.AppearStopTime = null;
            OnIdle?.Invoke(this);
        }

        private void OnTombstoneDisappearedEvent(TombstoneDisappearEvent e)
        {
            TheState.DisappearStopTime = e.DisappearStopTime;
            OnDisappear?.Invoke(this);
        }

        private void ApplyTombstoneIdleEvent()
        {
            ApplyEvent(new TombstoneIdleEvent());
        }

        internal void ApplyTombstoneDisappearedEvent()
        {
            ApplyEvent(new TombstoneDisappearEvent
            {
                DisappearStopTime = Simulator.Time + Template.DisappearDuration,
            });
        }
    }
}
