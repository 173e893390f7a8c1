/*
 * Builds a battle character from its CharacterSettings. OnInitialize finds the owning entity,
 * looks up the character and skin templates, and then attaches components, keeping a reference to
 * each in a property so other code can reach it directly. Which components exist depends on a
 * branch. A mimic gets only the Mimic role plus the common set. Any other character gets either
 * the Cat or the Mouse role with its own helpers, plus shared vehicle, time-bomb, trampoline and
 * item components. The skill component is picked by the runtime type of the skill template.
 * CharacterComponent is the base for components on a Character and forwards these references from
 * the owning Character, so a component sees null for anything its character's branch did not add.
 */
using System;
using Brivabex.Protocol.Battle.AI;
using Brivabex.Protocol.Battle.Physics;

namespace Brivabex.Protocol.Battle
{
using Brivabex.Protocol.Characters;

    /// <summary>
    /// Every component property has a private setter and is assigned only inside OnInitialize. Each
    /// one reads null until its AddComponent line has run. The role-specific ones stay null for
    /// characters that took the other branch.
    /// </summary>
    public sealed class Character : BattleEntity
    {
        /// <summary>
        /// Casts the base Settings on every read. It assumes the entity was created with
        /// CharacterSettings; any other settings type throws InvalidCastException here.
        /// </summary>
        private CharacterSettings TheSettings { get { return (CharacterSettings)this.Settings; } }

        /// <summary>
        /// Walks up the ownership chain. A player owner supplies the name, and a character owner is
        /// asked for its own DisplayName in turn. So a character owned by a character that a player
        /// owns shows that player's name. With no owner the result is null.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (this.Player != null)
                    return this.Player.UserDisplayName;
                else if (this.OwnerCharacter != null)
                    return this.OwnerCharacter.DisplayName;
                else
                    return null;
            }
        }
        public string DisplayNameKey { get { return TheSettings.DisplayNameKey; } }
        public Entity Owner { get; private set; }
        public Player Player { get; private set; }
        public Character OwnerCharacter { get; private set; }
        /// <summary>
        /// Resolves the team the same way as DisplayName: first through the player, then
        /// recursively through the owning character. It is null for a character with no owner.
        /// </summary>
        public Team Team { get { return this.Player?.Team ?? this.OwnerCharacter?.Team; } }
        public CharacterTemplate Template { get; private set; }
        public CharacterProps.Skin CurrentSkin { get { return TheSettings.CurrentSkin; } }
        public SkinTemplate CurrentSkinTemplate { get; private set; }
        public Transform Transform { get; private set; }
        public CircleCollider Collider { get; private set; }
        public CharacterRoleComponent Role { get; private set; }
        public Cat Cat { get; private set; }
        public Mouse Mouse { get; private set; }
        public Mimic Mimic { get; private set; }
        public FieldOfView FieldOfView { get; private set; }
        public LifeManager Life { get; private set; }
        public BuffManager BuffManager { get; private set; }
        public SkillManager SkillManager { get; private set; }
        public CharacterMotionController Motion { get; private set; }
        public CheeseEater CheeseEater { get; private set; }
        public EnergyPotionEater EnergyPotionEater { get; private set; }        
        public CheeseTransporter CheeseTransporter { get; private set; }
        public TombstoneCharger TombstoneCharger { get; private set; }
        public EnergyPotionPicker EnergyPotionPicker { get; private set; }          
        public BananaPeelSkater BananaPeelSkater { get; private set; }
        public VehicleDriver VehicleDriver { get; private set; }
        public TimeBombTransporter TimeBombTransporter { get; private set; }
        public SmokeHider SmokeHider { get; private set; }
        public IceSkater IceSkater { get; private set; }
        public Trampolinist Trampolinist { get; private set; }
        public ElectricityDeviceOperator ElectricityDeviceOperator { get; private set; }
        public SpeedChangeableAreaWalker SpeedChangeableAreaWalker { get; private set; }
        public AP AP { get; private set; }
        public Runner Runner { get; private set; }
        public ItemPicker ItemPicker { get; private set; }
        public Chatter Chatter { get; private set; }
        public DoorOperator DoorOperator { get; private set; }
        public GrassHider GrassHider { get; private set; }
        public Skill CharacterSkill { get; private set; }
        public TreasureOperator TreasureOperator { get; private set; }
        public BubbleOperator BubbleOperator { get; private set; }
        public SafetyArea SafetyArea { get; private set; }
        public RuneManager RuneManager { get; private set; }
        public StatedCharacterAI AI { get; private set; }

        /// <summary>
        /// False for any character without a player owner, including one owned by another
        /// character.
        /// </summary>
        public bool IsLocalCharacter { get { return this.Player?.IsLocalPlayer ?? false; } }

        /// <summary>
        /// Uses the vehicle's motion limit while the character is driving and its own motion
        /// controller's limit otherwise. The null-conditional matters because a mimic never gets a
        /// VehicleDriver, so for a mimic this always reads Motion.MaxSpeed.
        /// </summary>
        internal float MaxSpeed
        {
            get { return (this.VehicleDriver?.IsDriving ?? false) ? this.VehicleDriver.Vehicle.Motion.MaxSpeed : this.Motion.MaxSpeed; }
        }
        
        /// <summary>
        /// Runs once to assemble the character. The owner and both templates are resolved before
        /// any component is added, because the collider settings and the skill setup below read
        /// Template. A missing character template or skin stops initialization with
        /// InvalidOperationException.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            var settings = this.TheSettings;
            
            // Owner
            if (settings.OwnerEntityId.HasValue)
            {
                this.Owner = this.Scene.FindEntity((InstanceId)settings.OwnerEntityId.Value);
                // Only a Player or a Character is accepted as owner, and each fills its own
                // property. Any other entity type throws NotSupportedException.
                switch (this.Owner)
                {
                case Player player: this.Player = player; break;
                case Character character: this.OwnerCharacter = character; break;
                default: throw new NotSupportedException(this.Owner.ToString());
                }
            }

            this.Template = DataConfig.Characters.FindElement(settings.TemplateId);
            if (this.Template == null)
                throw new InvalidOperationException("Cannot find template '" + settings.TemplateId + "'");
            
            // The skin id is looked up only in this character template's own skin list, so an id
            // that belongs to a different character's template also fails here.
            this.CurrentSkinTemplate = this.Template.Skins.FindElement(this.CurrentSkin.TemplateId);
            if (this.CurrentSkinTemplate == null)
                throw new InvalidOperationException("Cannot find skin template '" + this.CurrentSkin.TemplateId + "'");
            
            this.Transform = this.AddComponent<Transform>(new TransformSettings
            {
                Position = settings.Position,
                RotationAngle = settings.RotationAngle,
                IsStatic = false,
            });

            // Collider offset and radius come from the template. The layer follows the template's
            // role: Cat for cat templates and Mouse for every other role, even when the character
            // is built as a mimic.
            this.Collider = this.AddComponent<CircleCollider>(new CircleColliderSettings
            {
                Center = new Brivabex.Physics.Vector2D(this.Template.ColliderOffsetX, this.Template.ColliderOffsetY),
                Radius = this.Template.ColliderRadius,
                LayerId = this.Template.Role == CharacterRole.Cat ? (int)CollisionLayer.Cat : (int)CollisionLayer.Mouse,
            });

            // Every character gets the same view radius from the battle config, whatever its
            // template.
            this.FieldOfView = this.AddComponent<FieldOfView>(new FieldOfViewSettings
            {
                Radius = DataConfig.Battle.CharacterViewRadius,
            });

            this.RuneManager = base.AddComponent<RuneManager>(null);

            this.Motion = base.AddComponent<CharacterMotionController>(null);

            // Mimic
            if (settings.MimicEndTime.HasValue)
            {
                // A set MimicEndTime overrides the template's role. The character gets a Mimic
                // role with that end time, and none of the Cat, Mouse, vehicle, time-bomb,
                // trampoline or item-picker components are added, so those properties remain null.
                this.Role = Mimic = AddComponent<Mimic>(new MimicSettings
                {
                    EndTime = settings.MimicEndTime.Value,
                });
            }
            else
            {
                // Role      
                if (this.Template.Role == CharacterRole.Cat)
                {
                    // Cat-only helpers. SafetyArea is added only here, so it is null for mice and
                    // for mimics.
                    this.Role = Cat = base.AddComponent<Cat>(null);
                    this.CheeseEater = base.AddComponent<CheeseEater>(null);
                    this.EnergyPotionEater = base.AddComponent<EnergyPotionEater>(null);
                    this.SafetyArea = base.AddComponent<SafetyArea>(null);
                }
                else
                {
                    // Any template role other than Cat is treated as a mouse.
                    this.Role = Mouse = base.AddComponent<Mouse>(null);                
                    this.CheeseTransporter = base.AddComponent<CheeseTransporter>(null);
                    this.TombstoneCharger = base.AddComponent<TombstoneCharger>(null);
                    this.EnergyPotionPicker = base.AddComponent<EnergyPotionPicker>(null);
                }

                // These four are added for both cats and mice, but not for mimics.
                this.VehicleDriver = base.AddComponent<VehicleDriver>(null);
                this.TimeBombTransporter = base.AddComponent<TimeBombTransporter>(null);            
                this.Trampolinist = base.AddComponent<Trampolinist>(null);
                this.ItemPicker = base.AddComponent<ItemPicker>(null);
            }

            // Common
            this.Life = base.AddComponent<LifeManager>(null);
            // From LifeManager above down to the skill component, every character gets these on
            // both branches.
            this.BuffManager = base.AddComponent<BuffManager>(null);
            // In this group, SkillManager is the only component given a settings object instead of
            // null.
            this.SkillManager = this.AddComponent<SkillManager>(new SkillManagerSettings());
            this.BananaPeelSkater = base.AddComponent<BananaPeelSkater>(null);
            this.SmokeHider = base.AddComponent<SmokeHider>(null);
            this.IceSkater = base.AddComponent<IceSkater>(null);
            this.ElectricityDeviceOperator = base.AddComponent<ElectricityDeviceOperator>(null);
            this.SpeedChangeableAreaWalker = base.AddComponent<SpeedChangeableAreaWalker>(null);
            this.AP = base.AddComponent<AP>(null);
            this.Runner = base.AddComponent<Runner>(null);
            this.Chatter = base.AddComponent<Chatter>(null);
            this.DoorOperator = base.AddComponent<DoorOperator>(null);
            this.GrassHider = base.AddComponent<GrassHider>(null);
            this.TreasureOperator = base.AddComponent<TreasureOperator>(null);
            this.BubbleOperator = base.AddComponent<BubbleOperator>(null);
            // The character's own skill comes from the template's SkillTemplateId.
            // AddSkillComponent throws if that id is unknown or its template type has no matching
            // case.
            this.CharacterSkill = this.AddSkillComponent(this.Template.SkillTemplateId);

            // AI
            this.AI = this.AddComponent<StatedCharacterAI>(settings.AISettings);
            // The AI component is attached to every character. It is started only on the server
            // and only when no player owns the character, so characters owned by another
            // character, or by no one, are the ones it drives.
            if (this.IsServer && this.Player == null)
                this.AI.StartAI();
        }

        /// <summary>
        /// Looks the skill template up by id, then chooses the concrete skill component from the
        /// template's runtime type. Every case passes the same SkillSettings, which holds only the
        /// id, and the returned component becomes CharacterSkill.
        /// </summary>
        private Skill AddSkillComponent(string templateId)
        {
            var skillTemplate = DataConfig.CharacterSkills.FindElement(templateId);
            if (skillTemplate == null)
                throw new InvalidOperationException("Skill template '" + templateId + "' not found");
            
            var skillSettings = new SkillSettings { TemplateId = templateId };

            // Each handled template type maps to exactly one skill component. A template subclass
            // with no case here falls to default and throws NotSupportedException.
            switch (skillTemplate)
            {
            case AnywhereTemplate template:
                return this.AddComponent<Anywhere>(skillSettings);

            case ThrowItemTemplate template:
                return this.AddComponent<ThrowItem>(skillSettings);

            case AddAoeBuffsTemplate template:
                return this.AddComponent<AddAoeBuffs>(skillSettings);

            case FlashTemplate template:
                return this.AddComponent<Flash>(skillSettings);
            
            case LoadItemTemplate template:
                return this.AddComponent<LoadItem>(skillSettings);
            
            case TunnelTemplate template:
                return this.AddComponent<Tunnel>(skillSettings);
            
            case BiggerTemplate template:
                return this.AddComponent<Bigger>(skillSettings);
            
            case ClimbOverWallTemplate template:
                return this.AddComponent<ClimbOverWall>(skillSettings);

            case MimicryTemplate template:
                return this.AddComponent<Mimicry>(skillSettings);

            case RushTemplate template:
                return this.AddComponent<Rush>(skillSettings);

            default:
                throw new NotSupportedException(skillTemplate.ToString());
            }
        }

        /// <summary>
        /// Produces the type name, the entity id and the template id, e.g. Character-7(T) for
        /// entity 7 with template T. It reads Template, so it expects OnInitialize to have run.
        /// </summary>
        public override string ToString() =>
            $"{this.GetType().Name}-{this.Id}({this.Template.Id})";
    }

    /// <summary>
    /// Every property here reads the owning Character again on each access rather than caching it,
    /// so it reflects whatever OnInitialize assigned. Role-specific ones such as Cat, Mouse,
    /// CheeseEater, SafetyArea or VehicleDriver are null where the character's branch skipped them.
    /// </summary>
    public abstract class CharacterComponent : BattleComponent
    {
        /// <summary>
        /// Casts the attached entity, so a subclass placed on an entity that is not a Character
        /// throws InvalidCastException on first use.
        /// </summary>
        public Character Character { get { return (Character)this.Entity; } }
        public Player Player { get { return this.Character.Player; } }
        public Character OwnerCharacter { get { return this.Character.OwnerCharacter; } }
        public CharacterTemplate CharacterTemplate { get { return this.Character.Template; } }
        public Transform Transform { get { return this.Character.Transform; } }
        public CircleCollider Collider { get { return this.Character.Collider; } }
        public Team Team { get { return Character.Team; } }
        public CharacterRoleComponent Role { get { return this.Character.Role; } }
        public Cat Cat { get { return this.Character.Cat; } }
        public Mouse Mouse { get { return this.Character.Mouse; } }
        public Mimic Mimic { get { return this.Character.Mimic; } }
        public FieldOfView FieldOfView { get { return this.Character.FieldOfView; } }
        public LifeManager Life { get { return this.Character.Life; } }
        public BuffManager BuffManager { get { return this.Character.BuffManager; } }
        public SkillManager SkillManager { get { return this.Character.SkillManager; } }
        public CharacterMotionController Motion { get { return this.Character.Motion; } }
        public CheeseEater CheeseEater { get { return this.Character.CheeseEater; } }
        public EnergyPotionEater EnergyPotionEater { get { return this.Character.EnergyPotionEater; } }
        public CheeseTransporter CheeseTransporter { get { return this.Character.CheeseTransporter; } }
        public TombstoneCharger TombstoneCharger { get { return this.Character.TombstoneCharger; } }
        public EnergyPotionPicker EnergyPotionPicker { get { return this.Character.EnergyPotionPicker; } }
        public VehicleDriver VehicleDriver { get { return this.Character.VehicleDriver; } }
        public BananaPeelSkater BananaPeelSkater { get { return this.Character.BananaPeelSkater; } }
        public TimeBombTransporter TimeBombTransporter { get { return this.Character.TimeBombTransporter; } }
        public SmokeHider SmokeHider { get { return this.Character.SmokeHider; } }
        public IceSkater IceSkater { get { return this.Character.IceSkater; } }
        public Trampolinist Trampolinist { get { return this.Character.Trampolinist; } }
        public ElectricityDeviceOperator ElectricityDeviceOperator { get { return this.Character.ElectricityDeviceOperator; } }
        public SpeedChangeableAreaWalker SpeedChangeableAreaWalker { get { return this.Character.SpeedChangeableAreaWalker; } }
        public AP AP { get { return this.Character.AP; } }
        public Runner Runner { get { return this.Character.Runner; } }
        public ItemPicker ItemPicker { get { return this.Character.ItemPicker; } }
        public Chatter Chatter { get { return this.Character.Chatter; } }
        public DoorOperator DoorOperator { get { return this.Character.DoorOperator; } }
        public GrassHider GrassHider { get { return this.Character.GrassHider; } }
        public TreasureOperator TreasureOperator { get { return this.Character.TreasureOperator; } }
        public BubbleOperator BubbleOperator { get { return this.Character.BubbleOperator; } }
        public SafetyArea SafetyArea { get { return this.Character.SafetyArea; } }
        
        public RuneManager RuneManager { get { return this.Character.RuneManager; } }

        public Skill CharacterSkill { get { return this.Character.CharacterSkill; } }
        public StatedCharacterAI AI { get { return this.Character.AI; } }

        public bool IsLocalCharacter { get { return this.Character.IsLocalCharacter; } }
        /// <summary>
        /// True while a trampoline jump is active, or while the character's own skill is
        /// ClimbOverWall and is climbing. Trampolinist is null-checked because mimics have none.
        /// </summary>
        public bool IsAir { get { return (this.Trampolinist?.IsJumping ?? false) || (this.CharacterSkill is ClimbOverWall c && c.IsClimbing); } }
        /// <summary>
        /// Only a Tunnel skill that is currently tunneling counts as underground; characters with
        /// any other skill never are.
        /// </summary>
        public bool IsUnderGround { get { return (this.CharacterSkill is Tunnel t && t.IsTunneling); } }
        /// <summary>
        /// True only when neither IsAir nor IsUnderGround holds.
        /// </summary>
        public bool IsGround { get { return !this.IsAir && !this.IsUnderGround; } }
    }
}
