/*
 * Binds pawns to simulation entities. An EntityPawn holds its Entity from Initialize until
 * release. CreateModelPawn takes an asset instance from the scene's object pool at the parent's
 * position and rotation, under that parent. It then initializes each EntityModelPawn on the
 * instance's root with this pawn, so the model parts get the scene pawn, owning entity pawn and
 * entity.
 */
using Brivabex.Protocol.Battle;
using UnityEngine;
using Transform = UnityEngine.Transform;

namespace Brivabex.Battle
{
    public class EntityModelPawn : Pawn
    {
        [SerializeField]
        private int m_dynamicStuffOffset;

        public EntityPawn EntityPawn { get; private set; }
        public Entity Entity { get; private set; }

        public virtual void Initialize(EntityPawn entityPawn)
        {
            // Pawn initialization with the owner's scene pawn runs first; the entity references
            // are copied and the offset applied afterwards.
            this.Initialize(entityPawn.ScenePawn);
            EntityPawn = entityPawn;
            Entity = entityPawn.Entity;
            this.SetPosition(m_dynamicStuffOffset);
        }
    }

    public abstract class EntityPawn : Pawn
    {
        [SerializeField]
        public bool DrawCollider = true;
        [SerializeField]
        public bool DrawFieldOfView = true;

        public Entity Entity { get; private set; }

        public virtual void Initialize(ScenePawn scenePawn, Entity entity)
        {
            this.Initialize(scenePawn);
            this.Entity = entity;
        }

        protected override void OnRelease()
        {
            this.Entity = null;
            base.OnRelease();
        }

        protected GameObject CreateModelPawn(string assetPath, Transform parent)
        {
            var go = ScenePawn.GameObjectPool.CreateInstance(assetPath, parent.position, parent.rotation, parent);

            // GetComponents scans only the root object, so EntityModelPawn components on child
            // objects are not initialized here.
            foreach(var modelPawn in go.GetComponents<EntityModelPawn>())
            {
                modelPawn.Initialize(this);
            }
            return go;
        }
    }
}
