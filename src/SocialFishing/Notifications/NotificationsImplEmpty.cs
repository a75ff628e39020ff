/*
 * A no-op notification implementation. Check always returns false, and CancelAll, Schedule and
 * ClearBadge do nothing, so callers can use the interface on any platform.
 */
using System;
using IxleNor;
using IxleNor.Common;

namespace SocialFishing.Notifications
{
    public class NotificationsImplEmpty : INotificationsImpl
    {
        public NotificationsImplEmpty()
        {
        }

        #region NotificationsImplEmpty Members

        public bool Check()
        {
            return false;
        }

        public void CancelAll()
        {
        }

        public void Schedule(DateTime at, string withText)
        {
        }

        public void ClearBadge()
        {

        }

        #endregion
    }
}
