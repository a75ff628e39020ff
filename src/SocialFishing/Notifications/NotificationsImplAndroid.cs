/*
 * Forwards notification requests to static methods of a Java activity class through Unity's
 * AndroidJavaClass. Check cancels notifications already shown and always returns false. Schedule
 * sends the time as a string produced by StringConverter. ClearBadge does nothing.
 */
using System;
using IxleNor;
using IxleNor.Common;
using UnityEngine;

namespace SocialFishing.Notifications
{
    public class NotificationsImplAndroid : INotificationsImpl
    {
        public NotificationsImplAndroid()
        {
            m_javaProxy = new AndroidJavaClass("com.brilarex.fishing.GameActivity");
        }

        #region INotificationsImpl Members

        public bool Check()
        {
            m_javaProxy.CallStatic("CancelShownNotifications");

            return false;
        }

        public void CancelAll()
        {
            m_javaProxy.CallStatic("CancelScheduledNotifications");
        }

        public void Schedule(DateTime at, string withText)
        {
            m_javaProxy.CallStatic("ScheduleNotification", StringConverter.GetInstance().DateTime2String(at), withText );
        }

        public void ClearBadge()
        {

        }

        #endregion

        private AndroidJavaClass m_javaProxy;
    }
}
