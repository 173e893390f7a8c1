/*
 * Plays the chest-opening reveal: it builds one prize item per item-increase event, waits for the
 * chest animation, swaps the closed sprite for the open one, and then shows the prizes one at a
 * time. Each prize rises inside the shared ShowPrize tween and then drops into its slot. The
 * public Event_ methods, run when those tweens finish, move the prize and advance
 * m_prizeTweenIndex. Skipping places every prize at once. After the last prize or a skip, a
 * tap-to-continue window calls Close, and a notice follows if any item hit its maximum amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Brivabex.Protocol.Messages;
using DG.Tweening;
using Brivabex.UI;
using Brivabex.App;

namespace Brivabex.Main
{
    class TreasureChestOpenWindow : PopupWindow
    {
        /// <summary>
        /// One entry per item event, in event order; m_prizeTweenIndex points into this list.
        /// </summary>
        private List<TreasurePrizeItem> m_prizes = new List<TreasurePrizeItem>();

        private GameObject m_skipButton;
        private GameObject m_showPrizeEffect;
        private Transform m_prizeContent;
        private Image m_treasureIcon;
        private DOTweenAnimation m_showPrize;
        private Animation m_openTreasureAnimation;
        private Vector3 m_treasureNormalScale;

        /// <summary>
        /// Index of the prize being revealed; only the down-tween completion advances it.
        /// </summary>
        private int m_prizeTweenIndex;
        /// <summary>
        /// False while a prize waits out its one-second pause; Close sets it true so the remaining
        /// steps run without delay.
        /// </summary>
        private bool m_canAcceletratePrizeTween;
        /// <summary>
        /// Set when any event reports MaxItemAmount, so a single notice can be shown at the end.
        /// </summary>
        private bool m_maxPrizeItem;

        public static TreasureChestOpenWindow Create(IEnumerable<ItemIncreasedEvent> itemIncreasedEvents, Sprite open, Sprite close)
        {
            var w = Window.Load<TreasureChestOpenWindow>("Prefabs/UI/TreasureChestOpenWindow.prefab");
            w.Initialize(itemIncreasedEvents, open, close);
            return w;
        }

        private void Initialize(IEnumerable<ItemIncreasedEvent> itemIncreasedEvents, Sprite open, Sprite close)
        {
            m_prizeContent = transform.Find("Content");
            m_showPrize = transform.Find("ShowPrize").GetComponent<DOTweenAnimation>();
            m_openTreasureAnimation = transform.Find("Treasure").GetComponent<Animation>();
            // The chest's scale is saved before its animation changes it, so a skip can restore
            // it.
            m_treasureNormalScale = m_openTreasureAnimation.transform.localScale;
            m_skipButton = transform.Find("Skip").gameObject;
            m_treasureIcon = transform.Find("Treasure/Icon").GetComponent<Image>();
            m_showPrizeEffect = transform.Find("Treasure/TreasureOpen").gameObject;

            StartCoroutine(OpenTreasure(itemIncreasedEvents, open, close));
        }

        private IEnumerator OpenTreasure(IEnumerable<ItemIncreasedEvent> itemIncreasedEvents, Sprite open, Sprite close)
        {
            m_maxPrizeItem = false;

            var treasurePrizePrefab = transform.Find("PrizeTemplate").GetComponent<TreasurePrizeItem>();
            m_treasureIcon.sprite = close;
            m_treasureIcon.SetNativeSize();

            foreach (var itemInfo in itemIncreasedEvents)
            {
                // A MaxItemAmount item still gets a prize, flagged for display. An invalid
                // template id first shows a message, then still adds a prize.
                if (itemInfo.R == ItemIncreasedEvent.Result.MaxItemAmount)
                {
                    m_maxPrizeItem = true;
                }
                else if(itemInfo.R == ItemIncreasedEvent.Result.InvalidItemTemplateId)
                {
                    // Waits for the player's Ok, which pauses building the rest of the prizes.
                    yield return MessageBox.Show(AppRuntime.StringTable["ItemIncreasedEvent.Result.InvalidItemTemplateId"], PopupBox.Button.Ok);
                }

                var prize = Instantiate(treasurePrizePrefab, m_prizeContent);
                prize.Initialize(itemInfo.Props.Id, itemInfo.Props.Amount, itemInfo.R == ItemIncreasedEvent.Result.MaxItemAmount);
                m_prizes.Add(prize);
            }

            m_prizeTweenIndex = 0;

            // Yields each frame until the chest animation stops, so the open sprite appears only
            // after it.
            while (m_openTreasureAnimation.isPlaying)
            {
                yield return 0;
            }

            m_treasureIcon.sprite = open;
            m_treasureIcon.SetNativeSize();

            StartShowPrizeUpTween();
        }

        private void StartShowPrizeUpTween()
        {
            // Nothing is shown once the skip button is hidden, after the last prize or a skip, or
            // when the index is past the list, as with no prizes at all.
            if (m_prizes.Count > m_prizeTweenIndex && m_skipButton.activeSelf)
            {
                m_prizes[m_prizeTweenIndex].Prize.gameObject.SetActive(true);
                // The prize is moved under ShowPrize with its position reset, so the Up tween
                // starts it from the center.
                m_prizes[m_prizeTweenIndex].Prize.transform.SetParent(m_showPrize.transform, false);
                m_prizes[m_prizeTweenIndex].Prize.transform.localPosition = Vector3.zero;
                m_prizes[m_prizeTweenIndex].Prize.transform.localScale = Vector3.one;
                m_showPrize.transform.GetComponent<RectTransform>().localPosition = Vector3.zero;
                m_showPrize.DORestartById("Up");
                m_canAcceletratePrizeTween = false;

                UIRoot.GetInstance().PlaySfx_GetRewards();

                // Turning the effect off and on again makes it play anew for each prize.
                m_showPrizeEffect.SetActive(false);
                m_showPrizeEffect.SetActive(true);
            }
        }

        public void Event_OnShowPrizeUpTweenComplete()
        {
            // The prize goes back to its slot before the Down tween plays.
            m_prizes[m_prizeTweenIndex].Prize.SetParent(m_prizes[m_prizeTweenIndex].Slot);
            m_prizes[m_prizeTweenIndex].Prize.localScale = Vector3.one;

            // At normal pace the prize is held for one second, invoked by name; once Close has
            // started speeding up, the Down tween starts at once.
            if (!m_canAcceletratePrizeTween)
            {
                Invoke("StartShowPrizeDownTween", 1.0f);
            }
            else
            {
                StartShowPrizeDownTween();
            }
        }

        private void StartShowPrizeDownTween()
        {
            // ShowPrize is rewound to its start for the next prize, then the prize's own Down
            // tween plays.
            m_showPrize.DORewind();
            m_prizes[m_prizeTweenIndex].TweenAnimation.DORestartById("Down");
        }

        public void Event_OnShowPrizeDownTweenComplete()
        {
            // The last prize ends the sequence; any other prize moves the index on and starts the
            // next Up tween.
            if (m_prizeTweenIndex == m_prizes.Count - 1)
            {
                m_skipButton.SetActive(false);
                TapToContinueWindow.Create(Close);

                if (m_maxPrizeItem)
                {
                    MessageBox.Show(AppRuntime.StringTable["ItemIncreasedEvent.Result.MaxItemAmount"], PopupBox.Button.Ok);
                }
            }
            else
            {
                m_prizeTweenIndex++;
                StartShowPrizeUpTween();
            }
        }

        public void Event_OnClickSkipButton()
        {
            // Drops the pending pause and stops the current prize's tween before everything is
            // placed at once.
            CancelInvoke("StartShowPrizeDownTween");
            m_prizes[m_prizeTweenIndex].TweenAnimation.DOKill();

            if (m_openTreasureAnimation.isPlaying)
            {
                // Stopping mid-animation would leave the chest posed, so rotation and the saved
                // scale are reset first.
                m_openTreasureAnimation.transform.rotation = Quaternion.identity;
                m_openTreasureAnimation.transform.localScale = m_treasureNormalScale;
                m_openTreasureAnimation.Stop();
            }

            // Every prize, including those not yet revealed, is made visible in its slot.
            foreach (var prize in m_prizes)
            {
                prize.Prize.gameObject.SetActive(true);
                prize.Prize.transform.SetParent(prize.Slot, false);
                prize.Prize.transform.localPosition = Vector3.zero;
            }

            // ShowPrize is finished and then hidden by scaling it to zero.
            m_showPrize.DOComplete();
            m_showPrize.transform.localScale = Vector3.zero;

            m_skipButton.SetActive(false);
            TapToContinueWindow.Create(Close);

            UIRoot.GetInstance().PlaySfx_GetRewards();

            if (m_maxPrizeItem)
            {
                MessageBox.Show(AppRuntime.StringTable["ItemIncreasedEvent.Result.MaxItemAmount"], PopupBox.Button.Ok);
            }
        }

        private void Close()
        {
            // On the first call it completes ShowPrize with its callbacks and runs any pending
            // Down tween at once, before disposing the window.
            if (!m_canAcceletratePrizeTween)
            {
                m_canAcceletratePrizeTween = true;
                m_showPrize.DOComplete(true);

                if (IsInvoking("StartShowPrizeDownTween"))
                {
                    CancelInvoke("StartShowPrizeDownTween");
                    StartShowPrizeDownTween();
                }
            }

            Dispose();
        }
    }
}
