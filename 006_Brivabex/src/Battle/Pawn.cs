/*
 * Base for battle pawns. It holds the ScenePawn passed to Initialize, spawns effect objects
 * through the scene's object pool, and maps positions through the scene template. Every
 * SetPosition overload funnels into one that writes GetDynamicStuffPosition(position, offset) to a
 * transform. When no transform or position is given, the overloads default to this pawn's
 * transform and its current position. The explicit IRecyclable.OnRelease forwards to a protected
 * virtual OnRelease that subclasses override.
 */
using static Brivabex.Battle.GameObjectPool;
using UnityEngine;

namespace Brivabex.Battle
{
    public abstract class Pawn : CmBehaviour, IRecyclable
    {
        protected Pawn()
        {
        }

        public ScenePawn ScenePawn { get; private set; }

        public virtual void Initialize(ScenePawn scenePawn)
        {
            ScenePawn = scenePawn;
        }

        /// <summary>
        /// Resets the pooled instance's local scale to one, then initializes every EffectPawn
        /// component on the instance's root object; components on child objects are not included.
        /// </summary>
        protected GameObject CreateEffectPawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent)
        {
            var instance = ScenePawn.GameObjectPool.CreateInstance(prefab, position, rotation, parent);
            instance.transform.localScale = Vector3.one;
            foreach (var effect in instance.GetComponents<EffectPawn>())
            {
                effect.Initialize(ScenePawn);
            }
            return instance;
        }

        protected GameObject CreateEffectPawn(GameObject prefab, Transform parent)
        {
            return CreateEffectPawn(prefab, parent.position, parent.rotation, parent);
        }

        /// <summary>
        /// The overloads that pass transform.position convert a Vector3 to a Vector2, dropping z;
        /// the template then supplies the final world position.
        /// </summary>
        protected void SetPosition(Transform transform, Vector2 position, int offset = 0)
        {
            transform.position = ScenePawn.Scene.Template.GetDynamicStuffPosition(position, offset);
        }

        protected void SetPosition(Transform transform, int offset = 0)
        {
            SetPosition(transform, transform.position, offset);
        }

        protected void SetPosition(Vector2 position, int offset = 0)
        {
            SetPosition(transform, position, offset);
        }

        protected void SetPosition(int offset = 0)
        {
            SetPosition(transform, transform.position, offset);
        }

        protected virtual void OnRelease()
        {
        }

        void IRecyclable.OnRelease()
        {
            OnRelease();
        }
    }
}
