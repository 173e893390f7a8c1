/*
 * Turns one touch or mouse drag into values for two named cross-platform input axes and moves the
 * joystick images to match. A press claims the joystick for that pointer ID, saves the joystick's
 * world position and moves it to the press point. Each drag is clamped to a circle of half the
 * image width, scaled into the unit disc, passed through the dead zone and optional four-way
 * snapping, and then written to both axes while the arrow and tint follow. Releasing the same
 * pointer restores the saved position, dims the images and writes zero to both axes. The axes are
 * registered in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using CrossPlatformInputManager = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager;

namespace Brivabex.UI
{
    // Generic joystick class that updates a virtual axis upon input
    internal class VirtualJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
    {
        /// <summary>
        /// Fraction of the joystick image that counts as dead. It sizes the DeadZone image in Awake
        /// and is compared against the drag length normalised to 0..1 in UpdateVirtualAxes, so both
        /// use the same scale.
        /// </summary>
        [SerializeField]
        private float m_deadZonePercent;
        [SerializeField]
        private float m_deactiveAlpha = 0.25f;
        /// <summary>
        /// Full width in degrees of the cone around each of the four main directions that snaps to
        /// that direction. 0 or less turns snapping off.
        /// </summary>
        [SerializeField]
        private float m_snapAngle = 30;
        [SerializeField]
        private string m_horizontalAxisName = "Horizontal";
        [SerializeField]
        private string m_verticalAxisName = "Vertical";
        [SerializeField]
        private Color m_inDeadZoneColor = Color.red;

        private RectTransform m_rt;
        private Image m_image;
        private Image m_pinImage;
        private Image m_arrowImage;
        private Color m_imageColor;
        private Color m_arrowImageColor;

        private CrossPlatformInputManager.VirtualAxis m_horizontalVirtualAxis;
        private CrossPlatformInputManager.VirtualAxis m_verticalVirtualAxis;
        /// <summary>
        /// Null while idle; otherwise the ID of the one pointer driving the joystick. Comparing an
        /// int against a null int? gives "not equal", so drag and up events are ignored while idle.
        /// </summary>
        private int? m_pointerId;
        /// <summary>
        /// World position saved on press and restored on release, because the press moves the
        /// joystick to the touch.
        /// </summary>
        private Vector3 m_initialPos;
        private Vector2 m_startPos;


        private void Awake()
        {
            m_rt = transform.GetComponent<RectTransform>();
            // Awake expects child objects named Image, Image/Pin, Image/Arrow and Image/DeadZone.
            // If any of them is missing, the lookup fails with an exception.
            m_image = transform.Find("Image").GetComponent<Image>();
            m_pinImage = m_image.transform.Find("Pin").GetComponent<Image>();
            m_arrowImage = m_image.transform.Find("Arrow").GetComponent<Image>();
            // The original colours are kept before SetColor(false) dims them, because SetColor
            // always rebuilds both the active and the dimmed colours from these saved values.
            m_imageColor = m_image.color;
            m_arrowImageColor = m_arrowImage.color;
            SetColor(false);

            var deadZoneImage = m_image.transform.Find("DeadZone").GetComponent<Image>();
            // Example: a 200×200 image with 0.2 gives a 40×40 dead zone, which is radius 20 or 0.2
            // of the 100 drag radius.
            deadZoneImage.rectTransform.sizeDelta = m_image.rectTransform.sizeDelta * m_deadZonePercent;
        }

        private void OnEnable()
        {
            m_horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(m_horizontalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(m_horizontalVirtualAxis);

            m_verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(m_verticalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(m_verticalVirtualAxis);
        }

        private void OnDisable()
        {
            m_horizontalVirtualAxis.Remove();
            m_verticalVirtualAxis.Remove();
        }


        public void OnPointerDown(PointerEventData data)
        {
            // A second finger cannot take over while one is already held.
            if (m_pointerId != null) return;

            // Switch saves transform.position before the anchored position changes below, so the
            // release can return to where the joystick was.
            Switch(data.pointerId);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_rt, data.position, data.pressEventCamera, out m_startPos);
            m_rt.anchoredPosition = m_startPos;
        }

        public void OnPointerUp(PointerEventData data)
        {
            if (data.pointerId != m_pointerId) return;

            Switch();
            // Release writes zero straight to the axes and skips UpdateVirtualAxes. Switch has
            // already hidden the arrow and set the colour.
            UpdateInput(0, 0);
        }

        public void OnDrag(PointerEventData data)
        {
            if (data.pointerId != m_pointerId) return;

            // Example: with a 200-wide image, maxRadius is 100. A drag to (150, 0) is clamped to
            // (100, 0) and passed on as (1, 0).
            float maxRadius = m_image.rectTransform.sizeDelta.x / 2;
            Vector2 pos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_rt, data.position, data.pressEventCamera, out pos);
            if (pos.magnitude > maxRadius)
            {
                pos = pos.normalized * maxRadius;
            }
            m_pinImage.rectTransform.anchoredPosition = pos;

            UpdateVirtualAxes(pos / maxRadius);
        }

        private void Switch(int? pointerId = null)
        {
            bool active = pointerId != null;
            if (active)
            {
                m_initialPos = transform.position;
                m_pinImage.gameObject.SetActive(true);
                m_pinImage.rectTransform.anchoredPosition = Vector2.zero;
            }
            else
            {
                // Uses the position that was saved when the pointer was pressed.
                transform.position = m_initialPos;
                m_pinImage.gameObject.SetActive(false);
            }
            m_image.rectTransform.anchoredPosition = Vector2.zero;
            m_pointerId = pointerId;
            m_arrowImage.gameObject.SetActive(false);
            SetColor(active);
        }

        private void SetColor(bool active)
        {
            if (active)
            {
                m_image.color = m_imageColor;
                m_arrowImage.color = m_arrowImageColor;
            }
            else
            {
                // When inactive, both images keep their original RGB and take the deactive alpha.
                var tempColor = m_imageColor;
                tempColor.a = m_deactiveAlpha;
                m_image.color = tempColor;
                tempColor = m_arrowImageColor;
                tempColor.a = m_deactiveAlpha;
                m_arrowImage.color = tempColor;
            }
        }

        private void UpdateVirtualAxes(Vector2 delta)
        {
            bool nocontrol = false;
            if (delta == Vector2.zero)
            {
                nocontrol = true;
            }
            else if (delta.magnitude < m_deadZonePercent)
            {
                // Example: with 0.2, a drag of (0.15, 0) is inside the dead zone, so both axes get
                // 0 and the joystick shows the dead-zone colour.
                delta = Vector3.zero;
                nocontrol = true;
            }
            else if (m_snapAngle > 0)
            {
                // Example: with 30, a drag within 15° of up, down, right or left is replaced by
                // that unit vector, so its length becomes 1. Any other drag keeps its direction
                // and length of 1 or less.
                float snapAngle = m_snapAngle / 2;
                if (Mathf.Abs(Vector2.Angle(delta, Vector2.up)) <= snapAngle)
                {
                    delta = Vector2.up;
                }
                else if (Mathf.Abs(Vector2.Angle(delta, Vector2.down)) <= snapAngle)
                {
                    delta = Vector2.down;
                }
                else if (Mathf.Abs(Vector2.Angle(delta, Vector2.right)) <= snapAngle)
                {
                    delta = Vector2.right;
                }
                else if (Mathf.Abs(Vector2.Angle(delta, Vector2.left)) <= snapAngle)
                {
                    delta = Vector2.left;
                }
            }
            
            UpdateInput(delta.x, delta.y);

            // update arrow
            m_arrowImage.gameObject.SetActive(!nocontrol);
            if (!nocontrol)
            {
                // Vector2.Angle gives an unsigned 0..180, so the sign is taken from x. Example:
                // for delta (1, 0) the angle from down is 90 and stays positive, and rotating (0,
                // -1) by +90° about z gives (1, 0).
                var angle = Vector2.Angle(-Vector2.up, delta);
                if (delta.x < 0) angle = -angle;
                m_arrowImage.transform.localRotation = Quaternion.Euler(0, 0, angle);
            }

            // update joystick
            m_image.color = nocontrol ? m_inDeadZoneColor : m_imageColor;
        }

        private void UpdateInput(float x, float y)
        {
            m_horizontalVirtualAxis.Update(x);
            m_verticalVirtualAxis.Update(y);
        }

        public void SetArrowScale(RectTransform parent)
        {
            // Looks up the pin and arrow by fixed paths under the given parent.
            float parentHeight = parent.sizeDelta.y;
            float pinImgHeight = parent.Find("Root/VirtualJoyStick/Image/Pin").
            GetComponent<RectTransform>().sizeDelta.y;

            var joystickArrowImage = parent.Find("Root/VirtualJoyStick/Image/Arrow").GetComponent<RectTransform>();
            var arrowImgHeight = joystickArrowImage.sizeDelta.y;

            // The arrow is scaled against the parent's x scale first, because the pivot below
            // reads the new localScale.
            joystickArrowImage.localScale /= parent.localScale.x;
            // A pivot y above 1 puts the arrow's rect below its pivot. At zero position, the
            // arrow's top edge then sits parentHeight/2 + pinHeight/2 below the centre in parent
            // units. Example: parent 200, pin 40, arrow 50 and scale 1 give a pivot y of 1 +
            // 120/50 = 3.4.
            joystickArrowImage.pivot = new Vector2(0.5f, 1f + ( (parentHeight / 2) + (pinImgHeight / 2)) / (joystickArrowImage.localScale.x * arrowImgHeight));
            joystickArrowImage.localPosition = Vector3.zero;
        }
    }
}
