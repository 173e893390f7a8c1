/*
 * Builds int bit masks from CollisionLayer values, one bit per layer, and names fixed groups of
 * layers that the masks combine.
 */
namespace Brivabex.Protocol.Battle.Physics
{
    public static class CollisionLayerUtils
    {
        /// <summary>
        /// Each layer sets bit number (int)layer, so layers with values 1 and 3 give 2 | 8 = 10.
        /// Duplicates change nothing, and a null array or no arguments gives 0. C# takes the shift
        /// count modulo 32, so a value of 33 would set bit 1.
        /// </summary>
        public static int GetMask(params CollisionLayer[] layers)
        {
            int result = 0;
            if (layers != null)
            {
                foreach (var layer in layers)
                    result |= 1 << (int)layer;
            }
            return result;
        }

        public static int GetCharacterMask()
        {
            return GetMask(new CollisionLayer[] { CollisionLayer.Cat, CollisionLayer.Mouse });
        }

        public static int GetFloorMask()
        {
            return GetMask(new CollisionLayer[] { CollisionLayer.Floor, CollisionLayer.Ice, CollisionLayer.SpeedChangeableArea });
        }

        public static int GetBlockableElementMask()
        {
            return GetMask(new CollisionLayer[] { CollisionLayer.BoundaryBlocker, CollisionLayer.StaticBlocker, CollisionLayer.Wall, CollisionLayer.Blocker, CollisionLayer.ClimbBlocker, CollisionLayer.Door, CollisionLayer.OneWayPassage });
        }

        public static int GetNonBlockableElementMask()
        {
            return GetMask(new CollisionLayer[] { CollisionLayer.NonBlocker });
        }

        public static int GetSceneElementMask()
        {
            return GetBlockableElementMask() | GetNonBlockableElementMask();
        }

        public static int GetItemMask()
        {
            return GetMask(new CollisionLayer[] { CollisionLayer.Item, CollisionLayer.Cheese, CollisionLayer.QigongBomb, CollisionLayer.Treasure, CollisionLayer.EnergyPotion });
        }

        /// <summary>
        /// Union of the character, scene-element and item groups only; layers in none of them, such
        /// as SafetyArea or Trigger, are left out of this mask.
        /// </summary>
        public static int GetAllMask()
        {
            return GetCharacterMask() | GetSceneElementMask() | GetItemMask();
        }
    }
}
