/*
 * Turns the events of the item a character holds into animations, effects and sounds. The class
 * listens to the character's ItemPicker. When holding starts, it moves its subscriptions to the
 * new item: the item's release event plus events chosen by the item's kind, checked as tire, push,
 * slingshot, then fake. Effects are created under the item's Id string, so a later Used event can
 * destroy the looping effect made earlier under the same id. Hit feedback goes to the target's own
 * effect manager, is spawned directly in the scene, or flies as a bullet toward the target.
 * OnRelease destroys the held item's looping effect and drops every subscription.
 */
using Brivabex.Physics;
using DG.Tweening;
using UnityEngine;
using Brivabex.Protocol.Battle;

namespace Brivabex.Battle
{
    public class CharacterItemPawn : EntityPawn
    {
        Character                m_character;
        CharacterPawn            m_characterPawn;
        CharacterAnimationPawn   m_animationPawn;
        CharacterEffectManager   m_effectManager;
        PickableItem             m_item;

        ItemPicker      Picker     => m_item?.Picker;
        /// <summary>
        /// Null when there is no item or picker, or when the picker's character context is not a
        /// CharacterPawn. The push handlers use it as a guard.
        /// </summary>
        CharacterPawn   PickerPawn => m_item?.Picker?.Character.Context as CharacterPawn;

        public override void Initialize(ScenePawn scenePawn, Protocol.Battle.Entity entity)
        {
            base.Initialize(scenePawn, entity);

            m_character            = (Character)entity;
            m_characterPawn        = (CharacterPawn)m_character.Context;
            m_animationPawn        = m_characterPawn.GetComponent<CharacterAnimationPawn>();
            m_effectManager        = m_characterPawn.GetComponent<CharacterEffectManager>();

            // A character without an ItemPicker gets no item handling at all.
            if (m_character.ItemPicker != null)
            {
                m_character.ItemPicker.OnItemHoldingStarted += ItemPicker_OnItemHoldingStarted;
                m_character.ItemPicker.OnItemHoldingStopped += ItemPicker_OnItemHoldingStopped;

                // Replays the start event for an item that is already held, so handlers attach as
                // if it had just been picked up.
                if(m_character.ItemPicker.HoldingItem != null)
                {
                    ItemPicker_OnItemHoldingStarted(m_character.ItemPicker, m_character.ItemPicker.HoldingItem);
                }
            }
        }

        protected override void OnRelease()
        {
            if (m_item != null)
            {
                // Under DestroyEffect's default, only a looping effect under the item id is
                // removed.
                m_effectManager.DestroyEffect(m_item.Id.ToString());

                RemoveItemEventHandlers();
            }

            if (m_character.ItemPicker != null)
            {
                m_character.ItemPicker.OnItemHoldingStarted -= ItemPicker_OnItemHoldingStarted;
                m_character.ItemPicker.OnItemHoldingStopped -= ItemPicker_OnItemHoldingStopped;
            }

            m_character      = null;
            m_characterPawn  = null;
            m_animationPawn  = null;

            base.OnRelease();
        }

        void AddItemEventHandlers()
        {
            m_item.OnReleased      += Item_OnReleased;

            // Only the first non-null kind is wired. RemoveItemEventHandlers checks the kinds in
            // the same order, so it removes exactly these handlers.
            if (m_item.Tire != null)
            {
                m_item.Tire.OnTireExplosion += Tire_OnTireExplosion;
                m_item.Tire.OnReleased      += Tire_OnReleased;
                m_item.Tire.OnUsed          += Tire_OnUsed;
                m_item.Tire.OnInterrupted   += Tire_OnInterrupted;
            }
            else if (m_item.Push != null)
            {
                m_item.Push.OnTargetPushed      += Push_OnTargetPushed;
                m_item.Push.OnCheeseDropped     += Push_OnCheeseDropped;
            }
            else if (m_item.Slingshot != null)
            {
                m_item.Slingshot.OnShot     += Slingshot_OnShot;
                m_item.Slingshot.OnUsed     += Slingshot_OnUsed;
            }
            else if (m_item.Fake != null)
            {
                m_item.Fake.OnFakeStarted += Fake_OnFakeStarted;
                m_item.Fake.OnUsed += Fake_OnUsed;
            }
        }

        void RemoveItemEventHandlers()
        {
            // Dereferences m_item, so m_item must be set when this is called.
            m_item.OnReleased      -= Item_OnReleased;

            if (m_item.Tire != null)
            {
                m_item.Tire.OnTireExplosion -= Tire_OnTireExplosion;
                m_item.Tire.OnReleased      -= Tire_OnReleased;
                m_item.Tire.OnUsed          -= Tire_OnUsed;
                m_item.Tire.OnInterrupted   -= Tire_OnInterrupted;
            }
            else if (m_item.Push != null)
            {
                m_item.Push.OnTargetPushed      -= Push_OnTargetPushed;
                m_item.Push.OnCheeseDropped     -= Push_OnCheeseDropped;
            }
            else if (m_item.Slingshot != null)
            {
                m_item.Slingshot.OnShot     -= Slingshot_OnShot;
                m_item.Slingshot.OnUsed     -= Slingshot_OnUsed;
            }
            else if (m_item.Fake != null)
            {
                m_item.Fake.OnFakeStarted -= Fake_OnFakeStarted;
                m_item.Fake.OnUsed -= Fake_OnUsed;
            }

            // Clearing m_item marks that nothing is held. OnRelease and the holding-start handler
            // test it.
            m_item                  = null;
        }

        // 拾取物品
        void ItemPicker_OnItemHoldingStarted(ItemPicker sender, PickableItem item)
        {
            // Detaches from the previous item first, so this pawn never listens to two items at
            // once.
            if (m_item != null)
            {
                RemoveItemEventHandlers();
            }

            m_item   = item;

            AddItemEventHandlers();
        }

        void ItemPicker_OnItemHoldingStopped(ItemPicker sender, PickableItem item)
        {
            RemoveItemEventHandlers();
        }

        // 释放技能
        void Item_OnReleased(PickableItem sender, ItemPicker picker)
        {
            // The config is looked up by template id; without one, no animation, effect or sound
            // plays.
            var itemConfig     = ScenePawn.GetItemConfig(sender.ItemTemplate.Id);

            if (itemConfig != null)
            {
                m_animationPawn.PlayAnimation(itemConfig.ReleaseAnimation);
                // Created under the item's Id. If the config loops, it stays until a Used handler
                // or OnRelease destroys it by that id.
                m_effectManager.CreateEffect(itemConfig.ReleaseEffect, sender.Id.ToString());

                if (picker.IsLocalCharacter)
                {
                    ScenePawn.SfxPlayer.Play("Skill", "UseItem");
                }
            }
        }

        // 轮胎爆炸，炸到角色或者轮胎失效
        void Tire_OnTireExplosion(Tire sender, Character target)
        {
            var targetPawn    = target.Context as CharacterPawn;
            if (targetPawn == null)
            {
                return;
            }

            var sourcePos     = sender.Transform.GetPawnPosition();
            var targetPos     = (Vector2)targetPawn.AvatarPawn.HitTransform.position;
            // The rotation turns Vector3.left toward the direction from tire to hit point. For a
            // target straight to the right, the direction is (1,0) and the effect turns half a
            // circle.
            var effectRot     = Quaternion.FromToRotation(Vector3.left, targetPos - sourcePos);

            var config        = ScenePawn.GetItemConfig(sender.ItemTemplate.Id);

            // The hit effect is created on the target's manager, so it is tracked and updated with
            // that character's other effects.
            targetPawn.GetComponent<CharacterEffectManager>().CreateEffect(config.HitEffect, sender.Id.ToString(), effectRot);
            targetPawn.GetComponent<CharacterAnimationPawn>().PlayAnimation(config.HitAnimation);
        }

        // 轮胎被放下
        void Tire_OnReleased(PickableItem sender, ItemPicker picker)
        {
            var config        = ScenePawn.GetItemConfig(sender.ItemTemplate.Id);

            m_animationPawn.PlayAnimation(config.SpecialAnimation);
            m_effectManager.CreateEffect(config.SpecialEffect, sender.Id.ToString());
        }

        // 轮胎汽化（正常使用完）
        void Tire_OnUsed(PickableItem sender, ItemPicker picker)
        {
            // Removes the looping effect stored under this id, such as one created by
            // Tire_OnReleased.
            m_effectManager.DestroyEffect(sender.Id.ToString());
        }

        // 轮胎中止（正常失效/捡起/落水）
        void Tire_OnInterrupted(PickableItem sender, ItemPicker picker)
        {
            var config        = ScenePawn.GetItemConfig(sender.ItemTemplate.Id);

            // Interruption shows the tire's hit effect on this character.
            m_effectManager.CreateEffect(config.HitEffect, sender.Id.ToString());
        }

        // 推（击中目标）
        void Push_OnTargetPushed(Push sender, Entity target, Physics.Vector2D direction)
        {
            var config         = ScenePawn.GetItemConfig(sender.ItemTemplate.Id);

            m_animationPawn.PlayAnimation(config.SpecialAnimation);

            // Oriented by turning Vector3.down toward the push direction. The returned object must
            // carry an AutoDestroyEffect component.
            var specialEffect = m_effectManager.CreateEffect(config.SpecialEffect, sender.Id.ToString(), Quaternion.FromToRotation(Vector3.down, direction.AsUnity()));
            specialEffect.GetComponent<AutoDestroyEffect>().Initialize(ScenePawn);

            // The push animation and effect play even without a target. The hit part needs both a
            // target and the picker's pawn.
            if (target == null || PickerPawn == null)
            {
                return;
            }

            var targetPawn    = target.Context as EntityPawn;
            if (targetPawn == null)
            {
                return;
            }

            var sourcePos     = (Vector2)m_characterPawn.AvatarPawn.GetSkeletonTransform(config.SpecialEffect.SkeletonNodeName).position;
            // Characters are aimed at their hit transform; any other target is cast to ItemPawn
            // and aimed at its position.
            var targetPos     = target is Character ? ((CharacterPawn)targetPawn).AvatarPawn.HitTransform.position : ((ItemPawn)targetPawn).transform.position;
            var effectRot     = Quaternion.FromToRotation(Vector3.left, (Vector2)targetPos - sourcePos);
            var effect        = config.HitEffect;

            if (target is Character)
            {
                targetPawn.GetComponent<CharacterEffectManager>().CreateEffect(effect, sender.Id.ToString(), effectRot);

                targetPawn.GetComponent<CharacterAnimationPawn>().PlayAnimation("Hurt");
            }
            else
            {
                // Non-character targets get the hit effect spawned straight into the scene,
                // untracked by any effect manager.
                CreateEffectPawn(effect.Prefab, targetPos, effectRot, ScenePawn.transform);
            }
        }

        // 推（奶酪掉落）
        void Push_OnCheeseDropped(Push sender, Cheese item, Physics.Vector2D direction)
        {
            if(PickerPawn == null)
            {
                return;
            }
            // The hit effect is turned toward the push direction and placed on the picker's pawn,
            // not on the cheese.
            var effectRot     = Quaternion.FromToRotation(Vector3.left, direction.AsUnity());
            var config        = ScenePawn.GetItemConfig(sender.ItemTemplate.Id);
            var effect        = config.HitEffect;

            PickerPawn.GetComponent<CharacterEffectManager>().CreateEffect(effect, sender.Id.ToString(), effectRot);
        }

        // 弹弓
        void Slingshot_OnShot(Slingshot sender, Character target, uint shootCount, Physics.Vector2D destination)
        {
            var config         = ScenePawn.GetItemConfig(sender.ItemTemplate.Id);

            m_animationPawn.PlayAnimation(config.SpecialAnimation);

            m_effectManager.CreateEffect(config.SpecialEffect, sender.Id.ToString());

            // A target whose context is not a CharacterPawn stops after the shot animation and
            // effect. A null target means the shot flies to the destination point instead.
            if (target != null && !(target.Context is CharacterPawn))
            {
                return;
            }

            var effect        = config.HitEffect;
            var targetPawn    = target?.Context as CharacterPawn;
            var sourcePos     = (Vector2)m_characterPawn.AvatarPawn.GetSkeletonTransform(effect.SkeletonNodeName).position;
            // The bullet aims at the target's hit point, or at the destination when there is no
            // target.
            var targetPos     = target != null ? (Vector2)targetPawn.AvatarPawn.HitTransform.position : destination.AsUnity();

            // The bullet comes straight from the pool rather than through the effect manager, so
            // no manager tracks it.
            var pawn          = ScenePawn.GameObjectPool.CreateInstance(effect.Prefab, sourcePos,
                Quaternion.FromToRotation(Vector3.left, targetPos - sourcePos), ScenePawn.transform);

            var bullet        = pawn.GetComponent<BulletEffect>();
            if (target != null)
            {
                bullet.Initialize(ScenePawn, target, null);
                // The hit sound plays only when the target is the local character.
                if (target.IsLocalCharacter)
                {
                    ScenePawn.SfxPlayer.Play("Motion", "CatHit");
                }
            }
            else
            {
                bullet.Initialize(ScenePawn, null, destination.AsUnity());
            }
        }

        // 弹弓收回
        void Slingshot_OnUsed(PickableItem sender, ItemPicker picker)
        {
            m_effectManager.DestroyEffect(sender.Id.ToString());
        }

        // jerry施放，角色透明
        void Fake_OnFakeStarted(Fake sender, HidableElement fakeableElement)
        {
            // Starting and ending the fake run the same refresh: visibility first, then the pawn.
            m_characterPawn.UpdateVisibility();
            m_characterPawn.UpdatePawn();
        }

        // jerry使用完毕，角色恢复透明度
        void Fake_OnUsed(PickableItem sender, ItemPicker picker)
        {
            m_characterPawn.UpdateVisibility();
            m_characterPawn.UpdatePawn();
        }
    }  // CharacterItemPawn
}  // Brivabex.Battle
