/*
 * Describes the animations and attached effects for each phase of a skill as an asset created in
 * the editor. CharacterEffectConfig holds one effect's placement, camera shake and audio settings.
 * OnValidate, which Unity calls when the asset is edited, normalises every effect in the four
 * phase arrays.
 */
using System;
using UnityEngine;

namespace Brivabex.Battle
{
    [Serializable]
    public class CharacterEffectConfig
    {
        public string SkeletonNodeName;
        public Vector2 Offset = Vector2.zero;
        public bool FollowSkeleton = true;
        public bool FollowModel;
        public bool FollowRotation;
        public bool Loop;
        public GameObject Prefab;

        // camera shake
        [Range(0, 1)]
        public float ShakeXStrength = .1f;
        [Range(0, 1)]
        public float ShakeYStrength = .1f;
        public float ShakeDuration;

        // audio
        public string AudioClipGroup;
        public string AudioClipName;

        /// <summary>
        /// Keeps FollowModel and FollowSkeleton mutually exclusive, with FollowModel taking
        /// precedence.
        /// </summary>
        public void Validate()
        {
            if (FollowModel)
            {
                FollowSkeleton = false;
            }
        }
    }
    [CreateAssetMenu]
    public class SkillEffectConfig : ScriptableObject
    {
        public string PrepareAnimation;
        public string ReleaseAnimation;
        public string EndAnimation;
        public string SpecialAnimation;
        public CharacterEffectConfig[] PrepareEffects;
        public CharacterEffectConfig[] ReleaseEffects;
        public CharacterEffectConfig[] EndEffects;
        public CharacterEffectConfig[] SpecialEffects;
        [ExecuteInEditMode]
        void OnValidate()
        {
            // Arrays that have not been assigned are skipped.
            if (PrepareEffects != null)
            {
                foreach (var e in PrepareEffects)
                {
                    e.Validate();
                }
            }
            if (ReleaseEffects != null)
            {
                foreach (var e in ReleaseEffects)
                {
                    e.Validate();
                }
            }
            if (EndEffects != null)
            {
                foreach (var e in EndEffects)
                {
                    // End effects are forced to play once, so looping is turned off before
                    // Validate runs.
                    e.Loop = false;
                    e.Validate();
                }
            }
            if (SpecialEffects != null)
            {
                foreach (var e in SpecialEffects)
                {
                    e.Validate();
                }
            }
        }
    }
}
