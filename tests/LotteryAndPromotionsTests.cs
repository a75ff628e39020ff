/*
 * Drives the fishery through a guest sign-in and restarts of the same device to check the daily
 * lottery, sponsors, promotions, what's-new notes and cross-promotion rewards. Start wraps
 * GameRun.Start and prunes GameEventsManager's delegate fields by reflection, so handlers left by
 * the previous run do not fire in this one. CloseUntil clicks the usual close buttons, plus any
 * named ones, until the sought element shows. Tests use its false result with a short timeout to
 * prove that something did not show. Scripted server answers are set before sign-in and reset in
 * finally blocks, so later tests get the defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using iGUI;
using Newtonsoft.Json.Linq;
using SocialFishing;
using UnityEngine;
using Xunit;

/// <summary>The daily lottery and its notification, sponsors, promotions and cross-promotion rewards from the server on the running fishery.</summary>
public class LotteryAndPromotionsTests
{
    static UserProfileManager Manager { get { return UserProfileManager.GetInstance(); } }

    static bool OnFishery()
    {
        return Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null;
    }

    /// <summary>
    /// A start as a new process: the game events also forget the last run's listeners that a new
    /// process would not have, its destroyed engine objects and its quest trigger and condition
    /// controllers (GameRun's new start keeps the events, which hold no engine object directly).
    /// </summary>
    internal static void Start(bool newDevice)
    {
        GameRun.Start(newDevice: newDevice);
        var events = GameEventsManager.SharedInstance;
        // Walks every private instance field; only fields that hold a delegate are changed.
        foreach (var field in typeof(GameEventsManager).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
        {
            var handler = field.GetValue(events) as Delegate;
            if (handler == null) continue;
            // Keeps a handler on an engine object only while that object is alive, drops handlers
            // on types whose names mark them as quest controllers, and keeps static and all other
            // handlers.
            var kept = handler.GetInvocationList().Where(d => d.Target is UnityEngine.Object ? (bool)(UnityEngine.Object)d.Target
                : d.Target == null || !(d.Target.GetType().Name.Contains("Quest") && d.Target.GetType().Name.EndsWith("Controller"))).ToArray();
            // Delegate.Combine of an empty array gives null, which clears that event.
            field.SetValue(events, Delegate.Combine(kept));
        }
    }

    static void ToFishery()
    {
        Start(true);
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(OnFishery), "no fishery");
    }

    /// <summary>Closes, for a while, what the fishery shows with the buttons named; true when the one sought showed.</summary>
    static bool CloseUntil(Func<bool> shown, int seconds = 20, params string[] closers)
    {
        return GameRun.RunUntil(() =>
        {
            // Checked before any clicking, so the sought element is never closed by the default
            // buttons.
            if (shown()) return true;
            foreach (string name in DefaultClosers.Concat(closers))
            {
                var button = GameRun.Find<iGUIButton>(name);
                if (button != null && button.isClickable) button.click();
            }
            return false;
        }, seconds);
    }

    /// <summary>The saved player starts again.</summary>
    static void StartAgain()
    {
        Start(false);
        Assert.True(GameRun.RunUntil(OnFishery), "the saved guest was not logged in again");
    }

    /// <summary>
    /// Clicked in every CloseUntil round, in addition to the buttons passed in.
    /// </summary>
    static readonly string[] DefaultClosers = { "crossButton", "continueButton", "questCompleteCrossButton" };

    static bool Shown(string name) { return GameRun.Find<iGUIElement>(name) != null; }

    [Fact]
    public void TheLotteryPaysTheDaysPrizeOnce_AndNotAgainTheSameDay_AndTheNextDayInARowPaysTheNextPrize()
    {
        ToFishery();
        Assert.True(CloseUntil(() => Shown("lotteryCrossButton")), "no lottery prize for the first day");
        var profile = Manager.GetProfile().Profile;
        // The first visit counts as day one in a row.
        Assert.Equal(1, profile.VisitedDaysInRow);
        int coins = profile.Coins;
        GameRun.Click("lotteryCrossButton");
        GameRun.Frames(5);
        // The first day's prize, 100 coins, is paid when the popup is closed.
        Assert.Equal(coins + 100, Manager.GetProfile().Profile.Coins);
        // A short wait that sees no second lottery popup.
        Assert.False(CloseUntil(() => Shown("lotteryCrossButton"), 3), "a second prize the same day");

        // The same player the same day: no prize.
        StartAgain();
        Assert.False(CloseUntil(() => Shown("lotteryCrossButton"), 3), "a second prize the same day after a new start");
        Assert.Equal(1, Manager.GetProfile().Profile.VisitedDaysInRow);

        // Last seen yesterday: the second day in a row, the second day's prize.
        Manager.BeginUpdate();
        Manager.GetProfile().Profile.LastVisited = MainTimer.Now.AddDays(-1);
        Manager.UpdateProfile();
        Manager.EndUpdate();
        Assert.True(GameRun.RunUntil(() => (DateTime)GameRun.Server.GetProfile(Manager.GetUserID())["lastVisited"] < MainTimer.Now.Date), "not saved");
        StartAgain();
        Assert.True(CloseUntil(() => Shown("lotteryCrossButton")), "no prize the next day");
        Assert.Equal(2, Manager.GetProfile().Profile.VisitedDaysInRow);
        coins = Manager.GetProfile().Profile.Coins;
        GameRun.Click("lotteryCrossButton");
        GameRun.Frames(5);
        // The second day in a row pays 200 coins.
        Assert.Equal(coins + 200, Manager.GetProfile().Profile.Coins);
    }

    [Fact]
    public void AGuestsLotteryShareIsAnsweredWithASentence_NotTheKeyOfAMissingText()
    {
        ToFishery();
        Assert.True(CloseUntil(() => Shown("lotteryShareButton")), "no lottery prize");
        GameRun.Click("lotteryShareButton");
        Assert.True(GameRun.RunUntil(() => Shown("warningTextLabel")), "no alert");
        // The alert text equals the translation and contains no raw IDS_ key.
        Assert.Equal(Localization.Translate("IDS_FACEBOOK_REQUIRED"), GameRun.Label("warningTextLabel"));
        Assert.DoesNotContain("IDS_", GameRun.Label("warningTextLabel"));
    }

    [Fact]
    public void OnAndroidTheDaysFirstVisitSchedulesTheDeviceNoticeOfTomorrowsLottery()
    {
        // The platform is chosen through an environment variable, which is cleared again in
        // finally.
        Environment.SetEnvironmentVariable("GAME_PLATFORM", "Android");
        // The calls recorded on AndroidJavaClass are shared, so they are read and cleared under
        // its lock.
        lock (AndroidJavaClass.Calls) AndroidJavaClass.Calls.Clear();
        try
        {
            ToFishery();
            // The notice is expected for midnight of the next game-clock day, with the fixed text.
            string expected = "com.brilarex.fishing.GameActivity.ScheduleNotification("
                + MainTimer.Now.Date.AddDays(1).ToString("yyyy-MM-dd") + "T00:00:00, Your daily lottery is ready.)";
            Func<string[]> calls = () => { lock (AndroidJavaClass.Calls) return AndroidJavaClass.Calls.ToArray(); };
            // On failure, the message lists every call that was recorded.
            Assert.True(GameRun.RunUntil(() => calls().Contains(expected), 5), string.Join("\n", calls()));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_PLATFORM", null);
        }
    }

    [Fact]
    public void APromotionFromTheServerIsShownOnce()
    {
        // A promo event answer with the action enabled, plus its title and description.
        var promo = new JObject { ["type"] = (int)SocialFishing.UserProfile.UPEvent.EventType.PromoEvent, ["params"] = new JObject { ["action_enabled"] = "true", ["action_title"] = "Spring sale", ["action_description"] = "Half price rods" } };
        Start(true);
        // Set after Start and before the guest login that requests it.
        GameRun.Server.ActionAnswers["get_promo_action"] = new List<JObject> { promo };
        try
        {
            Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
            GameRun.Click("loginGuestButton");
            // The lottery popup is closed as well, so the promotion can come through.
            Assert.True(CloseUntil(() => Shown("promoPopup"), 20, "lotteryCrossButton"), "no promotion");
            Assert.Equal("Spring sale", GameRun.Label("promoPopup"));
            Assert.Equal("Half price rods", GameRun.Label("labelInfoText"));
            GameRun.Click("okButton");
            Assert.False(CloseUntil(() => Shown("promoPopup"), 3, "lotteryCrossButton"), "the promotion again");
        }
        finally
        {
            // An empty answer list for the tests that follow.
            GameRun.Server.ActionAnswers["get_promo_action"] = new List<JObject>();
        }
    }

    [Fact]
    public void ASponsorComesAfterLoginOnceTheReputationIsAboveItsNeed_AndClosingItsScreenRecordsIt()
    {
        ToFishery();
        // Closing until the version is no longer new keeps the what's-new notes from interfering
        // with the sponsor check.
        Assert.True(GameRun.CloseDialogsUntil(() => !AppVersion.SharedInstance.IsNewAppVersion()));
        Assert.False(CloseUntil(() => Shown("sponsorInfoPopup"), 2), "a sponsor without reputation");
        Manager.BeginUpdate();
        // A reputation of 510 is saved and confirmed on the server before the restart.
        Manager.GetProfile().Profile.Reputation = 510;
        Manager.UpdateProfile();
        Manager.EndUpdate();
        Assert.True(GameRun.RunUntil(() => (int?)GameRun.Server.GetProfile(Manager.GetUserID())["reputation"] == 510), "not saved");

        StartAgain();
        // The chance a check is the reputation above the need in 500: sponsor 1 (needs 10) comes
        // for sure, each on its own screen.
        Assert.True(CloseUntil(() => Shown("sponsorInfoPopup")), "no new sponsor " + Manager.GetProfile().Profile.Reputation + " " + SponsorManager.GetInstance().IsNewSponsorAvailable() + " " + UserSessionManager.GetInstance().IsAuthorized() + Manager.IsInitialized() + " " + string.Join(",", Manager.GetProfile().Profile.Sponsors.Objects.Select(x => x.ToString())));
        Assert.StartsWith("Sponsor ", GameRun.Label("labelSponsorName"));
        // Clicks the sponsor's cross until the profile records sponsor1.
        Assert.True(GameRun.RunUntil(() =>
        {
            var cross = GameRun.Find<iGUIButton>("sponsorCrossButton");
            if (cross != null && cross.isClickable) cross.click();
            return Manager.GetProfile().Profile.Sponsors.IsObjectExists("sponsor.sponsor1");
        }), "sponsor 1 not recorded");

        // The player's sponsors, and one's own screen from the list.
        Assert.True(CloseUntil(() => Manager.GetProfile().Profile.Sponsors.IsObjectExists("sponsor.sponsor1") && !Shown("sponsorInfoPopup") && !Shown("lotteryCrossButton"), 20, "sponsorCrossButton", "lotteryCrossButton"));
        GameRun.Click("sponsorsButton");
        // The list entry is found by its label text and its visible button.
        var entry = Engine.Objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.GetComponents<iGUISmartPrefab_ObjSponsorObject>())
            .First(x => x.labelName.label.text == "Sponsor 1" && GameRun.Visible(x.button));
        Assert.True(entry.button.click());
        Assert.True(GameRun.RunUntil(() => GameRun.Label("labelSponsorName") == "Sponsor 1"), "no sponsor screen from the list");
        Assert.Equal("Sponsor reel", GameRun.Label("labelItemName")); // what its contract unlocks in the shop
        GameRun.Click("sponsorCrossButton");
        // Closing a sponsor opened from the list returns to the list, and the record of sponsor1
        // remains.
        Assert.True(GameRun.RunUntil(() => Shown("sponsorsListPopup") && !Shown("sponsorInfoPopup")), "not back to the list");
        Assert.True(Manager.GetProfile().Profile.Sponsors.IsObjectExists("sponsor.sponsor1"));
    }

    [Fact]
    public void TheServersWhatsNewNotesShowOnTheFirstFishery_AndNotOnTheNextStart()
    {
        var notes = new JObject { ["type"] = (int)SocialFishing.UserProfile.UPEvent.EventType.WhatsNewEvent, ["params"] = new JObject { ["new_version"] = "1.0", ["new_changes"] = "Faster boats" } };
        Start(true);
        // The previous answer list is kept here and restored in finally.
        var old = GameRun.Server.ActionAnswers["get_whats_new"];
        GameRun.Server.ActionAnswers["get_whats_new"] = new List<JObject> { notes };
        try
        {
            Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
            GameRun.Click("loginGuestButton");
            Assert.True(CloseUntil(() => Shown("whatsNewPopup"), 20, "lotteryCrossButton"), "no what's new");
            Assert.Equal("Faster boats", GameRun.Label("labelInfoText"));
            GameRun.Click("okButton");
            GameRun.Frames(3);
            Assert.False(Shown("whatsNewPopup"));
            StartAgain();
            Assert.False(CloseUntil(() => Shown("whatsNewPopup"), 3, "lotteryCrossButton"), "what's new again");
        }
        finally
        {
            GameRun.Server.ActionAnswers["get_whats_new"] = old;
        }
    }

    [Fact]
    public void ACrossPromotionRewardWaitingOnTheServerIsPaidAndShownOnce()
    {
        ToFishery();
        Assert.True(GameRun.CloseDialogsUntil(() => !AppVersion.SharedInstance.IsNewAppVersion()));
        string id = Manager.GetUserID();
        // The reward event is queued for this user on GameRun.Server; its icon address points at
        // the test server's own port.
        GameRun.Server.SendEvent(id, new JObject { ["type"] = (int)SocialFishing.UserProfile.UPEvent.EventType.CrossPromotionRewardGiven, ["params"] = new JObject { ["shinersReward"] = "25", ["appName"] = "Reef Racer",
            ["appIconUrl"] = "http://127.0.0.1:" + GameRun.Server.Port + "/icon.png" } });
        // Waits until the server's money matches the local profile, so the later sum starts from a
        // saved value.
        Assert.True(GameRun.RunUntil(() => (int?)GameRun.Server.GetProfile(id)["money"] == Manager.GetProfile().Profile.Money), "not saved");
        int money = Manager.GetProfile().Profile.Money;

        StartAgain();
        Assert.True(CloseUntil(() => Shown("informationPopup") && GameRun.Label("labelInfoText").Contains("Reef Racer"), 20, "lotteryCrossButton"), "no cross-promotion reward");
        // The message names the app and the 25 shiners, and the money has already risen by exactly
        // 25.
        Assert.Equal("Thanks for playing Reef Racer! You get 25 shiners.", GameRun.Label("labelInfoText"));
        Assert.Equal(money + 25, Manager.GetProfile().Profile.Money);
        GameRun.Click("continueButton");
        // Continue saves the money and clears the pending event on the server.
        Assert.True(GameRun.RunUntil(() => (int?)GameRun.Server.GetProfile(id)["money"] == money + 25 && GameRun.Server.PendingEvents(id).Length == 0), "not saved and closed");

        StartAgain();
        // A further start with no pending event shows no reward and leaves the money unchanged.
        Assert.False(CloseUntil(() => Shown("informationPopup") && GameRun.Label("labelInfoText").Contains("Reef Racer"), 4, "lotteryCrossButton"), "paid again");
        Assert.Equal(money + 25, Manager.GetProfile().Profile.Money);
    }
}
