/*
 * Extension checks that tell whether a collider is the main collider of a Character, Item or
 * SceneElement. Each returns that owner through the out parameter, or null when the collider is
 * not its main collider.
 */
using Brivabex.Physics;

namespace Brivabex.Protocol.Battle.Physics
{
    /// <summary>
    /// 碰撞体扩展方法。
    /// </summary>
    public static class ColliderExtensions
    {
        /// <summary>
        /// 检查碰撞体是否属于角色的本体碰撞体。
        /// </summary>
        public static bool IsCharacterCollider(this Collider collider, out Character character)
        {
            // Only a CircleCollider that is the character's own Collider counts, so other
            // colliders on the same character return false. A null collider fails the is-check and
            // returns false.
            if (collider is CircleCollider && collider.Entity is Character testCharacter && testCharacter.Collider == collider)
            {
                character = testCharacter;
                return true;
            }
            character = null;
            return false;
        }

        /// <summary>
        /// 检查碰撞体是否属于场上物件。
        /// </summary>
        public static bool IsItemCollider(this Collider collider, out Item item)
        {
            // Unlike the character check, any shape counts here, and a null collider throws when
            // Entity is read.
            if (collider.Entity is Item testItem && testItem.Collider == collider)
            {
                item = testItem;
                return true;
            }
            item = null;
            return false;
        }

        /// <summary>
        /// 检查碰撞体是否属于场景元素。
        /// </summary>
        public static bool IsSceneElementCollider(this Collider collider, out SceneElement element)
        {
            if (collider.Entity is SceneElement testElement && testElement.Collider == collider)
            {
                element = testElement;
                return true;
            }
            element = null;
            return false;
        }
    }
}
