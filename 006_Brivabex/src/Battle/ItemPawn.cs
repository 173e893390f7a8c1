/*
 * Builds the scene object for a battle item. It names the object after the item's role type and
 * id, loads the item's prefab model if one is set, and applies the scene's transform smoothing
 * setting. The item gets a back-reference to this pawn, which is cleared on release. Releasing the
 * pawn also returns each child object to the pool. ItemSceneElementPawn is an empty
 * EntityModelPawn subtype used as the base for item scene element models.
 */
using UnityEngine;

using Dvm;


using Brivabex.Protocol.Battle;
using static Brivabex.Protocol.DataConfig;

namespace Brivabex.Battle
{
    public class ItemPawn : EntityPawn
    {
        private Item m_item;
        public Item Item { get { return m_item; } }

        public override void Initialize(ScenePawn scenePawn, Entity entity)
        {
            base.Initialize(scenePawn, entity);

            // Throws if the entity is not an Item.
            m_item = (Item)entity;
            m_item.Context = this;

            // An item whose role is of a type named Glue and whose id is 7 is named "Glue-7".
            name = string.Format("{0}-{1}", m_item.Role.GetType().Name, m_item.Id);

            // Items with an empty asset path get no model, and the prefab path comes from the
            // template's asset path.
            if (!string.IsNullOrEmpty(m_item.Template.AssetPath))
            {
                this.CreateModelPawn(string.Format("Prefabs/Battle/{0}.prefab", m_item.Template.AssetPath), transform);
            }

            GetComponent<TransformPawn>().SmoothEnabled = scenePawn.EnableTransformSmooth;
        }

        private void OnPicked(PickableItem sender, ItemPicker picker)
        {
            ScenePawn.GameObjectPool.ReleaseInstance(gameObject);
        }

        protected override void OnRelease()
        {
            // 自己手动释放对象等同于销毁  把所有的子对象全部自动释放对象删除
            foreach (UnityEngine.Transform __child in transform)
            {
                // Releases each child, including any model created in Initialize, back to the pool
                // before the item link is cleared.
                ScenePawn.GameObjectPool.ReleaseInstance(__child.gameObject);
            }
            m_item.Context = null;
            m_item = null;
            base.OnRelease();
        }
    }

    public class ItemSceneElementPawn : EntityModelPawn
    {
    }
}
