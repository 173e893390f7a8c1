/*
 * Avatar model for a battle character. It looks up named skeleton transforms and cheese sprite
 * slots by string, restores its scale on each Initialize, and forwards animation-end events to the
 * owning entity's CharacterAnimationPawn. Lookups use the first matching entry and throw
 * ArgumentException when none matches.
 */
using System;
using UnityEngine;

namespace Brivabex.Battle
{
    [Serializable]
    public class SkeletonNode
    {
        public Transform Transform;
        public string Name = "Root";
    }

    [Serializable]
    public class CheeseNode
    {
        public string Id;
        public SpriteRenderer SpriteRenderer;
    }

    public class AvatarPawn : EntityModelPawn
    {
        public float BodyScale = 0.35f;
        public Vector2 APTransformOffset = new Vector2(0f, -2f);

        public Transform NameTransform;
        public Transform HitTransform;
        public Transform JumpTransform;
        public Transform BubbleTransform;

        public CheeseNode[] CheeseNodes;
        public SkeletonNode[] SkeletonNodes;
        public GameObject[] Tires;

        private Vector3 m_defaultLocalScale;

        private CharacterAnimationPawn m_animationPawn;

        private void Awake()
        {
            // Scale is captured once here, so each Initialize puts back the scale the object had
            // when Awake ran.
            m_defaultLocalScale = transform.localScale;

            // The true argument also finds inactive children, so every IkLimb2D under the avatar
            // is destroyed.
            foreach (var limb in transform.GetComponentsInChildren<Anima2D.IkLimb2D>(true))
            {
                Destroy(limb);
            }
        }

        public override void Initialize(EntityPawn entityPawn)
        {
            base.Initialize(entityPawn);

            // OnAnimationEnd calls through this reference, so it works only after Initialize.
            m_animationPawn = entityPawn.GetComponent<CharacterAnimationPawn>();
            transform.localScale = m_defaultLocalScale;
        }

        public Transform GetSkeletonTransform(string name)
        {
            var node = Array.Find(SkeletonNodes, x => x.Name == name);
            if (node == null)
                throw new ArgumentException(string.Format("Missing node '{0}'", name));

            return node.Transform;
        }

        public void SetCheeseSprite(string id)
        {
            var node = Array.Find(CheeseNodes, x => x.Id == id);
            if (node == null)
            {
                throw new ArgumentException(id);
            }

            var config = ScenePawn.GetCheeseConfig(id);
            // The sprite comes from the scene's cheese config for the same id, and the slot is
            // then shown.
            node.SpriteRenderer.sprite = config.SceneSprite;
            node.SpriteRenderer.gameObject.SetActive(true);
        }

        public void ResetAllCheeseSprite()
        {
            // Reset
            foreach (var node in CheeseNodes)
            {
                // After this, every slot is hidden and empty until SetCheeseSprite fills it again.
                node.SpriteRenderer.gameObject.SetActive(false);
                node.SpriteRenderer.sprite = null;
            }
       }

        public void OnAnimationEnd(string name)
        {
            m_animationPawn.OnAnimationEnd(name);
        }
    }
}
