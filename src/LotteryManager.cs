using UnityEngine;
using System.Xml.Serialization;
using SocialFishing.Catalog;
using SocialFishing.RoomModel;

using SocialFishing.Common;
using iGUI;
using SocialFishing.UserProfile.JSONModel;
using Newtonsoft.Json;
using RestKit;
using SocialFishing;

public class LotteryManager : GameObjectGameSingleton<LotteryManager>
{
    private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(LotteryManager));

    protected override void InitSingletonInstance()
    {
        GameEventsManager.SharedInstance.UserLogin += Init;

    }

    public bool IsNextDayInRowBecame { get; private set; }    

    #region LotterySizeContainer Members

    /// <summary>
    /// Reading the count clears IsNextDayInRowBecame, so the new-day flag is reported to only one
    /// caller per new game day.
    /// </summary>
    public int GetCurrentDayInRow()
    {
        IsNextDayInRowBecame = false;
        return GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.VisitedDaysInRow;
    }

    #endregion
    /// <summary>
    /// Runs on every user login; Reset unsubscribes first, so repeated logins never leave more than
    /// one NewGameDayBecame handler attached.
    /// </summary>
    private void Init()
    {
        LOG.Debug("LotteryManager Init");
        Reset();
        GameEventsManager.SharedInstance.NewGameDayBecame += NewGameDayBecame;
        
    }

    private void Reset()
    {
        IsNextDayInRowBecame = false;
        GameEventsManager.SharedInstance.NewGameDayBecame -= NewGameDayBecame;
    }

    /// <summary>
    /// Only raises the flag; VisitedDaysInRow itself comes from the profile and is not changed
    /// here.
    /// </summary>
    void NewGameDayBecame()
    {
        LOG.Debug("LotteryManager::NewGameDayBecame");
        IsNextDayInRowBecame = true;
    }
}
