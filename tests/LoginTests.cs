/*
 * Starts the game at the login screen and checks that both sign-in routes arrive at the management
 * scene. The guest test then restarts with newDevice false, so the saved guest is expected to sign
 * in without a click. Before that, it closes the fishery's dialogs until the version is no longer
 * marked new, so the second start shows no notes.
 */
using UnityEngine;
using iGUI;
using Xunit;

/// <summary>Start, guest login, the player's own fishery; the saved guest logs in by itself.</summary>
public class LoginTests
{
    static bool OnFishery()
    {
        return Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null;
    }

    [Fact]
    public void GuestLoginArrivesAtTheFisheryWithTheNewPlayersResources_AndTheNextStartLogsInByItself()
    {
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(OnFishery), "no fishery after the guest login");
        GameRun.Frames(5);

        var user = UserProfileManager.GetInstance().GetProfile();
        // Guest ids carry the gst: prefix.
        Assert.StartsWith("gst:", user.UserId);
        // The top bar shows money, coins and level exactly as the profile holds them.
        Assert.Equal(user.Profile.Money.ToString(), GameRun.Label("cashAmountLabel"));
        Assert.Equal(user.Profile.Coins.ToString(), GameRun.Label("coinsAmountLabel"));
        Assert.Equal(user.Profile.Level.ToString(), GameRun.Label("levelAmountLabel"));
        // The guest's profile has been saved on GameRun.Server under the same id.
        Assert.NotNull(GameRun.Server.GetProfile(user.UserId));

        // The player closes what the fishery shows; the what's-new notes mark this version as seen.
        Assert.True(GameRun.CloseDialogsUntil(() => !SocialFishing.AppVersion.SharedInstance.IsNewAppVersion()));
        GameRun.Start(newDevice: false);
        Assert.True(GameRun.RunUntil(OnFishery), "the saved guest was not logged in again");
        Assert.Equal(user.UserId, UserProfileManager.GetInstance().GetUserID());
    }

    [Fact]
    public void SocialSignInArrivesAtTheFisheryAsTheSignedInIdentity()
    {
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginFacebookButton") != null), "no login screen");
        GameRun.Click("loginFacebookButton");
        Assert.True(GameRun.RunUntil(OnFishery), "no fishery after the social sign-in");
        // The expected id is fbk: followed by the access token with its prefix removed.
        Assert.Equal("fbk:" + FBCommonBinding.Shared().getAccessToken().Substring(FBCommonBinding.TokenPrefix.Length), UserProfileManager.GetInstance().GetUserID());
    }
}
