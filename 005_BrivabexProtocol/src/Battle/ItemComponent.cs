/*
 * Base class for the item role components. Every property forwards to the owning Item on each
 * read, so a component reaches its transform, collider, owner and sibling roles without storing
 * its own references. Values that are still unassigned, or null for this template, read as null
 * here too.
 */
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public abstract class ItemComponent : BattleComponent
    {
        /// <summary>
        /// Throws InvalidCastException if the component is attached to an entity that is not an
        /// Item.
        /// </summary>
        public Item Item => (Item)Entity;
        public Entity Owner => Item.Owner;
        public Character OwnerCharacter => Item.OwnerCharacter;
        public ItemTemplate ItemTemplate => Item.Template;
        public Transform Transform => Item.Transform;
        /// <summary>
        /// Null when the template defined no collider; Motion and FieldOfView can likewise be null.
        /// </summary>
        public Collider Collider => Item.Collider;
        public CircleCollider CircleCollider => Item.CircleCollider;
        public BoxCollider BoxCollider => Item.BoxCollider;
        public FieldOfView FieldOfView => Item.FieldOfView;
        public ItemMotionController Motion => Item.Motion;
        public Team Team => Item.Team;
        /// <summary>
        /// The item's single role component, which for a role subclass is normally this same
        /// component.
        /// </summary>
        public ItemComponent Role => Item.Role;
        public Cheese Cheese => Item.Cheese;
        public Tombstone Tombstone => Item.Tombstone;
        public EnergyPotion EnergyPotion => Item.EnergyPotion;
        public TimeBomb TimeBomb => Item.TimeBomb;
        public SmokeScreen SmokeScreen => Item.SmokeScreen;
        public AnywhereDoor AnywhereDoor => Item.AnywhereDoor;
        public QigongBomb QigongBomb => Item.QigongBomb;
        public Poison Poison => Item.Poison;
        public Bubble Bubble => Item.Bubble;
        public AddBuffItem AddBuffItem => Item.AddBuffItem;
        public SkillPill SkillPill => Item.SkillPill;
        public Push Push => Item.Push;
        public Slingshot Slingshot => Item.Slingshot;
        public Tire Tire => Item.Tire;
        public EnergyCookie EnergyCookie => Item.EnergyCookie;
        public Catcher Catcher => Item.Catcher;
        public BananaPeel BananaPeel => Item.BananaPeel;
        public Fake Fake => Item.Fake;
        public GluePuddle GluePuddle => Item.GluePuddle;
    }
}
