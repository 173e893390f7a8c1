/*
 * Decides whether this character is visible to an observing team or character, whether it resists
 * an interruption, and how an interruption is passed on to its other components. Both CanBeSeen
 * overloads call CanBeSeenHelper, which tests in turn friendship, a releasing Fake item, smoke and
 * then grass. Grass hiding is lifted when any character in the scene passes CanGrassHiderBeSeen.
 * TryImmuneItem and ApplyInterruptEvents do not change this component; they apply stop or abort
 * events on the character's bubble, item, skill, vehicle and cheese components.
 */
using System;
using System.Linq;
using Brivabex.Protocol.Battle;
using Brivabex.Protocol.Battle.Physics;
using Brivabex.Protocol.Characters;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// Has no fields, so it serializes as an empty message.
    /// </summary>
    [ProtoMessage]
    [FbMessage]
    public class CharacterRoleSnapshot : ComponentSnapshot.IArgs { }

    public abstract class CharacterRoleComponent : CharacterComponent
    {
        /// <summary>
        /// Passes no observer character, so the result depends only on team relations and on the
        /// characters in the scene.
        /// </summary>
        public bool CanBeSeen(Team team)
        {
            return CanBeSeenHelper(team, null);
        }

        public bool CanBeSeen(Character character)
        {
            return CanBeSeenHelper(character.Team, character);
        }

        /// <summary>
        /// The order decides the result: a friendly observer sees the character even while it is
        /// smoked or in grass, and the Fake and smoke checks return before grass is ever tested.
        /// </summary>
        private bool CanBeSeenHelper(Team observerTeam, Character observerCharacter)
        {
            // Friendly always see themselves
            if (Team.IsFriend(observerTeam))
            {
                return true;
            }

            // 正在释放Fake道具期间，不能被对方看到
            if (ItemPicker != null && ItemPicker.HoldingItem is Fake && ((Fake)ItemPicker.HoldingItem).IsReleasing)
            {
                return false;
            }

            // Hidden by smoke
            if (SmokeHider.IsHiding)
            {
                return false;
            }

            // Check grass hider
            if (GrassHider.IsHiding)
            {
                // One qualifying character in the scene is enough to expose the grass hider; Any
                // stops at the first match.
                if (Scene.Characters.Any(c => CanGrassHiderBeSeen(c, observerTeam, observerCharacter)))
                {
                    return true;
                }
                return false;
            }

            // Not hide by any condition, so can be seen
            return true;
        }

        /// <summary>
        /// A character exposes the hider only when it is friendly to the observing team and either
        /// shares the hider's grass group or is a mouse in ghost or ghost-preparing state within
        /// its own view radius.
        /// </summary>
        private bool CanGrassHiderBeSeen(Character character, Team observerTeam, Character observerCharacter)
        {
            // Only friendly characters can make enemy grass hider be seen
            if (!character.Team.IsFriend(observerTeam))
            {
                return false;
            }

            // Some friendly characters have same grass group.
            if (character.GrassHider.GrassGroupId == GrassHider.GrassGroupId)
            {
                return true;
            }

            // 处于灵魂状态的友方角色，能看到其视野半径内的草丛隐藏者
            if (character.Mouse != null
                && (character.Mouse.IsGhost || character.Mouse.IsGhostPreparing))
            {
                // 自行计算距离，判断是否在视野半径内
                var distanceSquared = (Transform.Position - character.Transform.Position).LengthSquared();
                // Squared values are compared, so no square root is needed: with radius 5 and
                // distance 4, 16 < 25 and the hider is seen, but at exactly distance 5, 25 < 25 is
                // false and it stays hidden.
                var VisionSquared = character.FieldOfView.Radius * character.FieldOfView.Radius;
                if (distanceSquared < VisionSquared)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 免疫打断
        /// </summary>
        public bool TryImmuneItem(string[] CanImmuneItems)
        {
            //1、拥有泡泡罩
            if ((BubbleOperator.Bubble?.IsBubbleShield??false) && CanImmuneItems?.Contains(BubbleOperator.Bubble.Template.Id) == true)
            {
                // The bubble is tested first, so a shielded character that is also releasing a
                // listed item loses its shield and keeps using the item. A null list never grants
                // immunity, because `?.Contains(...) == true` is false.
                BubbleOperator.Bubble.ApplyBubbleShieldBrokenEvent();
                return true;
            }

            //2、正在使用道具
            if (ItemPicker?.HoldingItem?.IsReleasing == true && CanImmuneItems?.Contains(ItemPicker.HoldingItem.Template.Id) == true)
            {
                // Stopping the item is the price of immunity; the method returns true so the
                // caller can skip the interruption.
                ItemPicker.ApplyItemHoldingStoppedEvents();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each flag is tested on its own, so a combined filter can stop several activities in one
        /// call. Skills are touched only when a skill list is given, and items only when the held
        /// item is releasing and its template id is in the item list.
        /// </summary>
        internal void ApplyInterruptEvents(Character interrupter, InterruptionFilter filter, string[] canInterruptSkills = null, string[] canInterruptItems = null)
        {
            if ((filter & InterruptionFilter.Skill) != 0 && canInterruptSkills != null)
            {
                SkillManager.TryInterruptSkill(canInterruptSkills);
            }
            if ((filter & InterruptionFilter.Item) != 0 && ItemPicker?.HoldingItem?.IsReleasing == true && canInterruptItems != null && canInterruptItems.Contains(ItemPicker.HoldingItem.Template.Id))
            {
                ItemPicker.ApplyItemHoldingStoppedEvents();
            }
            if ((filter & InterruptionFilter.TrampolinistAim) != 0 && Trampolinist?.IsAiming == true)
            {
                Trampolinist.ApplyAimAbortedEvents();
            }
            if ((filter & InterruptionFilter.DriveVehicle) != 0 && VehicleDriver?.CanAbortDrivingVehicle() == true)
            {
                VehicleDriver.ApplyDrivingCompletedEvents();
            }
            if ((filter & InterruptionFilter.EatCheese) != 0 && CheeseEater?.CanAbortEatCheese() == true)
            {
                CheeseEater.ApplyCheeseEatingAbortedEvent();
            }
            if ((filter & InterruptionFilter.TransportCheese) != 0 && CheeseTransporter?.CanAbortTransportCheese() == true)
            {
                CheeseTransporter.ApplyTransportAbortedEvent(interrupter);
            }
        }

        /// <summary>
        /// The check goes from this character's template role to the other character's role, so the
        /// result depends on that role's own rule and need not be symmetric.
        /// </summary>
        public bool IsNatualEnemy(Character character)
        {
            return CharacterTemplate.Role.IsNaturalEnemy(character.Template.Role);
        }
    }
}
