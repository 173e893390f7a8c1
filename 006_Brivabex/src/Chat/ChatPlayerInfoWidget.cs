/*
 * Sets up the portrait and name for a chat message: a null player gets the system portrait and
 * label with clicks disabled, and otherwise gender and tier show only when detail is requested.
 * SetSelf mirrors the name for the user's own messages.
 */
using Brivabex.App;
using Brivabex.Protocol.DataAdapters;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Chat
{
    class ChatPlayerInfoWidget : PlayerInfoWidget
    {
        [SerializeField] Sprite m_systemPortrait;

        public void Initialize(IPlayerDetail player, bool withDetail)
        {
            // Runs first, so that the settings below apply after whatever the base class sets.
            base.Initialize(player);

            if (player is null)
            {
                Portrait.sprite = m_systemPortrait;
                Name = AppRuntime.StringTable["ChatView.Channel.System"];
                Portrait.raycastTarget = false;
                GenderClickable = false;
                WithName = true;
                WithGender = false;
                WithTier = false;
                gameObject.SetActive(true);
            }
            else
            {
                Portrait.raycastTarget = true;
                GenderClickable = false;
                WithName = true;
                WithGender = withDetail;
                WithTier = withDetail;
            }

            WithLevel = false;
        }

        public void SetSelf()
        {
            var n = transform.Find("Name").GetComponent<RectTransform>();
            // A right pivot plus the negated x mirrors the name across its parent's origin, to the
            // other side of the portrait.
            n.pivot = new Vector2(1f, 0.5f);
            ReverseLocalPostionX(n);
        }

        static void ReverseLocalPostionX(Transform t)
        {
            var p = t.localPosition;
            p.x *= -1;
            t.localPosition = p;
        }
    }
}
