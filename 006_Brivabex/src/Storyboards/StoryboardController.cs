/*
 * Plays storyboards one after another. Play instantiates the camera under this object and switches
 * the default camera to depth-only clearing. It then plays each storyboard prefab in order,
 * waiting until its animation finishes and destroying it before the next one.
 */
using System.Collections;
using Brivabex.Intro;
using UnityEngine;

namespace Brivabex.Storyboards
{
    class StoryboardController : CmBehaviour
    {
        [SerializeField]
        private Camera m_camera;

        [SerializeField]
        private Storyboard[] m_storyboards;


        protected override void OnDispose()
        {
            // Undoes the depth-only clearing that Play set.
            App.GameApp.Instance.DefaultCamera.clearFlags = CameraClearFlags.Color;
            base.OnDispose();
        }

        public IEnumerator Play()
        {
            Instantiate(m_camera, this.transform);
            App.GameApp.Instance.DefaultCamera.clearFlags = CameraClearFlags.Depth;

            foreach (var sbp in m_storyboards)
            {
                var storyboard = Instantiate(sbp, this.transform);
                storyboard.Play();

                // One frame passes before IsPlaying is first checked.
                yield return null;

                while (storyboard.IsPlaying)
                {
                    yield return null;
                }

                Destroy(storyboard.gameObject);
            }
        }
    }
}
