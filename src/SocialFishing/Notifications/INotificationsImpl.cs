using System;

namespace SocialFishing.Notifications
{
    /// <summary>
    /// The device's part of local notifications: showing them is done by the platform.
    /// </summary>
    public interface INotificationsImpl
    {
        /// <summary>
        /// Handles the notifications already shown; true if one brought the player in.
        /// </summary>
        bool Check();

        void CancelAll();

        void Schedule(DateTime at, string withText);

        void ClearBadge();
    }
}
