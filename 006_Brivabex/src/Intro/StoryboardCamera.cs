/*
 * Keeps a storyboard camera in place each frame, in edit mode as well as play mode. It reuses any
 * camera tagged "Storyboard", or else instantiates one from the prefab, then sizes it to the width
 * setting and moves it to this object's position.
 */
using System.Linq;
using UnityEngine;

namespace Brivabex.Intro
{
    [ExecuteInEditMode]
    class StoryboardCamera : MonoBehaviour
    {
        [SerializeField]
        private Camera m_cameraPrefab;

        [SerializeField]
        private float m_width = 8;

        private Camera m_camera;

        private void LateUpdate()
        {
            // The lookup only runs while no usable camera is cached, so a destroyed camera is
            // found again or recreated on the next frame.
            if (!m_camera)
            {
                m_camera = Camera.allCameras.FirstOrDefault(c => c.tag == "Storyboard");

                if (!m_camera)
                {
                    var gameObject = Instantiate(m_cameraPrefab.gameObject);
                    m_camera = gameObject.GetComponent<Camera>();
                }
            }

            // Keeps the visible width at m_width units, e.g. with 8 units on a 1920x1080 screen
            // the size is 2.25.
            m_camera.orthographicSize = m_width / Screen.width * Screen.height / 2;
            m_camera.transform.position = transform.position;
        }
    }
}
