/*
 * Shows an announcement text in an AnnouncementWindow and ends the director once that window is
 * disposed.
 */
using Brivabex.App;
using Brivabex.Bundles;
using Brivabex.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Brivabex.Main {
    class AnnouncementDirector : CoroutineDirector {

        string m_announcement;

        static public AnnouncementDirector Create(string announcement) {
            AnnouncementDirector director = GameDirector.Create<AnnouncementDirector>();
            // The text is kept in a field and only applied to the window in Start.
            director.m_announcement = announcement;
            return director;
        }

        public void Start() {
            AnnouncementWindow window = (AnnouncementWindow)Window;
            // Hooking End to OnDisposing ends the director when the window closes.
            window.OnDisposing += End;
            window.Text = m_announcement;
        }
    }
}
