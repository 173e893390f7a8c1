// UnityStandardAssets.CrossPlatformInput: a small working stand-in for the cross-platform input helper. The
// client reads virtual buttons by name ("Run", "Skill", "Item", "Qte") but registers none itself: this
// component, put on an on-screen button of a prefab, registers the button named Name while it is enabled and
// presses and releases it when the pointer goes down and up on it.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class ButtonHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string Name;

        void OnEnable()
        {
            if (!CrossPlatformInputManager.ButtonExists(Name))
                CrossPlatformInputManager.RegisterVirtualButton(new CrossPlatformInputManager.VirtualButton(Name));
        }

        void OnDisable()
        {
            CrossPlatformInputManager.UnRegisterVirtualButton(Name);
        }

        public void SetDownState() => CrossPlatformInputManager.SetButtonDown(Name);

        public void SetUpState() => CrossPlatformInputManager.SetButtonUp(Name);

        public void OnPointerDown(PointerEventData eventData) => SetDownState();

        public void OnPointerUp(PointerEventData eventData) => SetUpState();
    }
}
