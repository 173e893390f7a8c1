/*
 * Builds a battle scene element from the template named in its settings when the entity
 * initializes. It attaches a transform, an optional circle or box collider and an optional field
 * of view, then one role component chosen by the template's concrete type. Each attached component
 * is also kept in a typed property, so other code can reach it directly. Properties for parts the
 * template does not produce stay null. A missing template throws InvalidOperationException, and an
 * unhandled collider shape or template type throws NotSupportedException.
 */
using System;
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
    public sealed class SceneElement : BattleEntity
    {
        /// <summary>
        /// Base initialization runs first, then components are added in a fixed order: transform,
        /// collider, field of view, role. By the time the role component is added, the transform,
        /// collider and view properties it reads through SceneElementComponent are already
        /// assigned.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // This is a hard cast, so settings of any other type throw InvalidCastException here
            // instead of giving a null element id.
            var elementSettings = (SceneElementSettings)Settings;
            // The template is looked up by id in the scene template's element list. Everything
            // built below depends on it, so a failed lookup stops initialization before any
            // component is added.
            Template = Scene.Template.Elements.FindElement(elementSettings.ElementId);
            if (Template == null)
                throw new InvalidOperationException($"Failed to find scene element '{elementSettings.ElementId}'");

            // Position and rotation are copied once from the template. IsStatic is false only for
            // VehicleTemplate instances and true for every other template type.
            var transformSettings = new TransformSettings() {
                Position = new Vector2D(Template.PositionX, Template.PositionY),
                RotationAngle = Template.RotationAngle,
                IsStatic = !(Template is VehicleTemplate),  //公共的载具, 也会有运动
            };
            Transform = AddComponent<Transform>(transformSettings);

            // A null collider template is allowed. It leaves Collider, CircleCollider and
            // BoxCollider all null, so callers must check Collider before using it.
            ColliderTemplate colliderTemplate = Template.CreateCollider();
            if (colliderTemplate != null)
            {
                // Exactly one shape-specific property is set together with Collider, so when a
                // collider exists it is the same object as CircleCollider or BoxCollider. Any
                // other shape throws after the transform has already been added.
                switch (colliderTemplate)
                {
                    case CircleColliderTemplate template:
                        {
                            // The template offset is passed as Center, and the layer enum is
                            // stored as its integer value.
                            var settings = new CircleColliderSettings {
                                Center = new Vector2D(template.OffsetX, template.OffsetY),
                                Radius = template.Radius,
                                LayerId = (int)template.LayerId,
                            };
                            this.CircleCollider = AddComponent<CircleCollider>(settings);
                            Collider = CircleCollider;

                            break;
                        }
                    case BoxColliderTemplate template:
                        {
                            var settings = new BoxColliderSettings {
                                Center = new Vector2D(template.OffsetX, template.OffsetY),
                                Size = new Vector2D(template.SizeX, template.SizeY),
                                LayerId = (int)template.LayerId,
                            };
                            this.BoxCollider = AddComponent<BoxCollider>(settings);
                            Collider = BoxCollider;

                            break;
                        }
                    default: throw new NotSupportedException();
                }
            }

            // ViewRadius is nullable, and a null or non-positive value fails this test and leaves
            // FieldOfView null. For example, null or 0 adds nothing, while 5 adds a field of view
            // with radius 5; .Value is only read once the radius is known to be positive.
            if (Template.ViewRadius > 0)   //场景元素, 默认没有扫描功能, 需要的话自己添加
            {
                FieldOfView = AddComponent<FieldOfView>(
                    new FieldOfViewSettings() {
                        Radius = Template.ViewRadius.Value,
                    });
            }

            // Type patterns are tested top to bottom and the first match wins, so if one template
            // type derived from another listed earlier, reordering cases would change the attached
            // role. A template type with no case throws NotSupportedException after the transform,
            // collider and view have already been added.
            switch (Template)
            {
                case BlockableElementTemplate template:
                    {
                        // Each case assigns the same new component to Role and to its own typed
                        // property. Role therefore holds the single role component, and every
                        // other role property stays null.
                        Role = BlockableElement = AddComponent<BlockableElement>(null);
                        break;
                    }
                case CharacterSpawnerTemplate template:
                    {
                        Role = CharacterSpawner = AddComponent<CharacterSpawner>(null);
                        break;
                    }
                case CheeseSpawnableAreaTemplate template:
                    {
                        Role = CheeseSpawnableArea = AddComponent<CheeseSpawnableArea>(null);
                        break;
                    }
                case CheeseStorageSpotTemplate template:
                    {
                        Role = CheeseStorageSpot = AddComponent<CheeseStorageSpot>(null);
                        break;
                    }
                case DoorTemplate template:
                    {
                        Role = Door = AddComponent<Door>(null);
                        break;
                    }
                case HidableElementTemplate template:
                    {
                        Role = HidableElement = AddComponent<HidableElement>(null);
                        break;
                    }
                case NonBlockableElementTemplate template:
                    {
                        Role = NonBlockableElement = AddComponent<NonBlockableElement>(null);
                        break;
                    }
                case OneWayPassageTemplate template:
                    {
                        Role = OneWayPassage = AddComponent<OneWayPassage>(null);
                        break;
                    }
                // The broom case is the only one that fills two role properties and adds a second
                // component. Broom and Vehicle refer to the same object, Role points to it, and
                // VehicleMotionController makes Motion non-null only for brooms.
                case BroomTemplate template:
                    {
                        Vehicle = Broom = AddComponent<Broom>(null);
                        Role = Vehicle;
                        Motion = AddComponent<VehicleMotionController>(null);
                        break;
                    }
                case CheeseLampTemplate template:
                    {
                        Role = CheeseLamp = AddComponent<CheeseLamp>(null);
                        break;
                    }
                case CheeseSpawner2Template template:
                    {
                        Role = CheeseSpawner2 = AddComponent<CheeseSpawner2>(null);
                        break;
                    }
                case ElectricityDeviceTemplate template:
                    {
                        Role = ElectricityDevice = AddComponent<ElectricityDevice>(null);
                        break;
                    }
                case TrampolineTemplate template:
                    {
                        Role = Trampoline = AddComponent<Trampoline>(null);
                        break;
                    }
                case SpeedChangeableAreaControllerTemplate template:
                    {
                        Role = SpeedChangeableAreaController = AddComponent<SpeedChangeableAreaController>(null);
                        break;
                    }
                case SpeedChangeableAreaTemplate template:
                    {
                        Role = SpeedChangeableArea = AddComponent<SpeedChangeableArea>(null);
                        break;
                    }
                case WaypointTemplate template:
                    {
                        Role = Waypoint = AddComponent<Waypoint>(null);
                        break;
                    }
                case TreasureSpawnerTemplate template:
                    {
                        Role = TreasureSpawner = AddComponent<TreasureSpawner>(null);
                        break;
                    }
                case TreasureSpawnableAreaTemplate template:
                    {
                        Role = TreasureSpawnableArea = AddComponent<TreasureSpawnableArea>(null);
                        break;
                    }
                case TelescopeTemplate template:
                    {
                        Role = Telescope = AddComponent<Telescope>(null);
                        break;
                    }
                case EnergyPotionSpawnerTemplate template:
                    {
                        Role = EnergyPotionSpawner = AddComponent<EnergyPotionSpawner>(null);
                        break;
                    }
                case EnergyPotionSpawnableAreaTemplate template:
                    {
                        Role = EnergyPotionSpawnableArea = AddComponent<EnergyPotionSpawnableArea>(null);
                        break;
                    }
                default: throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Assigned once in OnInitialize and null before it runs.
        /// </summary>
        public SceneElementTemplate Template { get; private set; }
        /// <summary>
        /// Holds the one role component chosen by template type. Among the typed role properties
        /// below, only the matching one is non-null.
        /// </summary>
        public SceneElementComponent Role { get; private set; }
        public BlockableElement BlockableElement { get; private set; }
        public CharacterSpawner CharacterSpawner { get; private set; }
        public CheeseSpawnableArea CheeseSpawnableArea { get; private set; }
        public CheeseStorageSpot CheeseStorageSpot { get; private set; }
        public Door Door { get; private set; }
        public HidableElement HidableElement { get; private set; }
        public NonBlockableElement NonBlockableElement { get; private set; }
        public OneWayPassage OneWayPassage { get; private set; }
        public Broom Broom { get; private set; }
        /// <summary>
        /// Set only in the broom case, where it is the same object as Broom.
        /// </summary>
        public Vehicle Vehicle { get; private set; }
        public VehicleMotionController Motion { get; private set; }
        public CheeseLamp CheeseLamp { get; private set; }
        public CheeseSpawner2 CheeseSpawner2 { get; private set; }
        public ElectricityDevice ElectricityDevice { get; private set; }
        public Trampoline Trampoline { get; private set; }
        public SpeedChangeableAreaController SpeedChangeableAreaController { get; private set; }
        public SpeedChangeableArea SpeedChangeableArea { get; private set; }
        public Waypoint Waypoint { get; private set; }
        public TreasureSpawner TreasureSpawner { get; private set; }
        public TreasureSpawnableArea TreasureSpawnableArea { get; private set; }
        public Telescope Telescope { get; private set; }
        public EnergyPotionSpawnableArea EnergyPotionSpawnableArea { get; private set; }
        public EnergyPotionSpawner EnergyPotionSpawner { get; private set; }
        public Transform Transform { get; private set; }
        public FieldOfView FieldOfView { get; private set; }
        /// <summary>
        /// Null when the template has no collider; otherwise it is the same instance as
        /// CircleCollider or BoxCollider.
        /// </summary>
        public Collider Collider { get; private set; }
        public CircleCollider CircleCollider { get; private set; }
        public BoxCollider BoxCollider { get; private set; }
    }
}
