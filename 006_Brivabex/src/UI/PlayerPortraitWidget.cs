/*
 * Shows a player's portrait image. It is either a preset system icon loaded as an asset, or a
 * channel icon found by URL through the user's file downloader: the cache is tried first, and
 * otherwise a download runs while a placeholder is shown. m_iconId records the last icon
 * requested, so a repeat request for the same icon is skipped and a late download for a replaced
 * icon is dropped. The asset reference is released when it is replaced, when the player is
 * cleared, or on dispose. The subclass adds a display name, trimmed by a helper.
 */
using Brivabex.Bundles;
using Brivabex.Protocol.DataAdapters;
using Brivabex.Protocol.Messages;
using Brivabex.Users;
using Dvm;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.UI
{
    /// <summary>
    /// 玩家头像挂件
    /// </summary>
    internal class PlayerPortraitWidget : CmBehaviour
    {
        #region Protected Properties

        /// 玩家头像
        public Image Portrait
        {
            get
            {
                // Looks the image up on first access, so the property also works before Awake has
                // run.
                if (!m_portrait)
                {
                    m_portrait = transform.Find("Portrait/Image").GetComponent<Image>();
                }
                return m_portrait;
            }
        }

        /// 玩家详情
        public IPlayerDetail Player => m_player;
        public bool PortraitIsLoaded => m_loaded;

        #endregion Protected Properties

        #region Private Fields

        private Image m_portrait;
        private IPlayerDetail m_player;
        private AssetRef<Sprite> m_portraitAr;
        private string m_iconId;
        private bool m_loaded;

        #endregion Private Fields

        #region Protected Methods

        protected virtual void Awake()
        {
            if (!m_portrait)
            {
                m_portrait = transform.Find("Portrait/Image").GetComponent<Image>();
            }
        }

        /// 重新设定玩家
        /// @param player 玩家
        public virtual void ResetPlayer(IPlayerDetail player)
        {
            // A null player hides the widget and releases the asset reference; m_iconId keeps its
            // value.
            var portraitActive = player != null;

            gameObject.SetActive(portraitActive);

            if (player == null)
            {
                DisposableObject.SafeDispose(ref m_portraitAr);
            }
            else
            {
                // Default and System icons both load by SystemIconId. An unknown type throws
                // before m_player is set, so the previous player stays.
                switch (player.PlayerIcon.IconType)
                {
                    case IconType.Default:
                    case IconType.System:
                        LoadSystemIcon(player.PlayerIcon.SystemIconId);
                        break;

                    case IconType.Channel:
                        LoadChannelIcon(player);
                        break;

                    default:
                        throw new ArgumentException(player.PlayerIcon.IconType.ToString());
                }
            }

            m_player = player;
        }

        #endregion Protected Methods

        #region Private Methods

        protected override void OnDispose()
        {
            DisposableObject.SafeDispose(ref m_portraitAr);

            base.OnDispose();
        }

        private void LoadSystemIcon(string systemIconId)
        {
            // Skips reloading when the same id is asked for again and a sprite is already shown.
            if (m_portrait.sprite != null && m_iconId == systemIconId)
            {
                return;
            }

            m_iconId = systemIconId;

            LoadIcon($"UI/PrecastPlayerPortraits/{systemIconId}.png");
            m_loaded = true;
        }

        private void LoadChannelIcon(IPlayerDetail player)
        {
            if (m_portrait.sprite != null && m_iconId == player.PlayerIcon.ChannelIconUrl)
            {
                return;
            }

            m_iconId = player.PlayerIcon.ChannelIconUrl;

            // A null result means the URL is not cached, so a download is started instead.
            var download = App.AppRuntime.User.FileDownloader.LoadFromCache(player.PlayerIcon.ChannelIconUrl);

            if (download != null)
            {
                var texture = download.Texture;

                // Uses the whole texture, centered pivot and 100 pixels per unit. This sprite is
                // not held in m_portraitAr.
                var portraitSprite = Sprite.Create(
                    texture,
                    new Rect(0, 0, texture.width, texture.height),
                    Vector2.one * 0.5f,
                    100.0f);
                m_portrait.sprite = portraitSprite;
                m_loaded = true;
            }
            else
            {
                StartCoroutine(DownloadChannelIcon(player.PlayerIcon));
            }
        }

        private IEnumerator DownloadChannelIcon(PlayerIcon playerIcon)
        {
            // 加载默认头像
            LoadIcon("UI/Packing/Common/UnknownPlayer.png");

            // The placeholder above stays visible while this download is awaited.
            var download = App.AppRuntime.User.FileDownloader.Download(playerIcon.ChannelIconUrl, false);
            yield return download;

            // 已切换到其他头像
            if (m_iconId != playerIcon.ChannelIconUrl)
            {
                yield break;
            }

            if (download.Texture != null)
            {
                var texture = download.Texture;

                var portraitSprite = Sprite.Create(
                    texture,
                    new Rect(0, 0, texture.width, texture.height),
                    Vector2.one * 0.5f,
                    100.0f);
                m_portrait.sprite = portraitSprite;
                m_loaded = true;
            }
            else
            {
                // 回退到系统头像
                LoadSystemIcon(playerIcon.SystemIconId);
            }
        }

        private void LoadIcon(string path)
        {
            // The previous reference is released first, so at most one loaded portrait asset is
            // held.
            DisposableObject.SafeDispose(ref m_portraitAr);

            m_portraitAr = App.AppRuntime.AssetDepot.Load<Sprite>(path);
            m_portrait.sprite = m_portraitAr.Asset;
        }

        #endregion Private Methods
    }

    /// <summary>
    /// 玩家头像和名字挂件
    /// </summary>
    internal class PlayerPortraitWithName : PlayerPortraitWidget
    {
        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            // Needs the base Awake to have found the portrait as well.
            m_name = transform.Find("Name").GetComponent<Text>();
        }

        /// 重新设定玩家
        /// @param player 玩家
        public override void ResetPlayer(IPlayerDetail player)
        {
            // If the base throws for an unknown icon type, the name is left unchanged.
            base.ResetPlayer(player);

            // 设定玩家名称
            if (player != null)
            {
                m_name.text = Utils.StringHelpers.TrimString(player.DisplayName, m_maxNameLength, string.Empty);
            }
            else
            {
                m_name.text = null;
            }
        }

        #endregion Protected Methods

        #region Private Fields

        [SerializeField]
        private float m_maxNameLength = 7;

        private Text m_name;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Writes the label directly; the next ResetPlayer overwrites it.
        /// </summary>
        public string Name
        {
            get => m_name.text;
            set => m_name.text = value;
        }

        #endregion Public Properties
    }
} // namespace Cm.UI
