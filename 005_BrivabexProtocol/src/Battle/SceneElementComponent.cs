/*
 * Gives each role component of a scene element shortcut access to its owning element and to every
 * component that element holds. Each property forwards to the element on every read. Values
 * therefore reflect what the element has assigned at that moment, and are null for parts its
 * template did not produce.
 */
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    /// <summary>
    /// 场景元素的本质是和某一种模板绑定的"角色", 而不是一种组件!
    /// (因为每一种场景元素的角色, 在战斗模拟器中的行为不一样, 暂时无法合并为一种组件!)
    /// </summary>
    public abstract class SceneElementComponent : BattleComponent
    {
        /// <summary>
        /// The owning entity is cast on every access, so attaching a subclass to an entity that is
        /// not a SceneElement makes every property below throw InvalidCastException.
        /// </summary>
        public SceneElement Element => (SceneElement)Entity;
        public SceneElementTemplate ElementTemplate => Element.Template;
        public Transform Transform => Element.Transform;
        public FieldOfView FieldOfView => Element.FieldOfView;
        public Collider Collider => Element.Collider;
        public CircleCollider CircleCollider => Element.CircleCollider;
        public BoxCollider BoxCollider => Element.BoxCollider;
        public SceneElementComponent Role => Element.Role;
        public BlockableElement BlockableElement => Element.BlockableElement;
        public CharacterSpawner CharacterSpawner => Element.CharacterSpawner;
        public CheeseSpawnableArea CheeseSpawnableArea => Element.CheeseSpawnableArea;
        public CheeseStorageSpot CheeseStorageSpot => Element.CheeseStorageSpot;
        public Door Door => Element.Door;
        public HidableElement HidableElement => Element.HidableElement;
        public NonBlockableElement NonBlockableElement => Element.NonBlockableElement;
        public OneWayPassage OneWayPassage => Element.OneWayPassage;
        public Broom Broom => Element.Broom;
        public Vehicle Vehicle => Element.Vehicle;
        /// <summary>
        /// Non-null only when the element is a broom, since only that case adds a motion
        /// controller.
        /// </summary>
        public VehicleMotionController Motion => Element.Motion;
        public CheeseLamp CheeseLamp => Element.CheeseLamp;
        public CheeseSpawner2 CheeseSpawner2 => Element.CheeseSpawner2;
        public ElectricityDevice ElectricityDevice => Element.ElectricityDevice;
        public Trampoline Trampoline => Element.Trampoline;
        public SpeedChangeableAreaController SpeedChangeableAreaController => Element.SpeedChangeableAreaController;
        public SpeedChangeableArea SpeedChangeableArea => Element.SpeedChangeableArea;
        public Waypoint Waypoint => Element.Waypoint;
        /// <summary>
        /// These two expose the element's TreasureSpawner and TreasureSpawnableArea under different
        /// names; they return the same objects.
        /// </summary>
        public TreasureSpawner PickableItemSpawner => Element.TreasureSpawner;
        public TreasureSpawnableArea PickableItemSpawnableArea => Element.TreasureSpawnableArea;
        public Telescope Telescope => Element.Telescope;
        public EnergyPotionSpawnableArea EnergyPotionSpawnableArea => Element.EnergyPotionSpawnableArea;
        public EnergyPotionSpawner EnergyPotionSpawner => Element.EnergyPotionSpawner;
    }
}
