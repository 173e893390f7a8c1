/*
 * Switches a character into and out of ice skating on the server, based on static collisions with
 * the ice layer. The current state is the snapshot's type, NotSkatingSnapshot or SkatingSnapshot,
 * and OnEventApplied swaps it only for the event that matches that state. Starting also applies
 * motion events for bounce solving, a bounce coefficient offset and momentum motion, and stopping
 * cancels the same three.
 */
using System.Xml.Serialization;
using Brivabex.Protocol.Battle.Physics;
using ProtoSharp;
using FastBuff;
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle
{
  [ProtoMessage]
  [FbMessage]
  public class NotSkatingSnapshot : ComponentSnapshot.IArgs
  {
    #region Protocol members
    #endregion
  }

  [ProtoMessage]
  [FbMessage]
  public class SkatingSnapshot : ComponentSnapshot.IArgs
  {
    #region Protocol members
    #endregion
  }

  [ProtoMessage]
  [FbMessage]
  public class SkatingStoppedEvent : Event.IArgs
  {
    #region Protocol members
    #endregion
  }

  [ProtoMessage]
  [FbMessage]
  public class SkatingStartedEvent : Event.IArgs
  {
    #region Protocol members
    #endregion
  }

  public class IceSkater : CharacterComponent
  {
    protected override void OnInitialize()
    {
      base.OnInitialize();

      State = new NotSkatingSnapshot();
    }

    protected override void OnStart()
    {
      base.OnStart();

      if (IsServer)
      {
        Collider.OnStaticCollisionEnter += OnStaticCollisionEnterOrStay;
        Collider.OnStaticCollisionStay += OnStaticCollisionEnterOrStay;
        Collider.OnStaticCollisionExit += OnStaticCollisionExit;
      }
    }

    protected override void OnDestroy()
    {
      if (IsServer)
      {
        Collider.OnStaticCollisionEnter -= OnStaticCollisionEnterOrStay;
        Collider.OnStaticCollisionStay -= OnStaticCollisionEnterOrStay;
        Collider.OnStaticCollisionExit -= OnStaticCollisionExit;
      }

      base.OnDestroy();
    }

    private void OnStaticCollisionEnterOrStay(ICollider collider)
    {
      if (IsServer && collider.LayerId == (int)CollisionLayer.Ice)
      {
        // Enter and stay both re-check CanSkate, so skating stops while still on ice once a
        // condition fails, e.g. leaving the ground, and restarts when the conditions hold again.
        if (IsSkating) { if (!CanSkate()) OnSkatingStopped(); }
        else { if (CanSkate()) OnSkatingStarted(); }
      }
    }

    private void OnStaticCollisionExit(ICollider collider)
    {
      // Leaving one ice collider does not stop skating while the character's collision circle
      // still overlaps other ice, e.g. when crossing adjacent ice pieces.
      if (IsServer && collider.LayerId == (int)CollisionLayer.Ice && IsSkating &&
        !Scene.Physics.OverlapCircle(Transform.Position + Collider.Center, Collider.Radius, CollisionLayerUtils.GetMask(CollisionLayer.Ice)))
      {
        OnSkatingStopped();
      }
    }

    protected override void OnEventApplied(Event.IArgs args)
    {
      base.OnEventApplied(args);

      switch (State)
      {
        // Any other pairing of state and event, such as a second start while skating, leaves State
        // unchanged.
        case NotSkatingSnapshot _: switch (args) { case SkatingStartedEvent _: State = new SkatingSnapshot(); break; } break;
        case SkatingSnapshot _: switch (args) { case SkatingStoppedEvent _: State = new NotSkatingSnapshot(); break; } break;
      }
    }

    private void OnSkatingStarted()
    {
      ApplyEvent(new SkatingStartedEvent { });
      Motion.ApplySolveTypeChangedEvent(Id, CollisionSolver.SolveType.Bounce);
      Motion.ApplyBounceVelocityCoefficientChangedEvent(Id, ChangableFloatProperty.ModifierType.ValueOffset, DataConfig.Battle.IceBounceVelocityCoefficient);
      // The momentum change uses an offset of 0, and each call passes this component's Id, which
      // the matching cancel calls in OnSkatingStopped also pass.
      Motion.ApplyChangedToMomentumMotionModeEvent(Id, ChangableFloatProperty.ModifierType.ValueOffset, 0);
    }

    private void OnSkatingStopped()
    {
      ApplyEvent(new SkatingStoppedEvent { });
      Motion.ApplySolveTypeCancelChangedEvent(Id);
      Motion.ApplyBounceVelocityCoefficientCancelChangedEvent(Id);
      Motion.ApplyCancelChangedToMomentumMotionModeEvent(Id);
    }

    private bool CanSkate()
    {
      // Skating needs a running game and a living character on the ground that is not in a
      // trampoline jump.
      if (!GameManager.ProcessController.IsGameStarted || GameManager.ProcessController.IsGameOver || Life.IsDead) return false;
      if (!SkillManager.IsGround) return false;
      if (Trampolinist != null && Trampolinist.IsJumping) return false;

      return true;
    }

    internal bool IsSkating { get => State is SkatingSnapshot; }
  }
}
