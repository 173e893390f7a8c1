/*
 * Plays an endless waiting animation. Awake finds the circle, mouth and eyeball children and
 * starts a looping tween on each one. Update resets the mouth icon's world rotation every frame,
 * so the icon stays upright while the mouth spins.
 */
using UnityEngine;
using DG.Tweening;

namespace Brivabex.UI
{
    // 통신량이 많아서 끊길 수 있는 구간에서 보여주는 인식표
    internal class WaitingWidget : CmBehaviour
    {
        [SerializeField]
        private float m_duration = 2f;

        private Transform m_circle;
        private Transform m_mouse;
        private Transform m_mouseIcon;
        private Transform m_leftEyeBall;
        private Transform m_rightEyeBall;

        private void Awake()
        {
            m_circle = transform.Find("Circle");
            m_mouse = transform.Find("Mouse");
            m_mouseIcon = transform.Find("Mouse/Icon");
            m_leftEyeBall = transform.Find("LeftEye/EyeBall");
            m_rightEyeBall = transform.Find("RightEye/EyeBall");

            WaitingAnimation();
        }

        private void Update()
        {
            // Setting world rotation each frame cancels the spin inherited from the rotating Mouse
            // parent.
            m_mouseIcon.rotation = Quaternion.identity;
        }

        private void WaitingAnimation()
        {
            Rotate(m_circle);
            Rotate(m_mouse);
            Rotate(m_leftEyeBall);
            Rotate(m_rightEyeBall);
        }

        private void Rotate(Transform t)
        {
            // Adds -360° about local z every m_duration seconds, with linear easing and infinite
            // loops (-1), so the spin has a constant speed.
            var rotator = t.DOLocalRotate(new Vector3(0, 0, -360), m_duration, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            rotator.Play();
        }
    }
}
