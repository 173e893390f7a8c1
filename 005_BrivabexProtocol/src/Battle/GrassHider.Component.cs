/*
 * Tracks on the server whether a character stands in a group of hidable scene elements, and moves
 * it through entering, a timed hide preparation, hiding and stopping. Collision callbacks only
 * record group ids, and OnUpdate turns them into events once per update. Only the handlers
 * dispatched from OnEventApplied write the snapshot, and they raise the public events where one
 * exists. Disruptive actions reported by sibling components stop an active hide.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Battle.Physics;
using ProtoSharp;
using FastBuff;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
  public sealed class GrassHider : CharacterComponent
  {
    public delegate void GrassHiderEventHandler(GrassHider sender);
    /// <summary>
    /// OnGrassEntered and OnGrassLeft fire on group changes, and OnGrassHideStarted and
    /// OnGrassHideStopped on hide changes; none fires when preparation starts.
    /// </summary>
    public event GrassHiderEventHandler OnGrassEntered, OnGrassLeft, OnGrassHideStarted, OnGrassHideStopped;

    /// <summary>
    /// Group ids seen by collision callbacks since the last update; OnUpdate clears both at its
    /// end, so they never carry over.
    /// </summary>
    private uint? m_enterGrassGroupId, m_exitGrassGroupId;

    protected override void OnInitialize()
    {
      base.OnInitialize();

      State = new GrassHiderSnapshot();
      IsUpdateEnabled = true;
    }

    protected override void OnStart()
    {
      base.OnStart();

      // Only the server subscribes; optional sibling components are null-checked, while Collider,
      // Life, CharacterSkill and BuffManager are used directly.
      if (IsServer)
      {
        Collider.OnCollisionEnter += OnCollisionEnterOrStay;
        // Stay is needed as well as enter: hiding can only begin from OnGrassEnterOrStay, so the
        // repeated stay callbacks are what notice that the preparation time has passed.
        Collider.OnCollisionStay += OnCollisionEnterOrStay;
        Collider.OnCollisionExit += OnCollisionExit;

        Life.OnDied += Life_OnDied;
        if (Cat != null) Cat.OnAttacked += Cat_OnAttacked;
        CharacterSkill.OnUseStarted += Skill_OnUseStarted;
        if (ItemPicker != null) ItemPicker.OnItemReleased += ItemPicker_OnItemReleased;
        if (CheeseTransporter != null) CheeseTransporter.OnTransportStarted += CheeseTransporter_OnTransportStarted;
        if (CheeseEater != null) CheeseEater.OnEatingStarted += CheeseEater_OnEatingStarted;
        if (EnergyPotionEater != null) EnergyPotionEater.OnEated += EnergyPotionEater_OnEated;
        if (TimeBombTransporter != null) TimeBombTransporter.OnTransportStarted += TimeBombTransporter_OnTransportStarted;
        if (BubbleOperator != null) BubbleOperator.OnAdded += BubbleOperator_OnAdded;
        if (SafetyArea != null) SafetyArea.OnEnter += SafetyArea_OnEnter;

        BuffManager.OnBuffAdded += BuffManager_OnBuffAdded;
      }
    }

    protected override void OnDestroy()
    {
      if (IsServer)
      {
        Collider.OnCollisionExit -= OnCollisionExit;
        Collider.OnCollisionStay -= OnCollisionEnterOrStay;
        Collider.OnCollisionEnter -= OnCollisionEnterOrStay;

        Life.OnDied -= Life_OnDied;
        if (Cat != null) Cat.OnAttacked -= Cat_OnAttacked;
        CharacterSkill.OnUseStarted -= Skill_OnUseStarted;
        if (ItemPicker != null) ItemPicker.OnItemReleased -= ItemPicker_OnItemReleased;
        if (CheeseTransporter != null) CheeseTransporter.OnTransportStarted -= CheeseTransporter_OnTransportStarted;
        if (CheeseEater != null) CheeseEater.OnEatingStarted -= CheeseEater_OnEatingStarted;
        if (EnergyPotionEater != null) EnergyPotionEater.OnEated -= EnergyPotionEater_OnEated;
        if (TimeBombTransporter != null) TimeBombTransporter.OnTransportStarted -= TimeBombTransporter_OnTransportStarted;
        if (BubbleOperator != null) BubbleOperator.OnAdded -= BubbleOperator_OnAdded;
        if (SafetyArea != null) SafetyArea.OnEnter -= SafetyArea_OnEnter;

        BuffManager.OnBuffAdded -= BuffManager_OnBuffAdded;
      }

      base.OnDestroy();
    }

    private void OnCollisionEnterOrStay(Collider collider)
    {
      // If several hidable elements collide in one step, only the last one's group id is kept.
      if (IsServer && collider.Entity is SceneElement element && element.HidableElement != null)
        m_enterGrassGroupId = element.HidableElement.TheTemplate.GroupId;
    }

    private void OnCollisionExit(Collider collider)
    {
      if (IsServer && collider.Entity is SceneElement element && element.HidableElement != null)
        m_exitGrassGroupId = element.HidableElement.TheTemplate.GroupId;
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();

      // Entry wins: if both an enter or stay and an exit were recorded in the same update, the
      // exit is ignored.
      if (m_enterGrassGroupId.HasValue) OnGrassEnterOrStay(m_enterGrassGroupId.Value);
      else if (m_exitGrassGroupId.HasValue) OnGrassExit(m_exitGrassGroupId.Value);

      // Because the ids are cleared, an update with no collision callbacks changes nothing, and
      // the grass state holds until an exit is reported.
      m_enterGrassGroupId = m_exitGrassGroupId = null;
    }

    private void OnGrassEnterOrStay(uint groupId)
    {
      // Moving straight into a different group first leaves the old one, which resets preparation,
      // and then enters the new one.
      if (TheState.GrassGroupId != groupId)
      {
        if (TheState.GrassGroupId != null) ApplyGrassLeftEvent();
        ApplyGrassEnteredEvent(groupId);
      }

      if (CanHide())
      {
        // With a GrassHideDelay of 2 and entry at time 10, the first pass sets PrepareStopTime to
        // 12, and later stay passes start hiding once time reaches 12. After IsPrepareCompleted is
        // set, e.g. after a hide stopped by an attack, hiding restarts with no new delay within
        // the same group.
        if (!TheState.IsPrepareCompleted && TheState.PrepareStopTime == null)
          ApplyGrassHidePreparingStartedEvent();
        else if (TheState.IsPrepareCompleted || Simulator.Time >= TheState.PrepareStopTime)
          ApplyGrassHideStartedEvent();
      }
    }

    private void OnGrassExit(uint groupId)
    {
      // An exit from a group other than the current one is ignored. Leaving does not clear
      // IsHiding, so the stop event is applied separately.
      if (TheState.GrassGroupId == groupId)
      {
        ApplyGrassLeftEvent();
        if (TheState.IsHiding) ApplyGrassHideStoppedEvent();
      }
    }

    /// <summary>
    /// Each disruption handler stops an active hide but leaves the grass group and
    /// IsPrepareCompleted untouched.
    /// </summary>
    private void Life_OnDied(LifeManager sender, Character killer, DiedEvent.DeathReason reason)
    {
      if (IsServer && IsHiding) ApplyGrassHideStoppedEvent();
    }

    private void Cat_OnAttacked(Cat sender, Character victim)
    {
      if (IsServer && IsHiding) ApplyGrassHideStoppedEvent();
    }

    private void Skill_OnUseStarted(Skill sender)
    {
      if (IsServer && IsHiding) ApplyGrassHideStoppedEvent();
    }

    private void ItemPicker_OnItemReleased(ItemPicker sender, PickableItem item)
    {
      if (IsServer && IsHiding) ApplyGrassHideStoppedEvent();
    }

    private void CheeseTransporter_OnTransportStarted(CheeseTransporter sender, Cheese cheese)
    {
      if (IsServer && IsHiding) ApplyGrassHideStoppedEvent();
    }

    private void CheeseEater_OnEatingStarted(CheeseEater sender, Cheese cheese)
    {
      if (IsServer && IsHiding) ApplyGrassHideStoppedEvent();
    }

    private void EnergyPotionEater_OnEated(EnergyPotionEater sender, EnergyPotion cheese)
    {
      if (IsServer && IsHiding) ApplyGrassHideStoppedEvent();
    }

    private void BuffManager_OnBuffAdded(BuffManager sender, BuffSlot buffSlot, Buff buff)
    {
      // Unlike the other handlers, a new buff stops hiding only when a non-empty slot has a
      // configured unhidable template id.
      if (IsServer && IsHiding && HasUnhidableBuffs()) ApplyGrassHideStoppedEvent();
    }

    private void TimeBombTransporter_OnTransportStarted(TimeBombTransporter sender, TimeBomb timeBomb)
    {
      if (IsServer && IsHiding) ApplyGrassHideStoppedEvent();
    }

    private void BubbleOperator_OnAdded(BubbleOperator sender)
    {
      if (IsServer && IsHiding) ApplyGrassHideStoppedEvent();
    }

    private void SafetyArea_OnEnter(SafetyArea sender, Character target)
    {
      if (IsServer && IsHiding) ApplyGrassHideStoppedEvent();
    }

    protected override void OnEventApplied(Event.IArgs args)
    {
      base.OnEventApplied(args);

      // Events this component does not handle fall through the switch and change nothing.
      switch (args)
      {
        case GrassEnteredEvent e: OnGrassEnteredEvent(e); break;
        case GrassLeftEvent e: OnGrassLeftEvent(e); break;
        case GrassHidePreparingStartedEvent e: OnGrassHidePreparingStartedEvent(e); break;
        case GrassHideStartedEvent e: OnGrassHideStartedEvent(e); break;
        case GrassHideStoppedEvent e: OnGrassHideStoppedEvent(e); break;
      }
    }

    private void OnGrassEnteredEvent(GrassEnteredEvent e)
    {
      TheState.GrassGroupId = e.GrassGroupId;
      OnGrassEntered?.Invoke(this);
    }

    private void OnGrassLeftEvent(GrassLeftEvent e)
    {
      // Leaving resets the whole preparation, so entering grass again starts a fresh delay.
      TheState.GrassGroupId = null;
      TheState.PrepareStopTime = null;
      TheState.IsPrepareCompleted = false;
      OnGrassLeft?.Invoke(this);
    }

    private void OnGrassHidePreparingStartedEvent(GrassHidePreparingStartedEvent e)
    {
      TheState.PrepareStopTime = e.StopTime;
    }

    private void OnGrassHideStartedEvent(GrassHideStartedEvent e)
    {
      TheState.PrepareStopTime = null;
      TheState.IsPrepareCompleted = true;
      TheState.IsHiding = true;
      OnGrassHideStarted?.Invoke(this);
    }

    private void OnGrassHideStoppedEvent(GrassHideStoppedEvent e)
    {
      // Only IsHiding is cleared; the group and the completed preparation remain.
      TheState.IsHiding = false;
      OnGrassHideStopped?.Invoke(this);
    }

    private void ApplyGrassEnteredEvent(uint groupId)
    {
      ApplyEvent(new GrassEnteredEvent { GrassGroupId = groupId });
    }

    private void ApplyGrassLeftEvent()
    {
      ApplyEvent(new GrassLeftEvent { });
    }

    private void ApplyGrassHidePreparingStartedEvent()
    {
      // The stop time is absolute simulator time, so OnGrassEnterOrStay compares it directly with
      // Simulator.Time.
      ApplyEvent(new GrassHidePreparingStartedEvent { StopTime = Simulator.Time + DataConfig.Battle.GrassHideDelay });
    }

    private void ApplyGrassHideStartedEvent()
    {
      ApplyEvent(new GrassHideStartedEvent { });
    }

    private void ApplyGrassHideStoppedEvent()
    {
      ApplyEvent(new GrassHideStoppedEvent { });
    }

    private bool CanHide()
    {
      // All conditions must hold; the !IsHiding term keeps OnGrassEnterOrStay from applying a new
      // start event on every update while the character is hidden.
      return GameManager.ProcessController.IsGameStarted && !GameManager.ProcessController.IsGameOver &&
        !IsHiding && Life.IsAlive && IsGround &&
        (CharacterSkill == null || !CharacterSkill.IsBeingUsed) &&
        (ItemPicker == null || ItemPicker.HoldingItem == null || !ItemPicker.HoldingItem.IsReleasing) &&
        BubbleOperator.Bubble == null &&
        (CheeseTransporter == null || CheeseTransporter.IsNotTransportingCheese) &&
        (CheeseEater == null || !CheeseEater.IsEating) &&
        (Cat == null || !Cat.IsAttackCooldown.Value) &&
        (SafetyArea == null || !SafetyArea.IsSafing) &&
        !HasUnhidableBuffs() &&
        (TimeBombTransporter == null || !TimeBombTransporter.IsTransportingTimeBomb);
    }

    private bool HasUnhidableBuffs()
    {
      // A slot counts only if it holds at least one buff and its template id is in the configured
      // list; the first match returns true.
      foreach (var buffSlot in BuffManager.BuffSlots)
        if (buffSlot.Buffs.Count > 0 && DataConfig.Battle.GrassUnhidableBuffTemplateIds.Contains(buffSlot.BuffTemplateId))
          return true;

      return false;
    }

    private GrassHiderSnapshot TheState { get => (GrassHiderSnapshot)State; }

    public bool IsInGrass { get => TheState.GrassGroupId != null; }
    public uint? GrassGroupId { get => TheState.GrassGroupId; }
    public bool IsHidePreparing { get => TheState.PrepareStopTime != null; }
    public bool IsHiding { get => TheState.IsHiding; }
  }
}
