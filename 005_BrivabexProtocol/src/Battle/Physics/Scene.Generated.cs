/*
 * Scene base that owns the physics world. OnInitialize obtains an IPhysics factory from the
 * simulator's Context, creates the world and enables the layer pairs that may interact. Each
 * update then steps that world before the rest of the scene updates. Collider components reach the
 * world through this scene's Physics property to register and remove their colliders.
 */
namespace Brivabex.Protocol.Battle.Physics
{
    public abstract class PhysicsScene : Scene
    {
        /// <summary>
        /// Assigned only in OnInitialize; until then it is null, and a Collider component
        /// registering with it would throw NullReferenceException.
        /// </summary>
        public IPhysicsWorld Physics { get; private set; }

        protected override void OnInitialize()
        {
            // The double cast through object lets Simulator.Context be treated as IPhysics
            // whatever its static type; it throws InvalidCastException if the context does not
            // implement IPhysics.
            this.Physics = ((IPhysics)(object)this.Simulator.Context).CreateWorld();
            // Cat and Mouse collide with themselves and with each other. Only the pairs set here
            // are changed, so a layer pair missing from this list keeps whatever value the world's
            // mask starts with.
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Cat, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Mouse, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Mouse, true);
            // SafetyArea is enabled for Mouse only, not for Cat.
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.SafetyArea, true);
            // From here on, both characters are enabled against the blocker, floor, door and
            // passage layers, and then against spots, spawners, devices, triggers, vehicles and
            // items. Each of these layers is set once for Cat and once for Mouse.
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.BoundaryBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.BoundaryBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.StaticBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.StaticBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Wall, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Wall, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Floor, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Floor, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Ice, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Ice, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.SpeedChangeableArea, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.SpeedChangeableArea, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Blocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Blocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.ClimbBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.ClimbBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.NonBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.NonBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Door, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Door, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.OneWayPassage, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.OneWayPassage, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.CheeseStorageSpot, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.CheeseStorageSpot, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.CharacterSpawner, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.CharacterSpawner, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.ElectricityDevice, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.ElectricityDevice, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Trampoline, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Trampoline, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.HintTrigger, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.HintTrigger, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Trigger, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Trigger, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Vehicle, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Vehicle, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Item, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Item, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Cheese, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Cheese, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.Treasure, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.Treasure, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Cat, CollisionLayer.EnergyPotion, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.Mouse, CollisionLayer.EnergyPotion, true);
            // Besides the characters, Cheese meets only CheeseStorageSpot. QigongBomb meets every
            // layer in GetBlockableElementMask except OneWayPassage, and it has no pair with Cat
            // or Mouse.
            this.Physics.LayerMask.SetMask(CollisionLayer.Cheese, CollisionLayer.CheeseStorageSpot, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.QigongBomb, CollisionLayer.BoundaryBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.QigongBomb, CollisionLayer.StaticBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.QigongBomb, CollisionLayer.Wall, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.QigongBomb, CollisionLayer.Blocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.QigongBomb, CollisionLayer.ClimbBlocker, true);
            this.Physics.LayerMask.SetMask(CollisionLayer.QigongBomb, CollisionLayer.Door, true);
        }

        /// <summary>
        /// The world is stepped before base.OnUpdate, so any contact callbacks raised during Step
        /// reach Collider components before the rest of the scene updates in this call.
        /// </summary>
        protected override void OnUpdate()
        {
            this.Physics.Step();

            base.OnUpdate();
        }
    }
}
