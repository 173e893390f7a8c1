/*
 * Builds a battle item entity from an ItemSettings message. It resolves the optional owner by id
 * and looks up the template by id. It then adds a movable Transform, at most one collider shaped
 * by the template's collider kind, an optional FieldOfView, and exactly one type-specific role
 * component chosen by the template's runtime type. The public properties cache these components so
 * that ItemComponent subclasses can reach their siblings through the item. Initialization throws
 * when the template id is unknown or when a collider or template kind has no case here.
 */
using Brivabex.Physics;
using Brivabex.Protocol.Battle.Physics;
using System;

namespace Brivabex.Protocol.Battle
{
	public sealed class Item : BattleEntity
	{
		/// <summary>
		/// Assigned only in OnInitialize, and stays null when the settings carry no OwnerEntityId.
		/// </summary>
		private Entity m_owner;

		protected override void OnInitialize()
		{
			base.OnInitialize();

			// A direct cast, so settings of any other type throw InvalidCastException here.
			var settings = (ItemSettings)Settings;
			// When the id is absent, Owner, OwnerCharacter and Team all read as null afterwards.
			if (settings.OwnerEntityId != null)
				m_owner = Scene.FindEntity((InstanceId)settings.OwnerEntityId.Value);

			// TemplateId must name an entry in the item config, otherwise the next check throws
			// with that id in the message.
			Template = DataConfig.Items.FindElement(settings.TemplateId);
			if (Template == null)
				throw new InvalidOperationException($"Item '{settings.TemplateId}' not exist");

			// The Transform is added before the colliders and roles, with IsStatic false so the
			// item can be moved.
			Transform = AddComponent<Transform>(new TransformSettings
			{
				Position = settings.Position,
				RotationAngle = settings.RotationAngle,
				IsStatic = false
			});

			// Collider
			var colliderTemplate = Template.Collider;
			// With no collider template, Collider, CircleCollider and BoxCollider all stay null.
			if (colliderTemplate != null)
			{
				switch (colliderTemplate)
				{
					// The template offset becomes the collider center, and the layer enum is cast
					// to int. Both the typed property and the shared Collider point at the same
					// instance, while BoxCollider stays null.
					case CircleColliderTemplate circleTemplate:
						var circleCollider = AddComponent<CircleCollider>(new CircleColliderSettings
						{
							Center = new Vector2D(circleTemplate.OffsetX, circleTemplate.OffsetY),
							Radius = circleTemplate.Radius,
							LayerId = (int)circleTemplate.LayerId
						});
						CircleCollider = circleCollider;
						Collider = circleCollider;
						break;
					case BoxColliderTemplate boxTemplate:
						var boxCollider = AddComponent<BoxCollider>(new BoxColliderSettings
						{
							Center = new Vector2D(boxTemplate.OffsetX, boxTemplate.OffsetY),
							Size = new Vector2D(boxTemplate.SizeX, boxTemplate.SizeY),
							LayerId = (int)boxTemplate.LayerId
                        });
                        BoxCollider = boxCollider;
                        Collider = boxCollider;
                        break;
                    // Any collider template subclass other than circle or box is rejected.
                    default:
                        throw new NotSupportedException();
				}
			}

			// A radius of zero or below adds no FieldOfView, so that property stays null.
			if (Template.ViewRadius > 0.0f)
			{
				FieldOfView = AddComponent<FieldOfView>(new FieldOfViewSettings
				{
					Radius = Template.ViewRadius
				});
			}

			// Each case sets Role and exactly one typed property. Only Cheese, TimeBomb,
			// BananaPeel, Tire, Catcher, QigongBomb and Bubble also get an ItemMotionController;
			// every other role leaves Motion null. A new template type needs its own case here, or
			// it throws.
			switch (Template)
			{
				case CheeseTemplate cheese:
					Motion = AddComponent<ItemMotionController>();
					Role = Cheese = AddComponent<Cheese>();
					break;
				case GluePuddleTemplate gluePuddle:
					Role = GluePuddle = AddComponent<GluePuddle>();
					break;
				case TimeBombTemplate timeBomb:
					Motion = AddComponent<ItemMotionController>();
					Role = TimeBomb = AddComponent<TimeBomb>();
					break;
                case BananaPeelTemplate bananaPeel:
                    Motion = AddComponent<ItemMotionController>();
                    Role = BananaPeel = AddComponent<BananaPeel>();
                    break;
                case SmokeScreenTemplate smokeScreen:
					Role = SmokeScreen = AddComponent<SmokeScreen>();
					break;
				case TireTemplate tire:
					Motion = AddComponent<ItemMotionController>();
					Role = Tire = AddComponent<Tire>();
					break;
				case CatcherTemplate catcher:
					Motion = AddComponent<ItemMotionController>();
					Role = Catcher = AddComponent<Catcher>();
					break;
				case AnywhereDoorTemplate anywhereDoor:
					Role = AnywhereDoor = AddComponent<AnywhereDoor>();
					break;
				case QigongBombTemplate qigongBomb:
					Motion = AddComponent<ItemMotionController>();
					Role = QigongBomb = AddComponent<QigongBomb>();
					break;
				case SkillPillTemplate skillPill:
					Role = SkillPill = AddComponent<SkillPill>();
					break;
				case EnergyCookieTemplate energyCookie:
					Role = EnergyCookie = AddComponent<EnergyCookie>();
					break;
				case AddBuffItemTemplate addBuffItem:
					Role = AddBuffItem = AddComponent<AddBuffItem>();
					break;
				case PushTemplate push:
					Role = Push = AddComponent<Push>();
					break;
				case SlingshotTemplate slingshot:
					Role = Slingshot = AddComponent<Slingshot>();
					break;
				case TombstoneTemplate tombstone:
					Role = Tombstone = AddComponent<Tombstone>();
					break;
				case FakeTemplate fake:
					Role = Fake = AddComponent<Fake>();
					break;
				case EnergyPotionTemplate energyPotion:
					Role = EnergyPotion = AddComponent<EnergyPotion>();
					break;
				case TreasureTemplate treasure:
					Role = Treasure = AddComponent<Treasure>();
					break;
				case PoisonTemplate poison:
					Role = Poison = AddComponent<Poison>();
					break;
                case BubbleTemplate bubble:
                    Motion = AddComponent<ItemMotionController>();
                    Role = Bubble = AddComponent<Bubble>();
                    break;
                default:
					throw new NotSupportedException(Template.ToString());
			}
		}

		public Entity Owner => m_owner;
        /// <summary>
        /// Null when there is no owner or the owner is not a Character.
        /// </summary>
        public Character OwnerCharacter => m_owner as Character;
        public ItemTemplate Template { get; private set; }
        /// <summary>
        /// Null unless the owner is a Character.
        /// </summary>
        public Team Team => OwnerCharacter?.Team;
        /// <summary>
        /// Non-null after a successful OnInitialize, because every template case assigns it. Of the
        /// typed role properties below, only the one matching the template is set.
        /// </summary>
        public ItemComponent Role { get; private set; } // 与类型相关的组件

        // 与类型相关的组件们
        public Cheese Cheese { get; private set; }
        public Tombstone Tombstone { get; private set; }
        public EnergyPotion EnergyPotion { get; private set; }
        public Treasure Treasure { get; private set; }
        public TimeBomb TimeBomb { get; private set; }
        public SmokeScreen SmokeScreen { get; private set; }
        public AnywhereDoor AnywhereDoor { get; private set; }
        public QigongBomb QigongBomb { get; private set; }
        public Poison Poison { get; private set; }
        public Bubble Bubble { get; private set; }
        public AddBuffItem AddBuffItem { get; private set; }
        public SkillPill SkillPill { get; private set; }
        public Push Push { get; private set; }
        public Slingshot Slingshot { get; private set; }
        public Tire Tire { get; private set; }
        public EnergyCookie EnergyCookie { get; private set; }
        public Catcher Catcher { get; private set; }
        public BananaPeel BananaPeel { get; private set; }
        public Fake Fake { get; private set; }
        public GluePuddle GluePuddle { get; private set; }

        // 共享的组件们
        public Transform Transform { get; private set; }
        /// <summary>
        /// The same object as CircleCollider or BoxCollider, whichever was created.
        /// </summary>
        public Collider Collider { get; private set; }
        public CircleCollider CircleCollider { get; private set; }
        public BoxCollider BoxCollider { get; private set; }
        public FieldOfView FieldOfView { get; private set; }
        /// <summary>
        /// Null for stationary roles such as GluePuddle or SmokeScreen.
        /// </summary>
        public ItemMotionController Motion { get; private set; }
	}
}
