/*
 * Gives the rest of the game one entry point for on-screen announcements, passing each call
 * unchanged to the ControllerAnnouncement singleton.
 */
using UnityEngine;
using BranoVex.Util;

namespace EatMe.UI.Announcements
{
    public class ServiceAnnouncements : Singleton<ServiceAnnouncements>
    {
        /// <summary>
        /// Reads ControllerAnnouncement's Instance during initialization, so any work that first
        /// access triggers happens here rather than at the first announcement.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();
            ControllerAnnouncement announcementController = Singleton<ControllerAnnouncement>.Instance;
        }

        public void ShowAnnouncement(AnnouncementType type, float timeDuration, object value = null)
        {
            Singleton<ControllerAnnouncement>.Instance.ShowAnnouncement(type, timeDuration, value);
        }

        public void ShowAnnouncement(string message, float timeDuration)
        {
            Singleton<ControllerAnnouncement>.Instance.ShowAnnouncement(message, timeDuration);
        }

        /// <summary>
        /// Overloads without timeDuration leave the display time to the controller.
        /// </summary>
        public void ShowAnnouncement(AnnouncementType type, object value = null)
        {
            Singleton<ControllerAnnouncement>.Instance.ShowAnnouncement(type, value);
        }

        public void ShowAnnouncement(string message)
        {
            Singleton<ControllerAnnouncement>.Instance.ShowAnnouncement(message);
        }
    }
}
