/*
 * Keeps the queue of what's-new events fetched from the server after login. On each UserLogin it
 * checks whether the app version is new. If it is, it requests the news; otherwise it records the
 * current version at once. The news arrives through a callback, so ShouldShowWhatsNew stays false
 * until the success handler fills the queue. FetchWhatsNewToShown then hands out events one at a
 * time and records the version when the last one is taken.
 */
using System;
using System.Collections.Generic;
using IxleNor;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;
using SocialFishing;
using log4net;

public class WhatsNewManager : GameObjectGameSingleton<WhatsNewManager>
{
    private static ILog LOG = LogManager.GetLogger(typeof(WhatsNewManager));

    /// <summary>
    /// Null until a request succeeds, and replaced with a new queue on each successful response.
    /// </summary>
    private Queue<UPWhatsNewEvent> m_news = null;

    protected override void InitSingletonInstance()
    {
        GameEventsManager.SharedInstance.UserLogin += Init;
    }
    
    public bool ShouldShowWhatsNew()
    {
        // With zero news in a successful response, the queue is empty and this stays false.
        return m_news != null && m_news.Count > 0;
    }

    public UPWhatsNewEvent FetchWhatsNewToShown()
    {
        Debug.Assert(ShouldShowWhatsNew(), "Unexpected call to FetchWhatsNewToShown when there is no info to show.");
        UPWhatsNewEvent whatsNewEvent = m_news.Dequeue();
        // The version is recorded only after the last queued event is taken. With two events, the
        // first fetch leaves it unrecorded and the second records it.
        if (m_news.Count == 0)
        {
            AppVersion.SharedInstance.WriteCurrentVersion();
        }
        return whatsNewEvent;
    }
    

    private void Init()
    {
        LOG.Debug("WhatsNewManager Init");
        if (AppVersion.SharedInstance.IsNewAppVersion())
        {
            RequestWhatsNew();
        }
        else
        {
            AppVersion.SharedInstance.WriteCurrentVersion();
        }
    }
    
    private void RequestWhatsNew()
    {
        UserSessionManager sessionManager = UserSessionManager.GetInstance();

        sessionManager.GetWhatsNew(
            (USGetWhatsNewResult result) =>
            {
                LOG.InfoFormat("GetWhatsNew success: {0} promos.", result.News.Length);
                m_news = new Queue<UPWhatsNewEvent>();
                Array.ForEach<UPWhatsNewEvent>(result.News, info => m_news.Enqueue(info));
            },
            (USGetWhatsNewError error) =>
            {
                // Expired sessions and lost connections are logged as warnings, and other codes as
                // errors. In both cases the queue keeps whatever it held before.
                if (
                    error.Code != USBaseSessionalRequestError.ErrorCode.SessionExpired 
                    && error.Code != USBaseSessionalRequestError.ErrorCode.LostConnection
                )
                {
                    LOG.Error("GetWhatsNew failed: " + error.ErrorDescription);
                }
                else
                {
                    LOG.Warn("GetWhatsNew failed: " + error.ErrorDescription);
                }
            }
        );
    }
}
