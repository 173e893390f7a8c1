/*
 * Sizes the login screen's background image to fit the canvas height and turns on its declaration
 * panel when the window wakes, and writes the version string into its Version label.
 */
namespace Brivabex.Login {
    using UnityEngine;
    using UnityEngine.UI;
    using Brivabex.UI;

    class LoginWindow : Window {

        void Awake() {
            RectTransform bg = transform.Find("WindowBg/Bg").GetComponent<RectTransform>();
            Rect textureRect = bg.GetComponent<Image>().sprite.textureRect;
            // The new width keeps the sprite's aspect ratio at the scaler's reference height, so a
            // 2048x1024 sprite with reference height 720 gets width 2048 * 720 / 1024 = 1440.
            UIHelpers.SetWidth(bg, textureRect.width * UIRoot.GetInstance().GetComponent<CanvasScaler>().referenceResolution.y / textureRect.height);
            transform.Find("Declaration").gameObject.SetActive(true); 
        }

        public string Version {
            set {
                Text text = transform.Find("Version").GetComponent<Text>();
                text.text = value;
            }
        }
    }
}
