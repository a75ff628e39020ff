/*
 * Runs tournament and record-competition flows end to end, through the management scene and the
 * lakeMichigan fishing scene, checking fees, standings, prizes and what reaches the server.
 * TournamentFlowTests logs in with Login, navigates with ClickOn, ClickLabelled and OpenDetails,
 * and stubs the server's global tournament list with GlobalTournament strings. Sessions are ended
 * by moving the game clock with MainTimer.InitTimer instead of waiting. RecordFlowTests calls
 * Login twice, first for the building's owner and then for a visitor on the same server, so the
 * login order decides whose profile UserProfileManager holds at each step.
 */
using System.Linq;
using iGUI;
using Minigame;
using SocialFishing.Catalog;
using UnityEngine;
using Xunit;

/// <summary>A tournament from the location panel's cup to its end popup and back.</summary>
public class TournamentFlowTests
{
    /// <summary>
    /// Starts the game again, clicks the guest login once it appears, and returns when the
    /// management scene shows the level label.
    /// </summary>
    internal static void Login()
    {
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null), "no fishery");
    }

    /// <summary>
    /// Closes dialogs until some object of type T has a visible button, then clicks the first such
    /// button. The selector is called again for the click, so it must return the same button each
    /// time. Object here is UnityEngine.Object, since System is not imported.
    /// </summary>
    static void ClickOn<T>(System.Func<T, iGUIButton> button) where T : Object
    {
        Assert.True(GameRun.CloseDialogsUntil(() => Object.FindObjectsOfType(typeof(T)).Cast<T>().Any(x => GameRun.Visible(button(x)))), "no " + typeof(T).Name);
        Assert.True(button(Object.FindObjectsOfType(typeof(T)).Cast<T>().First(x => GameRun.Visible(button(x)))).click());
    }

    [Fact]
    public void ATournamentChargesItsFee_PitsThePlayerAgainstBots_AndEndsWithTheStandingsAndThePrize()
    {
        Login(); // another player on the server, the opponent
        Login();
        var manager = UserProfileManager.GetInstance();
        var profile = manager.GetProfile().Profile;
        GameRun.Click("worldMapButton");
        // The loop clicks a button named buttonToClick twice, each time closing dialogs until one
        // is found.
        foreach (var name in new[] { "buttonToClick", "buttonToClick" })
        {
            Assert.True(GameRun.CloseDialogsUntil(() => GameRun.Find<iGUIButton>(name) != null), "no " + name);
            GameRun.Click(name);
        }
        ClickOn<iGUISmartPrefab_TournamentCupObject>(cup => cup.cupButton);
        // Coins are set after the cup opens and before the fee is paid, so the fee is traced from
        // 100: the balance after joining must be 50.
        profile.Coins = 100;
        ClickOn<iGUISmartPrefab_PanelTournamentDescrObject>(panel => panel.GetComponentsInChildren<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject>().First().button);
        // The tournament is running once lakeMichigan is loaded and its logic director holds a
        // current tournament.
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "lakeMichigan" && MiniGameGUIDirector.LogicDirector != null && MiniGameGUIDirector.LogicDirector.CurrentTournament != null), "no tournament");
        var tournament = MiniGameGUIDirector.LogicDirector.CurrentTournament;
        Assert.Equal(50, profile.Coins);
        // At least two standings means the player has an opponent.
        Assert.True(tournament.Standings.Length >= 2, "no opponent");

        // Waits up to 20 for a bot to score; the player does not cast, so someone ranks above
        // them.
        Assert.True(GameRun.RunUntil(() => tournament.Standings.Any(c => c.Points > 0), 20), "the bots caught nothing");
        // The game clock is set one minute past the tournament's duration so that it ends.
        MainTimer.InitTimer(MainTimer.Now.AddMinutes(tournament.Tournament.XmlModel.Duration + 1));
        Assert.True(GameRun.RunUntil(() => !tournament.IsFishing), "the tournament did not end");
        int place = tournament.PlayerPlace;
        // PlayerPlace is zero-based, so 0 would be first; with no catch the player must be placed
        // lower.
        Assert.True(place > 0, "a player who caught nothing won");
        // The prize is indexed by the zero-based place, and a place beyond the prize list pays 0;
        // for example, place 3 with three prizes gives nothing.
        int prize = place < tournament.Tournament.Prizes.Length ? tournament.Tournament.Prizes[place].XmlModel.Coins : 0;
        Assert.Equal(50 + prize, profile.Coins);
        // The stats keep the best place one-based, hence place + 1.
        Assert.Equal(place + 1, profile.Stats.Tournaments.Objects.First(t => t.TournamentDescription == tournament.Tournament).BestPlace);
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("tournamentEndPopup") != null), "no end popup");
        GameRun.Click("tournamentEndCrossButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null), "not back at the fishery");
        // The saved profile's text must hold the same best_place, serialized with a space after
        // the colon.
        Assert.Contains("\"best_place\": " + (place + 1), GameRun.Server.GetProfile(manager.GetUserID()).ToString());
    }

    /// <summary>
    /// Builds a tournament in the lenient JSON that JObject.Parse accepts, with unquoted keys and
    /// single-quoted strings; only the id and name vary. Each one costs a 10-coin entry fee, allows
    /// one cast and is held at lakeMichigan.
    /// </summary>
    static string GlobalTournament(string id, string name) =>
        "{tournamentId: '" + id + "', tourName: '" + name + "', tourDescription: 'Heaviest fish wins', minLevel: 1, maxLevel: 0, sexes: [], ageGroups: [], countries: [], fishes: ['fish.perch'], "
        + "castsCount: 1, winConditionFish: 'fish.any', winConditionFishesAmount: 1, coinsEntryFee: 10, shinersEntryFee: 0, tourPrize: [{coinsPrize: 100, shinerPrize: 0, description: 'First'}], "
        + "locationId: 'location.lakeMichigan', startDate: '2020-01-01T00:00:00', endDate: '2099-01-01T00:00:00', finished: false}";

    /// <summary>The visible button beside a label of that text (the list's, the details' and alerts' labelled buttons).</summary>
    static void ClickLabelled(string text)
    {
        // A button qualifies when a label with exactly the text is its sibling under the same
        // parent. The lambda is evaluated again for the click, so it uses whatever button exists
        // when the wait ends.
        System.Func<iGUIButton> button = () => Object.FindObjectsOfType(typeof(iGUIButton)).Cast<iGUIButton>()
            .FirstOrDefault(b => GameRun.Visible(b) && b.isClickable && b.transform.parent.GetComponentsInChildren<iGUILabel>().Any(l => l.label.text == text && l.transform.parent == b.transform.parent));
        Assert.True(GameRun.RunUntil(() => button() != null), "no button " + text);
        Assert.True(button().click());
    }

    static void OpenDetails(string name)
    {
        GameRun.Click("globalTournamentsButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIPanel>("globalTournamentsPopup") != null), "no tournaments list");
        // Exactly two visible entries, one for each tournament in the stubbed list.
        Assert.Equal(2, GameRun.Find<iGUIPanel>("globalTournamentsPopup").GetComponentsInChildren<iGUISmartPrefab_ButtonBigBlueInsideObject>().Count(b => GameRun.Visible(b.Button)));
        ClickLabelled(name);
        // The details popup is ready when its label reads the tournament's name.
        Assert.True(GameRun.RunUntil(() => GameRun.Label("globalTournamentDetailsPopup") == name), "no details");
    }

    /// <summary>A global tournament from the tools panel's list to its end popup and back; its final results later.</summary>
    [Fact]
    public void AGlobalTournamentIsJoinedFromTheToolsPanelsList_ContinuedAfterLeaving_AndEndsWithTheStandings_ItsFinalResultsShownLater()
    {
        CompetitionTests.Fishery();
        // Stubs the server's answer to gt_get_tournaments with two tournaments, Perch cup and
        // Spring cup.
        GameRun.Server.ActionAnswers["gt_get_tournaments"] = new System.Collections.Generic.List<Newtonsoft.Json.Linq.JObject> { Newtonsoft.Json.Linq.JObject.Parse(
            "{type: 8, params: {code: 'OK', tournaments: [" + GlobalTournament("gt.perch", "Perch cup") + "," + GlobalTournament("gt.spring", "Spring cup") + "]}}") };
        var profile = UserProfileManager.GetInstance().GetProfile().Profile;
        int coins = profile.Coins;
        OpenDetails("Perch cup");
        Assert.Equal("Heaviest fish wins", GameRun.Label("labelDescription"));
        ClickLabelled("Join");
        System.Func<bool> fishing = () => Application.loadedLevelName == "lakeMichigan" && MiniGameGUIDirector.LogicDirector != null
            && MiniGameGUIDirector.LogicDirector.CurrentGlobalTournament != null && GameRun.Find<iGUIButton>("fisheryStrikeButton") != null;
        Assert.True(GameRun.RunUntil(fishing), "not fishing the tournament");
        // Joining charges the 10-coin fee and leaves the single cast.
        Assert.Equal(coins - 10, profile.Coins);
        Assert.Equal(1, MiniGameGUIDirector.LogicDirector.CurrentGlobalTournament.CastsLeft);

        // Left before its cast, the session is the player's active one: continued, not paid again.
        GameRun.Click("returnButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null), "not back at the fishery");
        // Waits until no dialog is active on the fishery before reopening the list.
        Assert.True(GameRun.RunUntil(() => ManagementLogicDirector.GetInstance().GUIDirector.GetActiveDialog() == null));
        OpenDetails("Perch cup");
        ClickLabelled("Continue");
        // The warning must be the localized active-session message formatted with the tournament
        // name; the second Continue confirms it.
        Assert.True(GameRun.RunUntil(() => GameRun.Label("warningTextLabel") == string.Format(SocialFishing.Localization.Translate("IDS_GLOBAL_TOURNAMENTS_STARTING_TOURNAMENT_ACTIVE_FOUND"), "Perch cup")), "no active session prompt");
        ClickLabelled("Continue");
        Assert.True(GameRun.RunUntil(fishing), "the session was not continued");
        // The balance is the same as right after joining: continuing charges no second fee.
        Assert.Equal(coins - 10, profile.Coins);

        // Its one cast: the server's fish, fought as the player reels (landed or not), then the standings.
        var tournament = MiniGameGUIDirector.LogicDirector.CurrentGlobalTournament;
        GameRun.Click("fisheryStrikeButton");
        // fisheryReelKnob appears once a fish bites.
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIKnob>("fisheryReelKnob") != null), "no bite");
        GameRun.Click("fisheryReelKnob");
        // The cast ends in either a fish result or an information popup, waited for up to 90.
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIPanel>("FishingResultFishPopup") != null || GameRun.Find<iGUIPanel>("informationPopup") != null, 90), "the cast did not end");
        // A landed fish is released; otherwise the information popup is dismissed with
        // continueButton.
        if (GameRun.Find<iGUIPanel>("FishingResultFishPopup") != null)
            ClickLabelled("Release");
        else
            GameRun.Click("continueButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("tournamentEndPopup") != null), "no end popup");
        // The only cast has been used.
        Assert.Equal(0, tournament.CastsLeft);
        Assert.Equal("Perch cup", GameRun.Label("tournamentNameLabel"));
        // The single standing's points appear in the player's row with one decimal and lbs, for
        // example 1.27 shows as 1.3 lbs.
        Assert.Equal(string.Format("{0:F1} lbs", tournament.Standings.Single().Points), GameRun.Find<iGUIElement>("tournamentEndPopup").GetComponentsInChildren<iGUISmartPrefab_ObjPlacePanelRedObject>().Single().labelScore.label.text);
        GameRun.Click("tournamentEndCrossButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null), "not back at the fishery");

        // The tournament's end: its final results, sent by the server, shown on the fishery once.
        string userId = UserProfileManager.GetInstance().GetUserID();
        // The final results replace the open flag with finished and two top sessions, the second
        // carrying this player's id, so the popup must list Rival, then Incognito.
        string final = GlobalTournament("gt.perch", "Perch cup").Replace("finished: false}", "finished: true, topSessions: [{id: 's1', userName: 'Rival', userId: 'u2', startTime: '2020-01-02T00:00:00', points: 2.5, castsLeft: 0}, "
            + "{id: 's2', userName: 'Incognito', userId: '" + userId + "', startTime: '2020-01-02T00:00:00', points: 1.5, castsLeft: 0}]}");
        // The results arrive as a pending server event for this user, of the global tournament
        // result type, carrying the tournament string.
        GameRun.Server.SendEvent(userId, new Newtonsoft.Json.Linq.JObject { ["type"] = (int)SocialFishing.UserProfile.UPEvent.EventType.GlobalTournamentResult, ["params"] = new Newtonsoft.Json.Linq.JObject { ["tournament"] = final } });
        MainTimer.InitTimer(MainTimer.Now.AddMinutes(1));
        // The clock is moved a minute forward before waiting for the results popup.
        Assert.True(GameRun.RunUntil(() => GameRun.Label("globalTournamentResults") == "Perch cup"), "no final results");
        Assert.Equal(new[] { "Rival", "Incognito" }, GameRun.Find<iGUIPanel>("globalTournamentResults").GetComponentsInChildren<iGUISmartPrefab_ObjPlacePanelRedObject>().Select(r => r.labelName.label.text));
        // The event must leave the server's pending list once the results have been shown.
        Assert.True(GameRun.RunUntil(() => GameRun.Server.PendingEvents(userId).Length == 0), "the results were not closed");
        GameRun.Click("crossButton");
    }
}

/// <summary>A record competition from a friend's records building.</summary>
public class RecordFlowTests
{
    [Fact]
    public void ARecordCompetitionPutsTheHeavierFishOnTheOwnersRecordsTable()
    {
        // The owner: a player with a records building by the lake.
        TournamentFlowTests.Login();
        var manager = UserProfileManager.GetInstance();
        string ownerId = manager.GetUserID();
        // The records building is the first catalog building with a RecordsUnlock ability.
        Building records = CatalogManager.Shared.BuildingManager.GetAllBuildings().First(b => b.Abilities.Any(a => a is RecordsUnlock));
        var lake = manager.GetProfile().Profile.Lakes.Objects.First();
        // A slot of the lake that accepts this building's slot type and is not already taken by
        // one of the lake's buildings.
        var slot = lake.LakeDescription.GetAllBuildingSlots().First(s => records.BuildingSlotTypes.Contains(s.SlotType) && lake.Buildings.Objects.All(b => b.Slot != s));
        // The cost is added first so that BuyBuilding is not refused for lack of coins.
        manager.GetProfile().Profile.Coins += records.XmlModel.Cost.Coins;
        var building = manager.Buildings.BuyBuilding(records, slot);
        // Waits until the server's copy of the owner's profile mentions the building's id.
        Assert.True(GameRun.RunUntil(() => GameRun.Server.GetProfile(ownerId).ToString().Contains(records.XmlModel.id)), "the building was not saved");

        // The visitor opens the owner's fishery, the records building, and competes.
        TournamentFlowTests.Login();
        manager = UserProfileManager.GetInstance();
        SocialFishing.UserProfile.UPUser owner = null;
        // The owner's profile is fetched asynchronously: the success callback stores it, an error
        // fails the test, and the next line waits for it.
        UserSessionManager.GetInstance().GetUserProfiles(new[] { ownerId }, r => owner = r.Profiles[0], e => Assert.Fail(e.ToString()));
        Assert.True(GameRun.RunUntil(() => owner != null));
        // The owner's fishery is loaded in visitor mode for the visitor now logged in.
        SocialFishing.SceneLoader.LoadManagementSceneVisitorMode(owner);
        // Closes dialogs until the owner's records building is placed; the failure message lists
        // the scene and the buildings found.
        Assert.True(GameRun.CloseDialogsUntil(() => Object.FindObjectsOfType(typeof(MOBuilding)).Cast<MOBuilding>().Any(b => b.BuildingInfo.XmlModel.id == records.XmlModel.id)), "no records building " + Application.loadedLevelName + " " + string.Join(",", Object.FindObjectsOfType(typeof(MOBuilding)).Cast<MOBuilding>().Select(b => b.name + ":" + b.BuildingInfo.XmlModel.id)));
        Assert.True(GameRun.CloseDialogsUntil(() => ManagementLogicDirector.GetInstance().GUIDirector.GetActiveDialog() == null), "a dialog stays open");
        // The building is clicked through its own iGUIButton rather than by name.
        Object.FindObjectsOfType(typeof(MOBuilding)).Cast<MOBuilding>().First(b => b.BuildingInfo.XmlModel.id == records.XmlModel.id).GetComponent<iGUIButton>().click();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("competeButton") != null), "no records table " + ManagementLogicDirector.GetInstance().GUIDirector.GetActiveDialog() + " " + string.Join(",", Object.FindObjectsOfType(typeof(iGUIButton)).Cast<iGUIButton>().Where(b => b.name == "competeButton").Select(b => b.enabled + "/" + GameRun.Visible(b))));
        GameRun.Click("competeButton");
        Assert.True(GameRun.RunUntil(() => MiniGameGUIDirector.LogicDirector != null && MiniGameGUIDirector.LogicDirector.CurrentRecordCompetition != null), "no record competition");

        // The catch itself is the fight MinigameTests covers; the fish goes into the competition's bag as the landing does.
        var competition = MiniGameGUIDirector.LogicDirector.CurrentRecordCompetition;
        var species = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies("fish.perch");
        competition.AddFishToPlayerBag(new FishInstance(species, 3.5f, 3.5f, false));
        // The clock goes past the competition's duration plus a minute so that it ends.
        MainTimer.InitTimer(MainTimer.Now.AddSeconds(competition.Competition.competitionDurationSeconds + 60));
        Assert.True(GameRun.RunUntil(() => !competition.IsFishing), "the competition did not end");
        // With its one fish of 3.5, the visitor is first, place 0, with 3.5 points.
        Assert.Equal(0, competition.PlayerPlace);
        Assert.Equal(3.5f, competition.Player.Points);
        // The visitor's own record against the owner's table, saved; the owner told of it.
        Assert.True(GameRun.RunUntil(() => GameRun.Server.GetProfile(manager.GetUserID())["my_records"].ToString().Contains(ownerId)), "the record was not saved");
        // The visitor's saved my_records must mention both the owner's id and the 3.5.
        Assert.Contains("3.5", GameRun.Server.GetProfile(manager.GetUserID())["my_records"].ToString());
        // The owner is told through a pending server event that names the visitor.
        Assert.True(GameRun.RunUntil(() => GameRun.Server.GetProfile(ownerId) != null && GameRun.Server.PendingEvents(ownerId).Any(e => e.ToString().Contains(manager.GetUserID()))), "the owner was not told");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("tournamentEndPopup") != null), "no end popup");
        GameRun.Click("tournamentEndCrossButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null), "not back at the fishery");
    }
}
