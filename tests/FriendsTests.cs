/*
 * Signs in two fresh social identities in turn on new devices. It checks friendship, visits,
 * gifts, help limits and removal through the fishery GUI and through GameRun.Server's stored
 * profiles. The settings identity is captured in fields when the class is created and written back
 * in Dispose. MakeFriends builds one friendship and caches the two ids in static fields, so tests
 * that only need a pair reuse it, while tests that change the friendship clear s_a first. The
 * helpers find visible components by scanning active engine objects. CloseOtherPopupsUntil clears
 * the fishery's own popups but leaves friend requests and message cells for the test to handle.
 */
using System;
using System.Linq;
using UnityEngine;
using iGUI;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using Xunit;
using FishSpeciesAmount = SocialFishing.Catalog.XMLModel.FishSpeciesAmount;

/// <summary>Friends, visits, gifts, help and messages between two accounts on the server stand-in.</summary>
public class FriendsTests : IDisposable
{
    // The social identity of the settings file, back for the tests that come after.
    readonly string m_id = FBCommonBinding.TestUserId, m_name = FBCommonBinding.TestUserFirstName, m_friends = FBCommonBinding.TestUserFriends;

    public void Dispose()
    {
        FBCommonBinding.TestUserId = m_id;
        FBCommonBinding.TestUserFirstName = m_name;
        FBCommonBinding.TestUserFriends = m_friends;
    }

    /// <summary>
    /// The ids of the current friend pair; s_a being null means no pair has been made yet.
    /// </summary>
    static string s_a, s_b;

    static bool OnFishery()
    {
        return Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null;
    }

    static UPProfile Profile { get { return UserProfileManager.GetInstance().GetProfile().Profile; } }

    /// <summary>A new device signs in through the social sign-in stand-in as that identity; the player closes what the fishery shows.</summary>
    static void SocialLogin(string id, string friends)
    {
        FBCommonBinding.TestUserId = id;
        // The display name comes from the id, so id 7123 gives Player7123, which later assertions
        // compare against.
        FBCommonBinding.TestUserFirstName = "Player" + id;
        FBCommonBinding.TestUserFriends = friends;
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginFacebookButton") != null), "no login screen");
        GameRun.Click("loginFacebookButton");
        Assert.True(GameRun.RunUntil(OnFishery), "no fishery after the social login of " + id);
        // A condition that is never true makes this keep closing for the full two seconds, leaving
        // the fishery clear.
        CloseOtherPopupsUntil(() => false, 2);
    }

    /// <summary>Closes what the fishery shows by itself (what's new, lottery, quests), not a friend's popup or the messages.</summary>
    static bool CloseOtherPopupsUntil(Func<bool> condition, int seconds = 20)
    {
        return GameRun.RunUntil(() =>
        {
            var cross = GameRun.Find<iGUIButton>("crossButton");
            // The cross is skipped while a friend request or a message cell is shown, so that
            // popup stays for the caller to act on.
            if (cross != null && cross.isClickable && Visible<iGUISmartPrefab_FriendPopup>(p => p.continueButton) == null && Visible<iGUISmartPrefab_MessageCellObject>(c => c.AcceptButton) == null)
                cross.click();
            return condition();
        }, seconds);
    }

    /// <summary>The button of a visible script of that kind, null when none is shown.</summary>
    static iGUIButton Visible<T>(Func<T, iGUIButton> button) where T : Component
    {
        // Only active objects are scanned; the first visible button wins, or null is returned when
        // none is visible.
        return Engine.Objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).Select(button).FirstOrDefault(b => GameRun.Visible(b));
    }

    static iGUISmartPrefab_FriendObject FriendSlot(Func<iGUISmartPrefab_FriendObject, bool> which)
    {
        // The which test only sees slots whose friend button is visible.
        return Engine.Objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.GetComponents<iGUISmartPrefab_FriendObject>())
            .FirstOrDefault(f => GameRun.Visible(f.friendButton) && which(f));
    }

    /// <summary>A typed click on the visible green button with that label (the action sheet's and gift popup's buttons share a name).</summary>
    static void ClickLabelled(string text)
    {
        // Matched by label text because the buttons share a name; the first visible match is the
        // one clicked.
        var button = Engine.Objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.GetComponents<iGUISmartPrefab_ButtonSmallGreenObject>())
            .FirstOrDefault(b => GameRun.Visible(b.button) && b.ButtonLabel.label.text == text);
        Assert.True(button != null && button.button.click(), "nothing to click labelled " + text);
        GameRun.Frames(2);
    }

    /// <summary>On A's fishery: opens the action sheet of friend B's slot.</summary>
    static void ClickFriend(string id)
    {
        // Friend ids are stored as fbk: followed by the social id.
        var slot = FriendSlot(f => f.FriendId == "fbk:" + id);
        Assert.True(slot != null && slot.friendButton.click(), "no slot of friend " + id);
        GameRun.Frames(2);
    }

    /// <summary>A asks B from a free friend slot; B accepts the request shown at the next start; A logs in again.</summary>
    static void MakeFriends()
    {
        if (s_a != null) return;
        // Ids come from the clock's ticks, so each run uses new accounts; the leading 7 and 8 keep
        // a and b apart even though they share the tick remainder.
        string a = "7" + DateTime.UtcNow.Ticks % 1000000, b = "8" + DateTime.UtcNow.Ticks % 1000000;
        // Each identity gets the other as its social friend; B's account is made first.
        SocialLogin(b, a);
        SocialLogin(a, b);
        // A free slot shows its add panel, and clicking it sends the request.
        var add = FriendSlot(f => f.addFriendPanel.enabled);
        Assert.True(add != null && add.friendButton.click(), "no free friend slot");
        Assert.True(GameRun.RunUntil(() => FriendSlot(f => f.pendingPanel.enabled && f.FriendId == "fbk:" + b) != null), "no pending friend");
        // Thirty frames pass before the device changes to B.
        GameRun.Frames(30);

        SocialLogin(b, a);
        // At B's start the request shows as a friend popup, and its continue button accepts it.
        Assert.True(CloseOtherPopupsUntil(() => Visible<iGUISmartPrefab_FriendPopup>(p => p.continueButton) != null), "no friend request shown");
        Assert.True(Visible<iGUISmartPrefab_FriendPopup>(p => p.continueButton).click());
        Assert.True(GameRun.RunUntil(() => Profile.Friends.IsObjectExists("fbk:" + a) && FriendSlot(f => f.neighbourPanel.enabled && f.FriendId == "fbk:" + a) != null), "B has no friend A");
        GameRun.Frames(30);

        SocialLogin(a, b);
        Assert.True(GameRun.RunUntil(() => Profile.Friends.IsObjectExists("fbk:" + b) && FriendSlot(f => f.neighbourPanel.enabled && f.FriendId == "fbk:" + b) != null), "A has no friend B");
        // A's pending requests are cleared once the friendship holds.
        Assert.Empty(Profile.FriendRequests.Objects);
        Assert.Equal("Player" + b, Profile.Friends.GetObjectByIdentifier("fbk:" + b).Name);
        // Stored only after every step passed, so a failed setup is tried again by the next test.
        s_a = a; s_b = b;
    }

    [Fact]
    public void AFriendRequestSentByOneAccountIsAcceptedByTheOther_AndBothSeeTheFriend()
    {
        // Forces a new pair, so this test exercises the request flow itself.
        s_a = null;
        MakeFriends();
        // GameRun.Server records each side in the other's friends list.
        Assert.NotNull(GameRun.Server.GetProfile("fbk:" + s_a)["friends"].FirstOrDefault(f => (string)f["userId"] == "fbk:" + s_b));
        Assert.NotNull(GameRun.Server.GetProfile("fbk:" + s_b)["friends"].FirstOrDefault(f => (string)f["userId"] == "fbk:" + s_a));
    }

    [Fact]
    public void VisitingAFriendLoadsTheFriendsFisheryInVisitorMode()
    {
        MakeFriends();
        SocialLogin(s_a, s_b);
        ClickFriend(s_b);
        ClickLabelled("Visit");
        Assert.True(GameRun.RunUntil(() => OnFishery() && ManagementLogicDirector.GetInstance() != null && ManagementLogicDirector.GetInstance().IsVisitorMode), "no visit");
        Assert.Equal("fbk:" + s_b, ManagementLogicDirector.GetInstance().VisitedFriend.UserId);
        Assert.Equal("fbk:" + s_b, FriendVisitingManager.GetInstance().FriendUser.UserId);
        Assert.True(GameRun.Find<iGUIButton>("returnButton").enabled);

        // The friend's lake: fishing there waits for the friend's complete fish collection.
        GameRun.Click("lake_lake.smallPond");
        var go = Visible<iGUISmartPrefab_ButtonBigRedVeryLongObject>(b => b.Button);
        // The red button means the lake is locked to the visitor; pressing it shows the reason.
        Assert.True(go != null && go.click(), "no locked fishing button");
        Assert.True(GameRun.RunUntil(() => Shows("This lake's fish collection is not complete yet.")));

        // Once the friend's collection is complete (grown, and a pike added), the visitor fishes there.
        SocialLogin(s_b, s_a);
        UPLake pond = Profile.Lakes.GetObjectByIdentifier("lake.smallPond");
        // Moves each population's growth time eight hours earlier; together with the added pike,
        // this is expected to complete the collection.
        foreach (UPFishPopulation population in pond.FishPopulation.Objects)
            population.GrowthTime = population.GrowthTime.AddHours(-8);
        pond.FishPopulation.AddObject(new UPFishPopulation(CatalogManager.Shared.FishSpeciesManager.GetFishSpecies("fish.pike"), DateTime.UtcNow, FishSpeciesAmount.normal));
        UserProfileManager.GetInstance().UpdateProfile();
        // Waits until the saved lakes hold the pike and no Breeding text, so the visitor will load
        // the changed lake.
        Assert.True(GameRun.RunUntil(() => GameRun.Server.GetProfile("fbk:" + s_b)["lakes"].ToString().Contains("fish.pike")
            && !GameRun.Server.GetProfile("fbk:" + s_b)["lakes"].ToString().Contains("Breeding")), "the lake was not saved");
        SocialLogin(s_a, s_b);
        ClickFriend(s_b);
        ClickLabelled("Visit");
        Assert.True(GameRun.RunUntil(() => OnFishery() && ManagementLogicDirector.GetInstance().IsVisitorMode), "no second visit");
        GameRun.Click("lake_lake.smallPond");
        // This time the green button is expected, and pressing it loads the fishing scene.
        go = Visible<iGUISmartPrefab_ButtonBigGreenVeryLongObject>(b => b.Button);
        Assert.True(go != null && go.click(), "no fishing button");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "lakeMichigan"), "no fishing in the friend's lake");
    }

    [Fact]
    public void AGiftSentArrivesAsAMessage_AndAcceptingItAddsTheGift()
    {
        MakeFriends();
        SocialLogin(s_a, s_b);
        ClickFriend(s_b);
        ClickLabelled("Send a gift");
        ClickLabelled("Coins");
        GameRun.Frames(30);

        SocialLogin(s_b, s_a);
        // The gift arrives as a message cell with an accept button.
        Assert.True(CloseOtherPopupsUntil(() => Visible<iGUISmartPrefab_MessageCellObject>(c => c.AcceptButton) != null), "no gift among the messages");
        Assert.Contains("Coins", GameRun.Label("requestLabel"));
        int coins = Profile.Coins;
        GameRun.Click("AcceptButton");
        // Accepting adds 50 coins at once and empties the message list; the server save is checked
        // afterwards.
        Assert.Equal(coins + 50, Profile.Coins);
        Assert.Empty(FriendsManager.GetInstance().Messages);
        Assert.True(GameRun.RunUntil(() => (int)GameRun.Server.GetProfile("fbk:" + s_b)["coins"] == coins + 50), "the gift was not saved");
    }

    static bool Shows(string text)
    {
        return Engine.Objects.Where(o => o && o.activeInHierarchy).SelectMany(o => o.GetComponents<iGUILabel>())
            .Any(e => GameRun.Visible(e) && e.label.text == text);
    }

    [Fact]
    public void TheDailyGiftAndHelpLimitsRefuseOneTooMany()
    {
        MakeFriends();
        SocialLogin(s_a, s_b);
        // Two gifts on the same day: the first is sent and the second is refused.
        for (int i = 0; i < 2; i++)
        {
            ClickFriend(s_b);
            ClickLabelled("Send a gift");
            ClickLabelled("Coins");
        }
        Assert.True(GameRun.RunUntil(() => Shows("You have already sent this friend a gift today.")), "a second gift was not refused");
        // No gift actions remain for this friend today.
        Assert.Equal(0, UserProfileManager.GetInstance().Friends.GetFriendById("fbk:" + s_b).GiftActions);

        // Closes the refusal for one second before opening the next action sheet.
        GameRun.CloseDialogsUntil(() => false, 1);
        ClickFriend(s_b);
        ClickLabelled("Visit");
        Assert.True(GameRun.RunUntil(() => OnFishery() && ManagementLogicDirector.GetInstance().IsVisitorMode), "no visit");
        int quests = 0;
        SocialFishing.GameEventsManager.SharedInstance.HelpFriendInBuildings += friend => quests++;
        // Three clicks on the same building: the first two count as help and raise the event, and
        // the third is refused.
        for (int i = 0; i < 3; i++)
            GameRun.Click("building_field_2");
        Assert.Equal(2, quests);
        Assert.True(GameRun.RunUntil(() => Shows("You have already helped this friend enough today.")), "a third help was not refused");
    }

    /// <summary>The Remove button of the open action sheet.</summary>
    static iGUIButton RemoveButton()
    {
        return Visible<iGUISmartPrefab_ButtonSmallRedObject>(r => r.button);
    }

    [Fact]
    public void RemovingAFriendEndsTheFriendshipOnBothSides_AndTheOtherSeesItAtTheNextLogin()
    {
        s_a = null;
        MakeFriends();
        // Local copies, because s_a is cleared on the next line.
        string a = s_a, b = s_b;
        s_a = null; // the tests after this one make friends anew
        SocialLogin(a, b);

        // No keeps the friend.
        ClickFriend(b);
        // Remove opens a confirmation, and cancelButton keeps the friend.
        Assert.True(RemoveButton().click(), "Remove is not enabled");
        GameRun.Frames(2);
        GameRun.Click("cancelButton");
        GameRun.Frames(2);
        Assert.True(Profile.Friends.IsObjectExists("fbk:" + b) && FriendSlot(f => f.FriendId == "fbk:" + b) != null, "No removed the friend");

        ClickFriend(b);
        Assert.True(RemoveButton().click(), "Remove is not enabled");
        GameRun.Frames(2);
        // actionButton confirms the removal.
        GameRun.Click("actionButton");
        GameRun.Frames(2);
        Assert.False(Profile.Friends.IsObjectExists("fbk:" + b));
        Assert.Null(FriendSlot(f => f.FriendId == "fbk:" + b));
        Assert.False(Shows("Player" + b), "the panel still shows the friend's name");
        // The removal is saved in A's friends list on the server.
        Assert.True(GameRun.RunUntil(() => GameRun.Server.GetProfile("fbk:" + a)["friends"].All(f => (string)f["userId"] != "fbk:" + b)), "the removal was not saved");

        // The standard friend stays.
        var standard = FriendSlot(f => f.FriendId == "standard_friend");
        Assert.True(standard != null && standard.friendButton.click(), "no standard friend");
        GameRun.Frames(2);
        // The standard friend's Remove button is shown but not clickable.
        Assert.False(RemoveButton().isClickable, "the standard friend can be removed");

        SocialLogin(b, a);
        // B's side changes only at B's next sign-in: the friend entry, the slot and the name must
        // all be gone.
        Assert.True(CloseOtherPopupsUntil(() => !Profile.Friends.IsObjectExists("fbk:" + a) && FriendSlot(f => f.FriendId == "fbk:" + a) == null && !Shows("Player" + a)), "B still has friend A");
        // No events remain pending for B once the removal has been handled.
        Assert.True(GameRun.RunUntil(() => GameRun.Server.GetProfile("fbk:" + b)["friends"].All(f => (string)f["userId"] != "fbk:" + a)
            && GameRun.Server.PendingEvents("fbk:" + b).Length == 0), "the removal was not saved for B");
    }
}
