using System;
using SocialFishing;
using SocialFishing.Notifications;
using UnityEngine;
using log4net;

/// <summary>
/// Schedules the game's local notifications through the implementation of this platform: the
/// device's on Android, none elsewhere. On start the notifications already shown are handled and
/// the badge is cleared.
/// </summary>
public class NotificationsManager : GameObjectGameSingleton<NotificationsManager>
{
    private static ILog LOG = LogManager.GetLogger(typeof(NotificationsManager));

    public enum NotificationEvent
    {
        LOTTERY_READY,
        FIRST_EVENT,
    }

    private INotificationsImpl m_impl;

    protected override void InitSingletonInstance()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_impl = new NotificationsImplAndroid();
        }
        else
        {
            m_impl = new NotificationsImplEmpty();
        }
        LOG.Info("Notifications implementation: " + m_impl.GetType().Name);
        m_impl.Check();
        m_impl.ClearBadge();
    }

    /// <summary>
    /// The text is the event's string "IDS_NOTIFICATION_" + event name.
    /// </summary>
    public void ScheduleEventAt(NotificationEvent notificationEvent, DateTime at)
    {
        LOG.InfoFormat("ScheduleEventAt: {0} at {1}", notificationEvent, at);
        m_impl.Schedule(at, Localization.Translate("IDS_NOTIFICATION_" + notificationEvent));
    }
}
