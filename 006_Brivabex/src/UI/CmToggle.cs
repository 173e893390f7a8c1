/*
 * Toggle that shows or hides a target object to match its state, and plays a switch sound on
 * click.
 */
namespace Brivabex.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;

    public class CmToggle : Toggle
    {
        [SerializeField]
        private GameObject m_targetGameObject;
        [SerializeField]
        private bool m_withSwitchSound = true;

        protected override void Start()
        {
            base.Start();
            // Syncs the target with the starting state, then follows every change.
            SwitchGraphic(isOn);
            onValueChanged.AddListener(SwitchGraphic);
        }

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (m_withSwitchSound)
            {
                // The sound is skipped only when the toggle is in a group that forbids switching
                // off and is already on, where a click changes nothing.
                if (group && !group.allowSwitchOff && !isOn || (group && group.allowSwitchOff || !group))
                {
                    UIRoot.GetInstance().PlaySfx_Switch();
                }
            }
            base.OnPointerClick(eventData);
        }

        private void SwitchGraphic(bool isOn)
        {
            if (m_targetGameObject)
            {
                m_targetGameObject.SetActive(isOn);
            }
        }
    }
}
