/*
 * A watchtower element gives a buff to characters inside a circular trigger and takes it away when
 * they leave. The template names the buff and sets the trigger radius. At initialization the
 * component adds a circle collider on the trigger layer, centred on the template's box collider
 * offset. Only the server subscribes to enter and exit and changes buffs, using this component's
 * Id as the buff source.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using FastBuff;
using Brivabex.Protocol.Utils;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    [ProtoSharp.ProtoMessage, FbMessage]
    public class TelescopeTemplate : SceneElementTemplate
    {
        #region 字段
        [ProtoSharp.ProtoField(1), FbField(1)]
        public string BuffTemplateId = "Telescope";
        [ProtoSharp.ProtoField(2), FbField(2)]
        public float TriggerRadius = 2f;
        #endregion

        public override void Validate()
        {
            base.Validate();
            this.ValidateColliderExists();
            this.BuffTemplateId.ValidateNotEmpty("进入瞭望塔范围增加的Buff.");
            this.TriggerRadius.ValidateGreaterThanZero("瞭望塔的范围");
        }
    }

    public sealed class Telescope : SceneElementComponent
    {
        #region Unity
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // The cast throws InvalidCastException unless the template's collider is a box. Only
            // the box's offset is used; the trigger's size comes from TriggerRadius alone.
            var boxCollider = (BoxColliderTemplate)this.TheTemplate.CreateCollider();
            this.Trigger = this.Entity.AddComponent<CircleCollider>(
            new CircleColliderSettings
            {
                Center = boxCollider.Offset,
                Radius = this.TheTemplate.TriggerRadius,
                LayerId = (int)CollisionLayer.Trigger
            });
        }

        /// <summary>
        /// Subscription happens under the same IsServer condition as the unsubscription in
        /// OnDestroy, so the handlers are attached and detached as a pair.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            if (IsServer)
            {
                Trigger.OnCollisionEnter += OnCollisionEnter;
                Trigger.OnCollisionExit += OnCollisionExit;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (IsServer)
            {
                Trigger.OnCollisionEnter -= OnCollisionEnter;
                Trigger.OnCollisionExit -= OnCollisionExit;
            }
        }

        private void OnCollisionEnter(Collider collider)
        {
            if (IsServer)
            {
                Character character;
                if (collider.IsCharacterCollider(out character))
                {
                    if (character.Mimic == null) //变形杀手在变形期间不走下面的逻辑
                    {
                        // The buff is added only if the manager accepts new buffs and no slot for
                        // this buff id exists yet, so a character that already has it does not get
                        // a second copy.
                        if (character.BuffManager.CanAddBuff())
                        {
                            if (!character.BuffManager.HasBuffSlot(this.TheTemplate.BuffTemplateId))
                            {
                                // This telescope's Id is passed as the source so that
                                // OnCollisionExit can remove exactly this grant through
                                // ApplyBuffRemovedEventBySource.
                                character.BuffManager.ApplyBuffAddedEvent(this.TheTemplate.BuffTemplateId, (uint)this.Id, UInt32.MaxValue, 1);
                            }
                        }
                    }
                }
            }
        }

        private void OnCollisionExit(Collider collider)
        {
            if (IsServer)
            {
                Character character;
                if (collider.IsCharacterCollider(out character))
                {
                    if (character.Mimic == null) //变形杀手在变形期间不走下面的逻辑
                    {
                        if (character.BuffManager.HasBuffSlot(this.TheTemplate.BuffTemplateId))
                        {
                            character.BuffManager.ApplyBuffRemovedEventBySource(this.TheTemplate.BuffTemplateId, (uint)this.Id);
                        }
                    }
                }
            }
        }
        #endregion

        #region 字段
        internal TelescopeTemplate TheTemplate
        {
            get { return (TelescopeTemplate)this.ElementTemplate; }
        }
        /// <summary>
        /// Created in OnInitialize; OnStart and OnDestroy dereference it.
        /// </summary>
        private CircleCollider Trigger { get; set; }
        #endregion
    }
}
