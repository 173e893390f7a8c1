/*
 * Shows the editable battle layout and converts it to and from the saved JSON. BattleLayout stores
 * each element's position as a fraction of the canvas reference resolution and its size in
 * physical centimetres. This keeps a saved layout the same physical size on screens with different
 * DPI. The window finds its items under "Anchor", applies a layout to them by name, and drives a
 * slider that maps the selected item's size into the range m_minCmSize to m_maxCmSize. Its buttons
 * only raise events. Loading, resetting and saving are carried out by the director that listens to
 * them.
 */
using System.Linq;
using Brivabex.Main;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    [System.Serializable]
    class BattleLayout
    {
        [System.Serializable]
        public class Element
        {
            public string Name;
            public Vector2 Position = Vector2.zero;
            public float CmSize;

            public static Element Create(string name, Vector2 pos, float size)
            {
                var canvasSize = UIRoot.GetInstance().ReferenceResolution;
                var factor = CustomBattleLayoutWindow.GetCmToUIFactor(canvasSize.y);

                // Position is normalised, so (640, 360) on a 1280x720 canvas is stored as (0.5,
                // 0.5). The size is divided by the UI-units-per-centimetre factor to give
                // centimetres.
                return new Element
                {
                    Name = name,
                    Position = new Vector2(pos.x / canvasSize.x, pos.y / canvasSize.y),
                    CmSize = size / factor,
                };
            }

            public void Apply(out Vector2 pos, out float size)
            {
                var canvasSize = UIRoot.GetInstance().ReferenceResolution;
                // This reverses Create: a stored (0.5, 0.5) on a 1280x720 canvas gives (640, 360).
                // The centimetre size is multiplied back into UI units for the current screen.
                pos = Vector2.Scale(canvasSize, Position);
                var factor = CustomBattleLayoutWindow.GetCmToUIFactor(canvasSize.y);
                size = CmSize * factor;
            }
        }

        public string Name;
        public Element[] Elements;
        
        public static BattleLayout Load(string json)
        {
            return JsonUtility.FromJson<BattleLayout>(json);
        }

        public string ToJson()
        {
            return JsonUtility.ToJson(this, true);
        }
    }
    class CustomBattleLayoutWindow : PopupWindow
    {
        private const float InchToCm = 2.54f;
        private const float CmToInch = 1 / 2.54f;

        public event System.Action OnReset;
        public event System.Action<string> OnSave;
        public event System.Action OnCancel;

        [SerializeField]
        private float m_minCmSize = 1f;

        [SerializeField]
        private float m_maxCmSize = 3f;

        private Vector2 m_canvasSize;
        private float m_cmToUIFactor;
        private string m_initialLayoutJson;

        private Slider m_slider;
        private CustomBattleLayoutItem[] m_items;
        private CustomBattleLayoutItem m_selection;

        /// <summary>
        /// Must be called before Start, because Start loads the layout stored here and relies on
        /// the items and slider cached below.
        /// </summary>
        public void Initialize(string layoutJson)
        {
            m_canvasSize = UIRoot.GetInstance().ReferenceResolution;
            m_cmToUIFactor = GetCmToUIFactor(m_canvasSize.y);
            m_initialLayoutJson = layoutJson;

            m_slider = transform.Find("Controls/ScaleSlider").GetComponent<Slider>();
            // Every direct child of "Anchor" is taken as a layout item. The child's GameObject
            // name is the key that saved elements are matched against.
            m_items = transform.Find("Anchor").Cast<Transform>().Select(t => t.GetComponent<CustomBattleLayoutItem>()).ToArray();
            foreach (var item in m_items) {
                item.OnSelect += OnItemSelect;
            }
        }

        protected override void Start()
        {
            base.Start();

            LoadLayout(m_initialLayoutJson);
        }

        public static float GetCmToUIFactor(float canvasHeight)
        {
            // Converts screen pixels per centimetre into canvas units, assuming the canvas height
            // maps to Screen.height. For example, dpi 320, a 1080-pixel screen and a 720-unit
            // canvas give 320/2.54 ≈ 126 px/cm, which is ≈ 84 UI units per cm.
            return (CmToInch * Screen.dpi) / Screen.height * canvasHeight;
        }

        public void LoadLayout(string json)
        {
            var layout = BattleLayout.Load(json);
            foreach (var e in layout.Elements)
            {
                // Items not named in the JSON keep their current position and size. Unknown
                // element names are logged and skipped.
                var item = m_items.FirstOrDefault(x => x.name == e.Name);
                if (item == null)
                {
                    this.LogWarning("Can't find the layout item '{0}'", e.Name);
                    continue;
                }

                Vector2 pos;
                float size;
                e.Apply(out pos, out size);
                item.Position = pos;
                item.Size = size;
            }
            // Re-selecting the current item, or the first one, updates the slider to the newly
            // loaded size. This expects the window to have at least one item.
            OnItemSelect(m_selection != null ? m_selection : m_items[0]);
        }

        private void OnItemSelect(CustomBattleLayoutItem item)
        {
            if (m_selection != null)
            {
                m_selection.Highlight = false;
            }
            m_selection = item;
            if (item != null)
            {
                float cmSize = item.Size / m_cmToUIFactor;
                // For example, with a 1–3 cm range, a 2 cm item sets the slider to (2-1)/(3-1) =
                // 0.5. Sizes outside the range pin the slider to its ends.
                m_slider.value = Mathf.Clamp01((cmSize - m_minCmSize) / (m_maxCmSize - m_minCmSize));            
                item.Highlight = true;
            }
        }

        // Update element size when slider value change
        public void Event_OnSliderValueChange()
        {
            // The inverse of the mapping in OnItemSelect: slider 0.5 gives 2 cm, which is then
            // converted back into UI units. This requires a current selection.
            float sliderValue = Mathf.Lerp(m_minCmSize, m_maxCmSize, m_slider.value);
            m_selection.Size = sliderValue * m_cmToUIFactor;
        }

        public void Event_OnClickReset()
        {
            if (OnReset != null)
            {
                OnReset();
            }
        }

        public void Event_OnClickSave()
        {
            if (OnSave != null)
            {
                // Every item is written out, not only the ones that were moved. Each is converted
                // into resolution-independent units by Element.Create.
                var layout = new BattleLayout
                {
                    Name = "Default",
                    Elements = m_items.Select(item =>
                    {
                        return BattleLayout.Element.Create(item.name, item.Position, item.Size);
                    }).ToArray()
                };
                OnSave(layout.ToJson());
            }
        }

        public void Event_OnClickCancel()
        {
            if (OnCancel != null)
            {
                OnCancel();
            }
        }
    }
}
