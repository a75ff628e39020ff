/*
 * Keeps a queue of promos that are active at login time and hands them out one at a time. On each
 * user login the singleton asks the services layer for the promos and keeps only those whose time
 * window contains the current time. Callers check ShouldShowPromo before each call to
 * FetchPromoToShown, which removes the promo it returns. Each successful fetch replaces the whole
 * queue, so promos not yet shown from an earlier login are dropped. A failed fetch leaves the
 * previous queue unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxleNor;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;
using SocialFishing;
using log4net;

/// <summary>
/// Holds the promos fetched after each login, keeping those whose time window holds now.
/// </summary>
public class PromoManager : GameObjectGameSingleton<PromoManager>
{
    private static ILog LOG = LogManager.GetLogger(typeof(PromoManager));

    /// <summary>
    /// Stays null until the first successful fetch.
    /// </summary>
    private Queue<UPPromoEvent> m_promos = null;

    protected override void InitSingletonInstance()
    {
        // Fetching the promos needs a user session.
        GameEventsManager.SharedInstance.UserLogin += RequestPromos;
    }

    /// <summary>
    /// False both before any fetch and once every queued promo has been handed out.
    /// </summary>
    public bool ShouldShowPromo()
    {
        return m_promos != null && m_promos.Count > 0;
    }

    /// <summary>
    /// Hands out one promo per call.
    /// </summary>
    public UPPromoEvent FetchPromoToShown()
    {
        // Callers should check ShouldShowPromo first, because Dequeue fails on a null or empty
        // queue.
        Debug.Assert(ShouldShowPromo(), "Unexpected call to FetchPromoToShown when there is no promo to show.");
        return m_promos.Dequeue();
    }

    private static bool IsActive(UPPromoEvent promo, DateTime now)
    {
        // A missing bound leaves that side open. The start is inclusive and the end exclusive:
        // with a window from 10:00 to 12:00, both 10:00 and 11:59 count as active, but 12:00 does
        // not.
        return (promo.StartTime == null || promo.StartTime.Value <= now) && (promo.EndTime == null || now < promo.EndTime.Value);
    }

    private void RequestPromos()
    {
        GameObjectGameSingleton<ServicesInteractionManager>.GetInstance().GetPromos(
            (USGetPromosResult result) =>
            {
                // Every promo is judged against one moment, and only when it is fetched, so a
                // promo that expires later stays in the queue.
                DateTime now = MainTimer.Now;
                m_promos = new Queue<UPPromoEvent>(result.Promos.Where(promo => IsActive(promo, now)));
                LOG.InfoFormat("GetPromos success: {0} promos, {1} active.", result.Promos.Length, m_promos.Count);
            },
            (USGetPromosError error) =>
            {
                // Expired sessions and lost connections are logged as warnings, and every other
                // failure as an error.
                if (error.Code != USBaseSessionalRequestError.ErrorCode.SessionExpired
                    && error.Code != USBaseSessionalRequestError.ErrorCode.LostConnection)
                {
                    LOG.Error("GetPromos failed: " + error.ErrorDescription);
                }
                else
                {
                    LOG.Warn("GetPromos failed: " + error.ErrorDescription);
                }
            });
    }
}
