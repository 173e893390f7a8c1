/*
 * Binds a protocol SceneElement to its GameObject. Initialize stores the element and sets its
 * Context to this pawn. It names the object after the role type and id, loads a model prefab when
 * the template has an asset path, and copies the scene's smoothing flag to TransformPawn.
 * OnRelease returns each child object to the pool and clears Context.
 */
using Brivabex.Protocol.Battle;
using UnityEngine;
using Transform = UnityEngine.Transform;


namespace Brivabex.Battle
{
    public class SceneElementPawn : EntityPawn
    {
        private SceneElement m_sceneElement;
        [SerializeField] public bool DrawCatSpawnerRadius = true;

        public override void Initialize(ScenePawn scenePawn, Protocol.Battle.Entity entity)
        {
            base.Initialize(scenePawn, entity);

            m_sceneElement = (SceneElement)entity;
            m_sceneElement.Context = this;
            // A role of type Door with id 12 gives the name "Door-12".
            name = $"{m_sceneElement.Role.GetType().Name}-{m_sceneElement.Id}";

            if (!string.IsNullOrEmpty(m_sceneElement.Template.AssetPath))
            {
                CreateModelPawn($"Prefabs/Battle/{m_sceneElement.Template.AssetPath}.prefab", transform);
            }

            // A TransformPawn component is required on this same object; without it, the next line
            // throws.
            var transformPawn=GetComponent<TransformPawn>();
            transformPawn.SmoothEnabled = scenePawn.EnableTransformSmooth;
        }

        protected override void OnRelease()
        {
            foreach (Transform element in transform)
            {
                ScenePawn.GameObjectPool.ReleaseInstance(element.gameObject);
            }

            m_sceneElement.Context = null;
            base.OnRelease();
        }

        public SceneElement SceneElement
        {
            get { return m_sceneElement; }
        }
    }
}
