/*
 * Animates a ladder result from a starting tier and cup count to a final one, then hands off to a
 * tap-to-continue screen. Initialize shows the starting tier icon and runs PlayAnimation.
 * PlayAnimation fills or drains the current tier's stars through PlayStarAnimation and, on a tier
 * change, swaps the icon through PlayTierAnimation. Tiers with at most MaxCups cups show one star
 * per cup; larger tiers show a single special star with a number. m_currentTier, m_currentCups and
 * m_stars are shared state that these coroutines advance step by step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    using Bundles;

    #region View

    partial class TierWindow : PopupWindow
    {
        // 最多的 Tier 数量是5个
        private const int MaxCups = 5;


        #region Event

        public void Event_OnClickShareButton()
        {
            Main.ShareWindow.ShareScreenshot(m_shareButton, false);
        }

        #endregion
    }
    #endregion
    #region Logic

    partial class TierWindow
    {
        //引导的界面变化，请注意以下四个数据进行初始化
        [SerializeField]
        private Protocol.Users.LadderTier lasttier = Protocol.Users.LadderTier.None;
        [SerializeField]
        private uint lastcups = 0;
        [SerializeField]
        private Protocol.Users.LadderTier currenttier = Protocol.Users.LadderTier.Bronze;
        [SerializeField]
        private uint currentcups = 1;

        /// <summary>
        /// Pause between star and tier steps. It is turned into m_wait once in Awake, so changing
        /// it later has no effect.
        /// </summary>
        [SerializeField]
        private float m_animationCd = 0.5f;

        /// <summary>
        /// Star items of the visible normal row, indexed by cup position from 0.
        /// </summary>
        private List<TierStarItem> m_stars = new List<TierStarItem>();

        #region Get/Set      

        #endregion

        #region On/Process Event

        public static TierWindow Create(Protocol.Users.LadderTier lastTier, uint lastCups,
            Protocol.Users.LadderTier finalTier, uint finalCups)
        {
            TierWindow instance = Load<TierWindow>("Prefabs/UI/TierWindow.prefab");
            instance.Initialize(lastTier, lastCups, finalTier, finalCups);
            return instance;
        }

        [ContextMenu("Play")]
        public void Play()
        {
            Initialize(lasttier, lastcups, currenttier, currentcups);
        }
        #endregion
        #region Handle Unity Event

        #endregion
        #region Private / Protected // 一些所有权是属于自己的方法定义

        #region Member 引用成员变量

        private Transform m_starNormal;
        private Transform m_starSpecial;
        private Animation m_tierAnimation;
        private Transform m_ladderStar;
        private Transform m_shareButton;
        private Text m_starCount;
        private WaitForSeconds m_wait;
        private AssetRef<Sprite> m_beforeTierRef;
        private AssetRef<Sprite> m_afterTierRef;
        private Protocol.Users.LadderTier m_currentTier;
        private uint m_currentCups;

        #endregion

        #region Unity Event  // Untity 引擎事件
        private void Awake()
        {
            m_starNormal = transform.Find("Stars/Normal");
            m_starSpecial = transform.Find("Stars/Special");
            m_starCount = m_starSpecial.Find("Text").GetComponent<Text>();
            m_ladderStar = m_starSpecial.Find("Star");
            m_tierAnimation = transform.GetComponent<Animation>();
            m_wait = new WaitForSeconds(m_animationCd);
        }

        [SerializeField]
        private GameObject m_starAppearEffectNormal = null;   // 普通星级出现时的特效
        [SerializeField]
        private GameObject m_starAppearEffectSpecial = null;  // 特殊星级出现时的特效
        [SerializeField]
        private GameObject m_starDisappearEffectNormal = null; // 普通星级消失时的特效
        [SerializeField]
        private GameObject m_starDisappearEffectSpecial = null;// 特殊星级消失时的特效

        #endregion

        #region Display Logic // 设置显示的相关初始化逻辑以及内部API

        //初始赋值
        private void Initialize(Protocol.Users.LadderTier lastTier, uint lastCups,
            Protocol.Users.LadderTier finalTier, uint finalCups)
        {
            m_currentTier = lastTier;
            m_currentCups = lastCups;
            InitializeTier(lastTier, transform.Find("Icon/Before"), ref m_beforeTierRef);

            StartCoroutine(PlayAnimation(finalTier, finalCups));

        }
        // 播放动画
        IEnumerator PlayAnimation(Protocol.Users.LadderTier finalTier, uint finalCups)
        {
            // Config of the starting tier; after the loop, its LastTier decides how the stars are
            // redrawn following a demotion.
            var template = Protocol.DataConfig.User.LadderTournament.Tiers.FindElement(m_currentTier);
            if (template == null)
            {
                this.LogError("#2682 TierTemplate {0} is Error!", m_currentTier);
            }
            var finalTierTemplate = Protocol.DataConfig.User.LadderTournament.Tiers.FindElement(finalTier);
            var bTierChange = m_currentTier != finalTier;
            // With a tier change, the direction comes from the tier enum's order; otherwise it
            // comes from the cup counts. For example, staying in one tier and going from 3 cups to
            // 1 gives increase false.
            var increase = bTierChange ? finalTier > m_currentTier : finalCups > m_currentCups;

            //param 获取
            if (App.AppRuntime.StringTable == null)
            {
                this.LogError("#2682 AppRuntime.StringTable is Null!");
            }

            // The message is the upgrade or downgrade text, formatted with the final tier's
            // localized name from the key Tiers.Name:<tier>.
            var messeage = increase ? App.AppRuntime.StringTable["TierWindow.Upgrade"]:
                App.AppRuntime.StringTable["TierWindow.Downgrade"];

            messeage= string.Format(messeage, App.AppRuntime.StringTable["Tiers.Name:" + finalTier]);
            transform.Find("Tips").GetComponent<Text>().text = messeage;


            // PlayTierAnimation jumps m_currentTier straight to finalTier. A tier change therefore
            // takes one pass to fill or empty the old tier and a second pass to move from the new
            // tier's starting count to finalCups.
            while (m_currentTier != finalTier || m_currentCups != finalCups)
            {
                uint max = 0;
                var tierTemplate = Protocol.DataConfig.User.LadderTournament.Tiers.FindElement(m_currentTier);
                if (tierTemplate == null)
                {
                    this.LogError("#2682 TierTemplate {0} -> {1} is Error!", m_currentTier, finalTier);
                }
                // Target cups for this pass: full for a promotion, 0 for a demotion, and finalCups
                // once in the final tier. For example, going from 2 of 3 cups up into the next
                // tier with finalCups 1, pass one fills 2 to 3 and resets to 0, and pass two fills
                // 0 to 1.
                max = m_currentTier != finalTier ? (increase ? tierTemplate.Cups : 0) : finalCups;

                yield return StartCoroutine(PlayStarAnimation(max, tierTemplate, increase, m_currentTier != finalTier));

                // A demotion may cross several tiers at once, so the refill comes from the tier
                // being entered.
                if (!increase && m_currentTier != finalTier)
                {
                    // This overwrites the value PlayStarAnimation left, so a final tier with 3
                    // cups starts full at 3 and drains to finalCups in the next pass.
                    m_currentCups = finalTierTemplate.Cups;
                }

                m_stars.Clear();
                if (m_currentTier != finalTier)
                {
                    var upgrade = finalTier > m_currentTier;
                    yield return StartCoroutine(PlayTierAnimation(finalTier, upgrade));
                }
            }

            if (bTierChange && !increase)
            {
                // After a demotion, the normal row is redrawn with all its stars lit. With a
                // LastTier, the final tier's group is used when it fits the normal row and
                // m_currentCups has reached its size; without one, the group named by
                // m_currentCups is used.
                if (template.LastTier != null && m_currentCups >= finalTierTemplate.Cups && finalTierTemplate.Cups <= MaxCups)
                {
                    ResetStars(false, finalTierTemplate.Cups);
                }
                else if (template.LastTier == null)
                {
                    ResetStars(false, m_currentCups);
                }
            }

            //创建TapToContinueWindow
            var window = TapToContinueWindow.Create(Dispose);
            m_shareButton = transform.Find("ShareButton");
            m_shareButton.gameObject.SetActive(true);
            m_shareButton.SetParent(window.transform, false);
        }

        // 播放星级动画
        IEnumerator PlayStarAnimation(uint after, Protocol.Users.LadderTournamentConfig.TierTemplate template, bool increase, bool tierChange)
        {
            // Cup counts up to MaxCups use the normal row of one star per cup; larger counts use
            // the single special star with a text counter.
            uint max = template.Cups;
            if (max <= MaxCups)
            {
                ResetStars(increase, template.Cups);
                yield return m_wait;

                if (increase)
                {
                    // Fills from the first unlit star. With m_currentCups 1 and after 3, it plays
                    // stars[1] then stars[2], waits for each to finish, pauses only between stars,
                    // and ends at 3.
                    while (m_currentCups < after)
                    {
                        UIRoot.GetInstance(true).PlaySfx_RankUpgrade();
                        m_stars[(int)m_currentCups].PlayStarAnimation();
                        m_currentCups++;
                        while (m_stars[(int)m_currentCups - 1].IsPlayingAnimation)
                            yield return null;
                        if (m_currentCups < after)
                            yield return m_wait;
                    }
                }
                else
                {
                    // Drains from the last lit star. Going from 3 down to 1, it plays stars[2]
                    // then stars[1] and ends at 1.
                    while (m_currentCups > after)
                    {
                        UIRoot.GetInstance(true).PlaySfx_RankDowngrade();
                        m_stars[(int)m_currentCups - 1].PlayStarAnimation();
                        m_currentCups--;
                        while (m_stars[(int)m_currentCups].IsPlayingAnimation)
                            yield return null;
                        if (m_currentCups > after)
                            yield return m_wait;
                    }
                }
            }
            else
            {
                m_starNormal.gameObject.SetActive(false);
                m_starSpecial.gameObject.SetActive(true);

                // The counter is seeded from m_currentCups only when it is empty; otherwise it
                // keeps the text from an earlier pass.
                if (string.IsNullOrEmpty(m_starCount.text))
                {
                    m_starCount.text = m_currentCups.ToString();
                }
                var star = m_ladderStar.GetComponent<TierStarItem>();
                star.Initialize(increase, increase ? m_starAppearEffectSpecial : m_starDisappearEffectSpecial);
                star.Active = true;
                yield return m_wait;

                if (increase)
                {
                    UIRoot.GetInstance(true).PlaySfx_RankUpgrade();
                }
                else
                {
                    UIRoot.GetInstance(true).PlaySfx_RankDowngrade();
                }
                star.PlayStarAnimation();

                while (star.IsPlayingAnimation)
                {
                    yield return null;
                }

                // The special star plays once, and the count jumps straight to the target with no
                // per-cup steps.
                m_currentCups = after;

                if (!tierChange)
                {
                    m_starCount.text = m_currentCups.ToString();
                }
            }

            // 美术要求满上限后，等待动效结束，归零
            if (tierChange)
            {
                // A promotion that filled the tier resets the count to 0 for the next tier. A
                // demotion that emptied it refills from LastTier's cups, or from the first tier's
                // cups when LastTier is null; PlayAnimation then overwrites this with the final
                // tier's cups.
                if (m_currentCups >= max)
                {
                    m_currentCups = 0;
                }
                else if (!increase && m_currentCups <= 0)
                {
                    m_currentCups = (template.LastTier == null)
                        ? Protocol.DataConfig.User.LadderTournament.Tiers.FirstTier.Cups : template.LastTier.Cups;
                }
            }
        }

        private IEnumerator PlayTierAnimation(Protocol.Users.LadderTier finalTier, bool upgrade)
        {
            yield return m_wait;
            // The final tier's icon is loaded into Icon/After before the LadderUp or LadderDown
            // clip plays.
            InitializeTier(finalTier, transform.Find("Icon/After"), ref m_afterTierRef);
            m_tierAnimation.Play(upgrade ? "LadderUp" : "LadderDown");
            // The tier is set straight to finalTier, so skipping several tiers still plays one
            // transition.
            m_currentTier = finalTier;
            if (upgrade)
            {
                UIRoot.GetInstance(true).PlaySfx_RankUpgrade();
            }
            else
            {
                UIRoot.GetInstance(true).PlaySfx_RankDowngrade();
            }

            while (m_tierAnimation.isPlaying)
            {
                yield return null;
            }
        }

        private void InitializeTier(Protocol.Users.LadderTier tier, Transform root, ref AssetRef<Sprite> asetRef)
        {
            string spriteName;
            int index;
            // GetTierInfo splits the tier into a sprite name and a number; the sprite is loaded
            // from UI/TierWindow/<name>.png.
            tier.GetTierInfo(out spriteName, out index);

            asetRef = App.AppRuntime.AssetDepot.Load<Sprite>(string.Format("UI/TierWindow/{0}.png", spriteName));
            root.Find("Icon").GetComponent<Image>().sprite = asetRef.Asset;

            // Only the TierNumber child whose name equals the index stays visible; for example,
            // index 2 shows the child named 2.
            foreach (Transform child in root.Find("TierNumber"))
            {
                child.gameObject.SetActive(child.name == index.ToString());
            }
        }

        // 显示或消除所有的星级
        private void ResetStars(bool increase, uint max)
        {
            m_stars.Clear();
            m_starNormal.gameObject.SetActive(true);
            m_starSpecial.gameObject.SetActive(false);

            foreach (Transform child in m_starNormal)
            {
                child.gameObject.SetActive(false);
            }

            // Every group is hidden first, then the group named by the cup count, such as 3, is
            // shown. Each of its stars is lit while its 0-based position, taken from m_stars.Count
            // before Add, is below m_currentCups, so 2 current cups in a group of 3 light the
            // first two.
            var star = m_starNormal.Find(max.ToString());
            star.gameObject.SetActive(true);

            foreach (Transform child in star)
            {
                var item = child.GetComponent<TierStarItem>();
                item.Initialize(increase, increase ? m_starAppearEffectNormal : m_starDisappearEffectNormal);
                item.Active = m_stars.Count < m_currentCups;
                m_stars.Add(item);
            }
        }

        #endregion
        #endregion

        #region Method
        #endregion
    }
    #endregion
} // namespace Brivabex
