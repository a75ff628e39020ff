/*
 * Tracks how many game days in a row the user has visited, for the lottery. On login it rebinds
 * its day handler and checks the current day. After that, Update polls the clock and checks again
 * whenever the date moves past the stored one. A new day sets a flag, and GetCurrentDayInRow
 * clears that flag when it reads the count from the profile.
 */
using UnityEngine;
using System.Xml.Serialization;
using SocialFishing.Catalog;

using SocialFishing.Common;
using iGUI;
using SocialFishing.UserProfile.JSONModel;
using Newtonsoft.Json;
using SocialFishing;

public class LotteryManager : GameObjectGameSingleton<LotteryManager>
{
    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(LotteryManager));

    protected override void InitSingletonInstance()
    {
        GameEventsManager.SharedInstance.UserLogin += Init;

    }

    private System.DateTime m_today = System.DateTime.MinValue;

    public bool IsNextDayInRowBecame { get; private set; }    

    #region LotterySizeContainer Members

    public int GetCurrentDayInRow()
    {
        // Reading the count uses up the new-day flag, so the flag is true only until the first
        // call after a day change.
        IsNextDayInRowBecame = false;
        return GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.VisitedDaysInRow;
    }

    #endregion
    private void Init()
    {
        LOG.Debug("LotteryManager Init");
        // Reset first drops the earlier NewGameDayBecame subscription, so repeated logins do not
        // attach the handler twice.
        Reset();
        GameEventsManager.SharedInstance.NewGameDayBecame += NewGameDayBecame;
        CheckGameDay();
    }

    void Update()
    {
        // MinValue means Init has not run yet, so no day check happens before login.
        if (m_today != System.DateTime.MinValue && MainTimer.Now.Date != m_today)
        {
            CheckGameDay();
        }
    }

    /// <summary>
    /// The first visit of a game day counts the days in a row (back to 1 after a missed day), is
    /// saved, raises NewGameDayBecame and schedules the notice of the next day's prize.
    /// </summary>
    private void CheckGameDay()
    {
        UserProfileManager manager = GameObjectGameSingleton<UserProfileManager>.GetInstance();
        var profile = manager.GetProfile().Profile;
        // This is stored before the early return, so Update stops checking for the rest of the day
        // even when nothing changes.
        m_today = MainTimer.Now.Date;
        if (profile.LastVisited.Date == m_today)
        {
            return;
        }
        // Example: if the last visit was on the 4th and today is the 5th, the count goes up by
        // one. If the last visit was on the 3rd, the count goes back to 1.
        profile.VisitedDaysInRow = profile.LastVisited.Date == m_today.AddDays(-1) ? profile.VisitedDaysInRow + 1 : 1;
        profile.LastVisited = MainTimer.Now;
        manager.UpdateProfile();
        GameObjectGameSingleton<NotificationsManager>.GetInstance().ScheduleEventAt(NotificationsManager.NotificationEvent.LOTTERY_READY, m_today.AddDays(1));
        GameEventsManager.SharedInstance.OnNewGameDayBecame();
    }

    private void Reset()
    {
        IsNextDayInRowBecame = false;
        m_today = System.DateTime.MinValue;
        GameEventsManager.SharedInstance.NewGameDayBecame -= NewGameDayBecame;
    }

    void NewGameDayBecame()
    {
        LOG.Debug("LotteryManager::NewGameDayBecame");
        IsNextDayInRowBecame = true;
    }
}
