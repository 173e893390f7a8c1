/*
 * Shows one currency's icon and amount and keeps the amount in sync with the user's
 * CurrencyProperty. Create instantiates the prefab, names it after the currency and runs
 * Initialize. Initialize loads the icon sprite, reads the current value and subscribes to increase
 * and decrease events. Both events route to the Amount setter, which updates the text and replays
 * a scale tween only on a real change. OnDispose unsubscribes and releases the sprite reference.
 */
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.Protocol;
using Brivabex.Protocol.Messages;
using Brivabex.Protocol.Utils;
using DG.Tweening;
using Dvm;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    public class CurrencyWidget : CmBehaviour
    {
        [SerializeField]
        private CurrencyType m_currenyType = CurrencyType.Gold;

        private CurrencyProperty m_currency;
        private uint m_amount;

        private Text m_amountText;
        private DOTweenAnimation m_scaleTweenAnimation;

        /// <summary>
        /// Held for the widget's lifetime so the icon sprite stays loaded, and released in
        /// OnDispose.
        /// </summary>
        private AssetRef<Sprite> m_assetRef;

        public static void Create(CurrencyWidget prefab, Transform parent, CurrencyType currencyType)
        {
            CurrencyWidget CurrencyWidget = Instantiate(prefab, parent);
            CurrencyWidget.name = currencyType.ToString();
            CurrencyWidget.Initialize(currencyType);
        }

        private void Initialize(CurrencyType currencyType)
        {
            m_currenyType = currencyType;
            m_amountText = transform.Find("Text").GetComponent<Text>();
            m_scaleTweenAnimation = m_amountText.GetComponent<DOTweenAnimation>();
            m_assetRef = AppRuntime.ClientConfig.LoadCurrencySprite(m_currenyType.ToString());
            transform.Find("Icon").GetComponent<Image>().sprite = m_assetRef.Asset;

            m_currency = AppRuntime.User.Entity.GetCurrencyProperty(m_currenyType);
            // Storing the starting value here lets the first real change animate, while an event
            // reporting the same value does nothing.
            m_amount = m_currency.Value;
            m_amountText.text = m_amount.ToString();
            m_currency.OnCurrencyIncreased += OnCurrencyIncreased;
            m_currency.OnCurrencyDecreased += OnCurrencyDecreased;
        }

        protected override void OnDispose()
        {
            // The handlers are removed because the CurrencyProperty belongs to the user entity and
            // can outlive this widget.
            m_currency.OnCurrencyIncreased -= OnCurrencyIncreased;
            m_currency.OnCurrencyDecreased -= OnCurrencyDecreased;
            DisposableObject.SafeDispose(ref m_assetRef);
            base.OnDispose();
        }

        private void OnCurrencyDecreased(CurrencyProperty sender, uint valueChanged, uint valueBeforeChanged)
        {
            // The new total is read from the sender instead of applying the delta, so the text
            // always matches the property.
            Amount = sender.Value;
        }

        private void OnCurrencyIncreased(CurrencyProperty sender, uint valueChanged, uint valueBeforeChanged)
        {
            Amount = sender.Value;
        }

        private uint Amount
        {
            set
            {
                // Skipping equal values stops the scale tween from replaying when nothing changed.
                if (value == m_amount)
                {
                    return;
                }
                m_amountText.text = value.ToString();
                m_scaleTweenAnimation.DORestart(false);
                m_amount = value;
            }
        }
    }
}
