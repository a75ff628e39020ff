/*
 * Drives the whole program through GameRun against the server that GameRun.Server exposes,
 * checking sessions from the outside. LoginFromTheStart starts the program, presses a login button
 * and waits until the session, the profile and the management level are all ready. Wait turns a
 * callback request into a blocking call. The tests change global settings such as the play server
 * address and the test identity, and they restore them in finally blocks so that later tests see
 * the usual values.
 */
using System;
using iGUI;
using SocialFishing;
using SocialFishing.UserSession;
using UnityEngine;
using Xunit;

/// <summary>The session code against the server stand-in: logins, saves, an ended session, a lost connection.</summary>
public class NetworkTests
{
    /// <summary>
    /// Fetched on each use rather than kept in a field, so every call sees whatever instance
    /// GetInstance returns at that moment, including after a restart.
    /// </summary>
    static UserSessionManager Session { get { return UserSessionManager.GetInstance(); } }

    /// <summary>The program from its start, logged in by the login screen's button.</summary>
    static void LoginFromTheStart(string button)
    {
        GameRun.Start();
        // The button is only clicked once it exists. RunUntil reports false if the condition never
        // holds, which turns a missing screen into a failed assertion.
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>(button) != null), "no login screen");
        GameRun.Click(button);
        // A login counts as finished only when all three hold together: an authorized session, an
        // initialized profile and the management level loaded.
        Assert.True(GameRun.RunUntil(() => Session.IsAuthorized() && UserProfileManager.GetInstance().IsInitialized()
            && Application.loadedLevelName == "management"), "not logged in");
    }

    /// <summary>
    /// T must be a class because null means "no answer yet". A callback that hands over null
    /// therefore never ends the wait, and the assertion fails.
    /// </summary>
    static T Wait<T>(Action<Action<T>> call) where T : class
    {
        T answer = null;
        call(a => answer = a);
        Assert.True(GameRun.RunUntil(() => answer != null), "no answer");
        return answer;
    }

    [Fact]
    public void AGuestGetsTheStarterProfile_AndASavedChangeComesBackOnTheNextLogin()
    {
        LoginFromTheStart("loginGuestButton");
        Assert.True(Session.IsUserAGuest());
        string userId = UserProfileManager.GetInstance().GetUserID();
        var profile = UserProfileManager.GetInstance().GetProfile().Profile;
        Assert.Equal(1, profile.Level);
        Assert.NotEmpty(profile.Items.Objects);

        // The expected balance is taken before the change, so a balance of 100 gives 107.
        int money = profile.Money + 7;
        UserProfileManager.GetInstance().Resource.ChangeMoney(7);
        // The cast to int? makes a missing "money" entry compare as null instead of throwing, so
        // the wait simply keeps polling.
        Assert.True(GameRun.RunUntil(() => (int?)GameRun.Server.GetProfile(userId)["money"] == money), "the change was not saved");

        // The player closes what the fishery shows (the what's-new notes mark this version as seen); the next start logs the saved guest in by itself.
        Assert.True(GameRun.CloseDialogsUntil(() => !AppVersion.SharedInstance.IsNewAppVersion()));
        // With newDevice false the stored guest is kept, so the start logs in without a button
        // press.
        GameRun.Start(newDevice: false);
        Assert.True(GameRun.RunUntil(() => Session.IsAuthorized() && UserProfileManager.GetInstance().GetUserID() == userId), "no auto login");
        Assert.Equal(money, UserProfileManager.GetInstance().GetProfile().Profile.Money);
    }

    [Fact]
    public void ASocialLoginSignsInTheTestIdentity()
    {
        LoginFromTheStart("loginFacebookButton");
        string userId = UserProfileManager.GetInstance().GetUserID();
        Assert.Contains(new IxleNor.ConfigReader("_Configs/facebook").GetValue("test_user_id"), userId);
        Assert.False(Session.IsUserAGuest());
        Assert.NotNull(GameRun.Server.GetProfile(userId));
    }

    [Fact]
    public void AnEndedSessionIsAnsweredAsExpired_AndALostConnectionPausesUntilTheRequestIsRepeated()
    {
        LoginFromTheStart("loginGuestButton");
        int expired = 0, lost = 0;
        Session.SessionExpiredEvent += () => expired++;

        GameRun.Server.EndSessions();
        // The success callback passes null, which leaves the answer unset, so only the error
        // callback can finish this wait.
        var error = Wait<USRequestEventsError>(failed => Session.RequestEvents(r => failed(null), failed));
        Assert.Equal(USBaseSessionalRequestError.ErrorCode.SessionExpired, error.Code);
        // Greater than zero rather than one, so the event may be raised more than once.
        Assert.True(expired > 0);

        // Logged in again, then the server cannot be reached: the queue stops and waits.
        LoginFromTheStart("loginGuestButton");
        Session.LostConnectionEvent += () => lost++;
        // The live address is saved so the finally block can restore it even when an assertion
        // throws.
        string live = Balancer.PlayServerAddressOverride;
        USRequestEventsResult events = null;
        try
        {
            // Port 1 on the loopback address has nothing listening, so the request cannot connect.
            Balancer.PlayServerAddressOverride = "http://127.0.0.1:1";
            Session.RequestEvents(r => events = r, e => Assert.Fail("error " + e.Code));
            Assert.True(GameRun.RunUntil(() => lost > 0, 60), "no lost connection");
        }
        finally { Balancer.PlayServerAddressOverride = live; }
        // No result arrives while the connection is lost. The request is held, not failed, since
        // the error callback would have failed the test.
        Assert.Null(events);
        // The address is live again here, so the held request can now reach the server and deliver
        // its result.
        Session.RepeatNetworkRequest();
        Assert.True(GameRun.RunUntil(() => events != null), "the repeated request got no answer");
    }

    [Fact]
    public void AGuestProfileSavedInANewerFormatAsksForAnUpdate_AndAnUpgradedGuestIsStoredUnderTheSocialName()
    {
        // The next start of a guest whose stored profile is of a newer format stops at the update alert.
        LoginFromTheStart("loginGuestButton");
        string userId = UserProfileManager.GetInstance().GetUserID();
        // Only the in-memory profile is edited. ChangeMoney triggers the save that carries the new
        // format to the server.
        UserProfileManager.GetInstance().GetProfile().Profile.ProfileRaw.format_version = "99.0";
        UserProfileManager.GetInstance().Resource.ChangeMoney(1);
        Assert.True(GameRun.RunUntil(() => (string)GameRun.Server.GetProfile(userId)["format_version"] == "99.0"), "not saved");
        Assert.True(GameRun.CloseDialogsUntil(() => !AppVersion.SharedInstance.IsNewAppVersion()));
        GameRun.Start(newDevice: false);
        // The null-conditional keeps polling safely while the warning label does not exist yet.
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUILabel>("warningTextLabel")?.label.text == Localization.Translate("IDS_UPDATE_REQUIRED")), "no update alert");

        // A guest signing in with a new social identity: the profile stored under it has the social name at once.
        LoginFromTheStart("loginGuestButton");
        // The test identity is saved so the finally block can restore it for other tests.
        string id = FBCommonBinding.TestUserId, name = FBCommonBinding.TestUserFirstName;
        string stored = null;
        try
        {
            FBCommonBinding.TestUserId = "100000000000777";
            FBCommonBinding.TestUserFirstName = "Upgraded";
            // The stored name is read inside the success callback, before done, so it reflects the
            // server right when the upgrade answers.
            var result = Wait<USLoginFBWithGuestUpgradeResult>(done => Session.LoginFBWithGuestUpgrade(
                r => { stored = (string)GameRun.Server.GetProfile(r.UserId)["name"]; done(r); }, e => Assert.Fail("error " + e.Code)));
            Assert.True(result.IsGuestUpgraded);
        }
        finally { FBCommonBinding.TestUserId = id; FBCommonBinding.TestUserFirstName = name; }
        Assert.Equal("Upgraded", stored);
    }
}
