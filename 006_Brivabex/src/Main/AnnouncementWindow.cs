/*
 * Popup window that puts an announcement string into a scrolling text area and disposes itself
 * when its confirm button is clicked.
 */
using Brivabex.App;
using Brivabex.Protocol.Messages;
using Brivabex.Users;
using Brivabex.Utils;
using Brivabex.UI;
using static Brivabex.Protocol.DataConfig;
using Brivabex.Protocol;
using Brivabex.Protocol.Rankings;
using Dvm;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main {
    class AnnouncementWindow : PopupWindow {
        #region callbacks
        /// <summary>
        /// Closing goes through Dispose, which AnnouncementDirector watches via OnDisposing to end
        /// itself.
        /// </summary>
        public void Event_OnClickConfimButton() {
            Dispose();
        }
        #endregion

        #region data
        public string Text {
            set {
                // The setter looks up the Text component on every assignment, and the property has
                // no getter.
                transform.Find("Announcement/Viewport/Content/Text").GetComponent<Text>().text = value;
            }
        }
        #endregion
    }
}
