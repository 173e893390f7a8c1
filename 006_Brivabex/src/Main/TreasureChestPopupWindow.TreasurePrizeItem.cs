/*
 * Fills one prize slot of the treasure chest result display, hides its prize widget, and keeps the
 * slot, prize and prize tween for the caller to animate.
 */
using Brivabex.Main;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main
{
    internal class TreasurePrizeItem : CmBehaviour
    {
        public RectTransform Slot { get; private set; }
        public RectTransform Prize { get; private set; }
        public DG.Tweening.DOTweenAnimation TweenAnimation { get; private set; }

        public void Initialize(string id,uint count,bool maxItemAmount)
        {
            gameObject.SetActive(true);
            var prize = transform.Find("Prize").GetComponent<ItemWidgetWithName>();
            prize.Initialize(ItemWidget.ItemType.Item, id, count);
            prize.gameObject.SetActive(false);
            Slot = GetComponent<RectTransform>();
            Prize = prize.GetComponent<RectTransform>();
            TweenAnimation = prize.GetComponent<DG.Tweening.DOTweenAnimation>();
            // Only with maxItemAmount does finishing the prize tween run ShowFull, which appends
            // the TreasureTemplate.Full string rather than assigning, so the count text set by
            // prize.Initialize stays in front of it.
            if (maxItemAmount)
            {
                TweenAnimation.onComplete.AddListener(ShowFull);
            }
        }

        private void ShowFull()
        {
            Prize.Find("Count").GetComponent<Text>().text += App.AppRuntime.StringTable["TreasureTemplate.Full"];
        }
    }
}
