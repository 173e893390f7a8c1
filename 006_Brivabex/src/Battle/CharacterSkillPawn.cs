using System.Collections.Generic;
using Brivabex.Physics;
using Brivabex.Protocol;
using Brivabex.Protocol.Battle;
using UnityEngine;

namespace Brivabex.Battle
{
  public class CharacterSkillPawn : EntityPawn
  {
    private Character m_character;
    private CharacterPawn m_characterPawn;
    private CharacterAnimationPawn m_animationPawn;
    private AvatarPawn m_avatarPawn;
    private CharacterEffectManager m_effectManager;
    private SkillEffectConfig m_characterSkillConfig;
    private IList<Vector2D> m_flashPath;

    public override void Initialize(ScenePawn scenePawn, Entity entity)
    {
      base.Initialize(scenePawn, entity);
      m_character = (Character) entity;
      m_characterPawn = (CharacterPawn) m_character.Context;
      m_animationPawn = GetComponent<CharacterAnimationPawn>();
      m_avatarPawn = m_characterPawn.AvatarPawn;
      m_effectManager = GetComponent<CharacterEffectManager>();
      if (m_character.IsLocalCharacter)
      {
        m_character.CharacterSkill.OnUseStarted += CharacterSkill_OnUseStarted;
      }

      m_characterSkillConfig = scenePawn.GetSkillConfig(m_character.CharacterSkill.SkillTemplate.Id);
      if (m_character.CharacterSkill is AddAoeBuffs)
      {
        ((AddAoeBuffs) m_character.CharacterSkill).OnAoeBuffsAdded += OnAoeBuffsAdded;
      }
      else if (m_character.CharacterSkill is Tunnel)
      {
        var tunnel = (Tunnel) m_character.CharacterSkill;
        tunnel.OnTunnelOutStarted += OnTunnelOutStarted;
        if (tunnel.IsTunneling)
        {
          m_effectManager.CreateEffect(m_characterSkillConfig.PrepareEffects[0], string.Format("{0}-Prepare", tunnel.Id));
        }
      }
      else if (m_character.CharacterSkill is Anywhere)
      {
        ((Anywhere) m_character.CharacterSkill).OnInGroundStarted += OnInGroundStarted;
        ((Anywhere) m_character.CharacterSkill).OnOutGroundStarted += OnOutGroundStarted;
      }
      else if (m_character.CharacterSkill is ClimbOverWall)
      {
        ((ClimbOverWall) m_character.CharacterSkill).OnClimbingOverWallStarted += OnClimbingOverWallStarted;
        ((ClimbOverWall) m_character.CharacterSkill).OnClimbedOverWallStarted += OnClimbedOverWallStarted;
        ((ClimbOverWall) m_character.CharacterSkill).OnNoAvailable += OnClimbNoAvailable;
        m_character.BuffManager.OnBuffRemoved += BuffManager_OnBuffRemoved;
      }
      else if (m_character.CharacterSkill is Flash)
      {
        ((Flash) m_character.CharacterSkill).OnFlashStarted += OnFlashStarted;
      }
      else if (m_character.CharacterSkill is Rush)
      {
        ((Rush) m_character.CharacterSkill).OnRush += OnRush;
        if (m_character.CharacterSkill.IsReleasing)
        {
          m_animationPawn.PlayAnimation("SkillEnd");
        }
      }

      m_character.CharacterSkill.OnPreparingStarted += CharacterSkill_OnPreparingStarted;
      m_character.CharacterSkill.OnReleasingStarted += CharacterSkill_OnReleasingStarted;
      m_character.CharacterSkill.OnCooldownStarted += CharacterSkill_OnCooldownStarted;
      m_character.CharacterSkill.OnCooldownCompleted += CharacterSkill_OnCooldownCompleted;
    }

    protected override void OnRelease()
    {
      if (m_character.IsLocalCharacter)
      {
        m_character.CharacterSkill.OnUseStarted -= CharacterSkill_OnUseStarted;
      }

      if (m_character.CharacterSkill is AddAoeBuffs)
      {
        ((AddAoeBuffs) m_character.CharacterSkill).OnAoeBuffsAdded -= OnAoeBuffsAdded;
      }
      else if (m_character.CharacterSkill is Tunnel)
      {
        ((Tunnel) m_character.CharacterSkill).OnTunnelOutStarted -= OnTunnelOutStarted;
      }
      else if (m_character.CharacterSkill is Anywhere)
      {
        ((Anywhere) m_character.CharacterSkill).OnInGroundStarted -= OnInGroundStarted;
        ((Anywhere) m_character.CharacterSkill).OnOutGroundStarted -= OnOutGroundStarted;
      }
      else if (m_character.CharacterSkill is ClimbOverWall)
      {
        ((ClimbOverWall) m_character.CharacterSkill).OnClimbingOverWallStarted -= OnClimbingOverWallStarted;
        ((ClimbOverWall) m_character.CharacterSkill).OnClimbedOverWallStarted -= OnClimbedOverWallStarted;
        ((ClimbOverWall) m_character.CharacterSkill).OnNoAvailable -= OnClimbNoAvailable;
        m_character.BuffManager.OnBuffRemoved -= BuffManager_OnBuffRemoved;
      }
      else if (m_character.CharacterSkill is Flash)
      {
        ((Flash) m_character.CharacterSkill).OnFlashStarted -= OnFlashStarted;
      }
      else if (m_character.CharacterSkill is Rush)
      {
        ((Rush) m_character.CharacterSkill).OnRush -= OnRush;
      }

      m_character.CharacterSkill.OnPreparingStarted -= CharacterSkill_OnPreparingStarted;
      m_character.CharacterSkill.OnReleasingStarted -= CharacterSkill_OnReleasingStarted;
      m_character.CharacterSkill.OnCooldownStarted -= CharacterSkill_OnCooldownStarted;
      m_character.CharacterSkill.OnCooldownCompleted -= CharacterSkill_OnCooldownCompleted;
      base.OnRelease();
    }

    private void OnAoeBuffsAdded(AddAoeBuffs sender, IEnumerable<Character> targets, AddAoeBuffsTemplate.Buff buff)
    {
      if (sender.SkillTemplate.Id == DataConfig.Battle.InspirationSkillTemplateId &&
          buff.QueryTargetTeam == TargetTeamFilter.Enemies)
      {
        foreach (var target in targets)
        {
          if (target.GrassHider.IsInGrass)
          {
            continue;
          }

          var targetPawn = target.Context as CharacterPawn;
          if (targetPawn != null)
          {
            var pawn = CreateEffectPawn(m_characterSkillConfig.SpecialEffects[0].Prefab, ScenePawn.transform);
            var effect = pawn.GetComponent<InspirationBuffEffect>();
            effect.InitializeLineRenderer(m_avatarPawn.GetSkeletonTransform(m_characterSkillConfig.SpecialEffects[0].SkeletonNodeName),
              targetPawn.AvatarPawn.HitTransform, target, buff);
          }
        }
      }
    }

    private void OnTunnelOutStarted(Tunnel sender)
    {
      PlaySkillAnimationAndEffect(m_characterSkillConfig.SpecialAnimation, m_characterSkillConfig.SpecialEffects,
        string.Format("{0}-Special", sender.Id));
    }

    private void OnInGroundStarted(Anywhere sender, AnywhereDoor door)
    {
      if (!string.IsNullOrEmpty(m_characterSkillConfig.SpecialAnimation))
      {
        m_animationPawn.PlayAnimation(m_characterSkillConfig.SpecialAnimation);
      }

      m_effectManager.CreateEffect(m_characterSkillConfig.SpecialEffects[0], string.Format("{0}-Special", sender.Id));
      m_effectManager.CreateEffect(m_characterSkillConfig.SpecialEffects[1], string.Format("{0}-Special", sender.Id));
    }

    private void OnOutGroundStarted(Anywhere sender, AnywhereDoor door)
    {
      m_effectManager.CreateEffect(m_characterSkillConfig.SpecialEffects[2], string.Format("{0}-Special", sender.Id));
      m_effectManager.CreateEffect(m_characterSkillConfig.SpecialEffects[3], string.Format("{0}-Special", sender.Id));
    }

    private void BuffManager_OnBuffRemoved(BuffManager sender, BuffSlot buffSlot, Buff buff)
    {
      if (buffSlot.BuffTemplateId == "ClimbOverWallDash")
      {
        m_effectManager.DestroyEffect(string.Format("{0}-Buff", m_character.CharacterSkill.Id), true);
      }
    }

    private void OnClimbingOverWallStarted(ClimbOverWall sender, Vector2D? targetPosition, Vector2D? direction)
    {
      PlaySkillAnimationAndEffect(m_characterSkillConfig.SpecialAnimation, null,
        string.Format("{0}-Special", sender.Id));
    }

    private void OnClimbedOverWallStarted(ClimbOverWall sender, Vector2D? targetPosition, Vector2D? direction)
    {
      m_animationPawn.PlayAnimation("SkillEnd");
      m_effectManager.CreateEffect(m_characterSkillConfig.SpecialEffects[1], string.Format("{0}-Special", sender.Id));
    }

    private void OnClimbNoAvailable(ClimbOverWall sender, Character character, Vector2D destination)
    {
      m_characterPawn.ShowCantThrough(m_character.Transform.GetDynamicStuffPosition(destination.AsUnity(), -4));
    }

    private void OnFlashStarted(Flash sender, IList<Vector2D> path)
    {
      gameObject.SetVisibility(false);
      if (path != null && path.Count >= 2)
      {
        m_flashPath = path;
      }
    }

    private void OnRush(Rush sender, IList<Vector2D> path, Character target)
    {
      if (path != null && path.Count >= 2)
      {
        var pawn = CreateEffectPawn(m_characterSkillConfig.SpecialEffects[0].Prefab, ScenePawn.transform);
        var effect = pawn.GetComponent<FlashLineEffect>();
        effect.InitializeLineRenderer(path, this);
      }

      if (target != null)
      {
        m_effectManager.CreateEffect(m_characterSkillConfig.SpecialEffects[1], string.Format("{0}-Hit", sender.Id));
      }

      m_animationPawn.PlayAnimation("SkillEnd");
    }

    #region Skill

    private void CharacterSkill_OnPreparingStarted(Skill sender)
    {
      PlaySkillAnimationAndEffect(m_characterSkillConfig.PrepareAnimation, m_characterSkillConfig.PrepareEffects,
        string.Format("{0}-Prepare", sender.Id));
    }

    private void CharacterSkill_OnReleasingStarted(Skill sender)
    {
      m_effectManager.DestroyEffect(string.Format("{0}-Prepare", sender.Id), true);
      PlaySkillAnimationAndEffect(m_characterSkillConfig.ReleaseAnimation, m_characterSkillConfig.ReleaseEffects,
        string.Format("{0}-Release", sender.Id));

      if (sender is ClimbOverWall)
      {
        m_effectManager.CreateEffect(m_characterSkillConfig.SpecialEffects[0], string.Format("{0}-Buff", sender.Id));
      }
    }

    private void CharacterSkill_OnCooldownStarted(Skill sender)
    {
      if (sender is Tunnel)
      {
        var effectObject = m_effectManager.FindEffect(string.Format("{0}-Release", sender.Id), true);
        if (effectObject != null)
        {
          effectObject.transform.parent = ScenePawn.transform;
          m_effectManager.DestroyEffect(string.Format("{0}-Release", sender.Id),
            effectObject.GetComponentInChildren<TrailRenderer>().time,
            true);
        }
      }
      else if (sender is Flash)
      {
        gameObject.SetVisibility(true);
        m_animationPawn.ResetAnimation();
        m_animationPawn.RevertBuffAnimation();
        if (m_flashPath != null)
        {
          var pawn = CreateEffectPawn(m_characterSkillConfig.SpecialEffects[0].Prefab, ScenePawn.transform);
          var effect = pawn.GetComponent<FlashLineEffect>();
          effect.InitializeLineRenderer(m_flashPath, this);
          m_flashPath = null;
        }
      }
      else if (sender is Bigger)
      {
        m_animationPawn.ResetAnimation();
      }
      else if (sender is ClimbOverWall)
      {
        m_animationPawn.RevertBuffAnimation();
        if (!sender.BuffManager.HasBuffSlot("ClimbOverWallDash"))
        {
          m_effectManager.DestroyEffect(string.Format("{0}-Buff", m_character.CharacterSkill.Id), true);
        }
      }
      else if (sender is Rush)
      {
        m_animationPawn.ResetAnimation();
        m_animationPawn.RevertBuffAnimation();
      }

      m_effectManager.DestroyEffect(string.Format("{0}-Prepare", sender.Id), true);
      m_effectManager.DestroyEffect(string.Format("{0}-Release", sender.Id), true);
      m_effectManager.DestroyEffect(string.Format("{0}-Special", sender.Id), true);
      if (m_character.Life.IsAlive && m_characterSkillConfig.EndEffects != null)
      {
        PlaySkillAnimationAndEffect(m_characterSkillConfig.EndAnimation, m_characterSkillConfig.EndEffects,
          string.Format("{0}-End", sender.Id));
      }
    }

    private void CharacterSkill_OnCooldownCompleted(Skill sender)
    {
      m_effectManager.DestroyEffect(string.Format("{0}-End", sender.Id), true);
    }

    private void CharacterSkill_OnUseStarted(Skill sender)
    {
      ScenePawn.SfxPlayer.Play("Skill", m_character.Role.Cat != null ? "CatSkillS" : "MouseSkillS");
    }

    private void PlaySkillAnimationAndEffect(string animationName, CharacterEffectConfig[] effects, string skillName)
    {
      if (!string.IsNullOrEmpty(animationName))
      {
        m_animationPawn.PlayAnimation(animationName);
      }

      if (effects != null)
      {
        foreach (var effect in effects)
        {
          m_effectManager.CreateEffect(effect, skillName);
        }
      }
    }

    #endregion
  }
}
