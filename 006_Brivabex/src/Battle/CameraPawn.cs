/*
 * Creates and drives the battle camera rig. Create instantiates the prefab under the scene pawn.
 * Awake collects the child camera's shake and score tweens by id and sizes the camera from the
 * level mesh bounds. Each LateUpdate, the rig eases toward the followed character's XY position
 * and scrolls the skybox texture by the distance moved. Changes to the followed character's field
 * of view tween the orthographic size, and the score animations play only at the default size.
 */
using Brivabex.App;
using DG.Tweening;

using UnityEngine;

namespace Brivabex.Battle
{
    internal class CameraPawn : CmBehaviour
    {
        [SerializeField]
        public float SmoothTime = 0.15f;

        [SerializeField]
        private float m_zoomSpeed = 4.0f;

        /// <summary>
        /// This factor is multiplied by each frame's movement to offset the skybox texture.
        /// </summary>
        [SerializeField]
        private float m_backgroundSpeed = -0.1f;
        
        /// <summary>
        /// This margin is added to both the camera's z distance and its far clip plane.
        /// </summary>
        private const float ExtraThickness = 2.0f;

        private Camera m_camera = null;

        private CharacterPawn m_target;

        /// <summary>
        /// Holds the position from the previous LateUpdate. SmoothDamp starts from it, and the
        /// background offset uses the difference from it.
        /// </summary>
        private Vector3 m_lastPostion;

        private Vector3 m_currentVelocity;

        private DOTweenAnimation m_shake;

        private Vector2 m_shakeStrength;

        private DOTweenAnimation m_teamScore;

        private DOTweenAnimation m_personalScore;

        private CmTween m_zoom;

        private Material m_background;

        public CameraPawn()
        {
        }

        public static CameraPawn Create(ScenePawn scenePawn, Vector3 position)
        {
            // The using block disposes the loaded asset handle after instantiation, while the
            // created instance stays in the scene.
            using (var prefab = AppRuntime.AssetDepot.Load<GameObject>("Prefabs/Battle/CameraPawn.prefab"))
            {
                var thisPrefab = prefab.Asset;
                var thisObject = Instantiate(thisPrefab, position, Quaternion.identity, scenePawn.transform);
                thisObject.name = typeof(CameraPawn).Name;
                var thisPawn = thisObject.GetComponent<CameraPawn>();
                // Seeding this field means the first smoothing step and background scroll start
                // from the spawn position, not from the origin.
                thisPawn.m_lastPostion = thisPawn.transform.position;
                return thisPawn;
            }
        }

        private void Awake()
        {
            DOTweenAnimation[] a = transform.Find("Camera").GetComponents<DOTweenAnimation>();
            foreach (var i in a)
            {
                switch (i.id)
                {
                    case "Shake":
                        m_shake = i;
                        // The prefab's shake end value is kept as the base strength that Shake
                        // scales per axis.
                        m_shakeStrength = m_shake.endValueV3;
                        break;

                    case "TeamScore":
                        m_teamScore = i;
                        break;

                    case "PersonalScore":
                        m_personalScore = i;
                        break;
                    default:
                        LogWarning("Unknown DOTweenAnimation '{0}'", i.id);
                        break;
                }
            }

            SetupCamera();
        }

        protected override void OnDispose()
        {
            Dvm.DisposableObject.SafeDispose(ref m_zoom);
            
            base.OnDispose();
        }

        private void SetupCamera()
        {
            // Use bounds of level mesh to find boundary of camera
            GameObject level = GameObject.Find("LevelStatics/LevelMesh");
            if (!level)
            {
                Debug.LogWarning("The LevelMesh object is not found in the current scene. The setup of camera will be skipped.");
                return;
            }

            // Find material of background
            GameObject skybox = GameObject.Find("LevelStatics/Skybox");
            m_background = skybox.GetComponent<MeshRenderer>().material;

            var bounds = level.GetComponent<MeshFilter>().mesh.bounds;
            // For a mesh 10 units deep, depth is 15, the camera sits at local z -17, and the far
            // plane is 19, so it reaches 2 units past local z 0.
            float depth = bounds.size.z * 1.5f;

            // Find camera
            m_camera = transform.Find("Camera").GetComponent<Camera>();
            m_camera.nearClipPlane = 0.0f;
            m_camera.farClipPlane = depth + 2.0f * ExtraThickness;
            // The orthographic size starts at the configured character view radius, and Zoom
            // scales it from there.
            m_camera.orthographicSize = Protocol.DataConfig.Battle.CharacterViewRadius;

            var newPosition = m_camera.transform.localPosition;
            newPosition.z = -(depth + ExtraThickness);
            m_camera.transform.localPosition = newPosition;
        }

        private void LateUpdate()
        {
            if (m_target)
            {
                if (SmoothTime > 0.0f)
                    transform.position = Vector3.SmoothDamp(m_lastPostion, TargetPosition, ref m_currentVelocity, SmoothTime, float.MaxValue, Time.unscaledDeltaTime);
                else
                    transform.position = TargetPosition;

                // Update background offset
                m_background.mainTextureOffset += (Vector2)(transform.position - m_lastPostion) * m_backgroundSpeed;

                m_lastPostion = transform.position;
            }
        }

        public void SetFollowTarget(CharacterPawn target)
        {
            // Choosing the same target again does nothing, which prevents subscribing twice. The
            // previous target is unsubscribed so its view changes stop driving the zoom.
            if (m_target != target)
            {
                if (m_target)
                {
                    m_target.Character.FieldOfView.OnViewRadiusChanged -= FieldOfView_OnViewRadiusChanged;
                }

                m_target = target;

                m_target.Character.FieldOfView.OnViewRadiusChanged += FieldOfView_OnViewRadiusChanged;

                // The skybox scroll restarts from zero for each new target.
                m_background.mainTextureOffset = Vector2.zero;
            }
        }

        private void FieldOfView_OnViewRadiusChanged(Protocol.Battle.FieldOfView sender)
        {
            // For example, a view radius of 6 with a base of 4 and a configured radius of 5 zooms
            // to 7.5.
            Zoom(Protocol.DataConfig.Battle.CharacterViewRadius * m_target.Character.FieldOfView.Radius / m_target.Character.FieldOfView.BaseRadius);
        }

        public void Zoom(float endSize)
        {
            float startSize = m_camera.orthographicSize;
            // Duration scales with the size change, so the zoom rate stays constant: going from 5
            // to 7.5 at speed 4 takes 0.625 s.
            float duration = Mathf.Abs(endSize - startSize) / m_zoomSpeed;

            // The running zoom is disposed first so two tweens never write orthographicSize at the
            // same time.
            if (m_zoom != null)
            {
                m_zoom.Dispose();
            }

            m_zoom = DOTween.To(
                () => startSize,
                (float x) =>
                {
                    m_camera.orthographicSize = x;
                }, endSize, duration);
        }

        public void Shake(float duration, float xStrength, float yStrength)
        {
            // xStrength and yStrength multiply the prefab's base strength per axis; for example,
            // 0.5 and 1 halve only the horizontal shake.
            Vector3 strength = new Vector3(m_shakeStrength.x * xStrength, m_shakeStrength.y * yStrength, 0f);
            // Rewinding and killing the old tween resets the camera and stops the previous shake,
            // so the new duration and strength take effect.
            m_shake.DORewind();
            m_shake.duration = duration;
            m_shake.endValueV3 = strength;
            m_shake.tween.Kill();
            if (m_shake.isValid)
            {
                m_shake.CreateTween();
                m_shake.tween.Play();
            }
        }

        public void TeamScore()
        {
            // A team score overrides a running personal score animation.
            if (m_personalScore.tween.IsPlaying())
            {
                m_personalScore.tween.Rewind();
            }

            // The team score animation plays only at the default zoom.
            if (m_camera.orthographicSize == Protocol.DataConfig.Battle.CharacterViewRadius)
            {
                m_teamScore.tween.Restart(true);
            }
        }

        public void PersonalScore()
        {
            // A personal score waits behind a running team score and also needs the default zoom.
            if ((m_camera.orthographicSize == Protocol.DataConfig.Battle.CharacterViewRadius) && (!m_teamScore.tween.IsPlaying()))
            {
                m_personalScore.tween.Restart(true);
            }
        }

        public Camera Camera
        {
            get { return m_camera; }
        }

        public CharacterPawn FollowTarget
        {
            get { return m_target; }
        }

        private Vector3 TargetPosition
        {
            // Casting to Vector2 drops z, so the rig stays at z 0 and the camera's depth comes
            // only from its local offset.
            get { return (Vector2)m_target.transform.position; }
        }
    }
}
