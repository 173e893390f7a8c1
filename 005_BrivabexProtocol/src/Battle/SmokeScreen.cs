/*
 * Defines a smoke screen item, the serializable data for its template, snapshot and events, and
 * its server-side behaviour. The snapshot takes its StopTime from the item's settings. While a
 * character touches the smoke's collider, a hider that can hide is concealed. Other enemy
 * characters instead get the smoke buff, which lasts until StopTime, and their id is logged once
 * through SmokeEffectTakenEvent. Leaving the smoke reverses the concealment or removes the buff.
 * After StopTime, the smoke reveals friendly hiders inside it and removes its item entity from the
 * scene.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;
using Collider = Brivabex.Protocol.Battle.Physics.Collider;

namespace Brivabex.Protocol.Battle
{
    [ProtoMessage, FbMessage]
    public class SmokeScreenTemplate : ItemTemplate
    {
        [ProtoField(1), FbField(1), XmlAttribute]
        public uint ExistenceDuration = 3000u;
        
        [ProtoField(2), FbField(2), XmlAttribute]
        public string SmokeBuffTemplateId = "Smoke";

        public override void Validate()
        {
            base.Validate();
            ExistenceDuration.ValidateNotZero("存在时间（毫秒）");
            SmokeBuffTemplateId.ValidateNotEmpty("猫在烟雾中的Buff");
        }
    }

    [ProtoMessage, FbMessage]
    public class SmokeScreenSnapshot : ComponentSnapshot.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
        
        [ProtoField(2, Rule = ProtoFieldRule.Optional), FbField(2, Rule = FbFieldRule.Optional)]
        public List<uint> EffectEntityIds;
    }

    [ProtoMessage, FbMessage]
    public class SmokeCountdownStartedEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint StopTime;
    }

    [ProtoMessage, FbMessage]
    public class SmokeExplodedEvent : Event.IArgs
    {
    }
    
    [ProtoMessage, FbMessage]
    public class SmokeEffectTakenEvent : Event.IArgs
    {
        [ProtoField(1), FbField(1)]
        public uint EffectEntityId;
    }

    public sealed class SmokeScreen : ItemComponent
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // StopTime comes from the item's EndTime setting and is later used as the smoke buff's
            // end time.
            State = new SmokeScreenSnapshot
            {
                StopTime = ((ItemSettings) Item.Settings).EndTime.Value,
            };
            IsUpdateEnabled = true;
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Only the server reacts to collisions. Enter and stay share one handler, so a
            // character is checked on every contact tick.
            if (IsServer)
            {
                Collider.OnCollisionEnter += OnCollisionEnterOrStay;
                Collider.OnCollisionStay += OnCollisionEnterOrStay;
                Collider.OnCollisionExit += OnCollisionExit;
            }
        }

        protected override void OnDestroy()
        {
            if (IsServer)
            {
                // Handlers are removed with the same IsServer condition under which they were
                // added.
                Collider.OnCollisionEnter -= OnCollisionEnterOrStay;
                Collider.OnCollisionStay -= OnCollisionEnterOrStay;
                Collider.OnCollisionExit -= OnCollisionExit;
            }

            base.OnDestroy();
        }

        private void OnCollisionEnterOrStay(Collider collider)
        {
            if (collider.Entity is Character character)
            {
                // A character that can hide here and is not already hiding is concealed. Any other
                // character, including one already hidden here, falls through to the enemy checks.
                if (character.SmokeHider != null && character.SmokeHider.CanHide(this, true) &&
                    !character.SmokeHider.IsHidingIn(this))
                {
                    // 潜行
                    character.SmokeHider.ApplyIsHidingChangedEvent(this);
                }
                else 
                {
                    if (OwnerCharacter.Team.IsEnemy(character.Team))
                    {
                        // Each enemy id is logged once, no matter how many contact ticks the enemy
                        // spends in the smoke.
                        if (TheState.EffectEntityIds == null || !TheState.EffectEntityIds.Contains((uint) character.Id))
                        {
                            ApplyEvent(new SmokeEffectTakenEvent
                            {
                                EffectEntityId = (uint) character.Id,
                            });
                        }

                        Buff existBuff = character.BuffManager.FindBuffBySource(TheTemplate.SmokeBuffTemplateId, Id);
                        // The smoke's own Id is used as the buff source, so a stay tick does not
                        // add a second buff, and this smoke's buff is not confused with one from
                        // another smoke.
                        if (existBuff == null && character.BuffManager.CanAddBuff())
                        {
                            // The buff ends at the smoke's StopTime instead of after a fixed
                            // duration.
                            character.BuffManager.ApplyBuffAddedEvent(TheTemplate.SmokeBuffTemplateId,
                                (uint)Id, TheState.StopTime, 1u);
                            // 命中表现
                            OwnerCharacter.SkillManager.ApplySkillEffectsTakenEvent((uint)character.Id,
                                ItemTemplate.Id);
                        }
                    }
                }
            }
        }
        
        private void OnCollisionExit(Collider collider)
        {
            if (collider.IsCharacterCollider(out Character character))
            {
                // Leaving the smoke either reveals a character hidden here or strips this smoke's
                // buff from an enemy, matched by the same source id.
                if (character.SmokeHider != null && character.SmokeHider.IsHidingIn(this))
                {
                    // 现形
                    character.SmokeHider.ApplyIsHidingCancelChangedEvent(this);
                }
                else 
                {
                    if (OwnerCharacter.Team.IsEnemy(character.Team))
                    {
                        character.BuffManager.ApplyBuffRemovedEventBySource(TheTemplate.SmokeBuffTemplateId, (uint)Id);
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            
            // After StopTime, friendly ground mice inside the circle that are hiding in this smoke
            // are revealed first, and then the item entity is removed.
            if (IsServer && Simulator.Time > TheState.StopTime)
            {
                // 现形
                IEnumerable<Character> characters = Scene.QueryCharactersInCircle(OwnerCharacter, 
                    Transform.Position + CircleCollider.Center,
                    CircleCollider.Radius, TargetTeamFilter.FriendsAndSelf, TargetRoleFilter.Mouse, 
                    TargetStatusFilter.Ground);
                foreach (Character character in characters)
                {
                    if (character.SmokeHider.IsHidingIn(this))
                    {
                        character.SmokeHider.ApplyIsHidingCancelChangedEvent(this);
                    }
                }
                
                Scene.ApplyEvent(Scene.CreateEntityRemovedEvent(Item.Id));
            }
        }

        protected override void OnEventApplied(Event.IArgs args)
        {
            base.OnEventApplied(args);

            if (args is SmokeEffectTakenEvent e)
            {
                // The list is created on the first logged id.
                TheState.EffectEntityIds ??= new List<uint>();
                TheState.EffectEntityIds.Add(e.EffectEntityId);
            }
        }

        private SmokeScreenSnapshot TheState => (SmokeScreenSnapshot) State;
        private SmokeScreenTemplate TheTemplate => (SmokeScreenTemplate) ItemTemplate;
    }
}
