/*
 * Drives the management scene through a guest login, then checks tournament entry, a global
 * tournament session and tournaments against bots. Fishery is the shared first step. It starts the
 * game, logs in as a guest and keeps clicking the close buttons until no dialog has been active
 * for more than thirty checks in a row. It is internal, so other test classes can call it too.
 * CompeteTournament builds the description panel for a catalog tournament and clicks its Compete
 * button, so Fishery must run first to provide the GUI director. The global tournament test
 * scripts GameRun.Server's answer for the tournament list before it starts a session.
 */
using System.Linq;
using iGUI;
using Minigame;
using SocialFishing.Catalog;
using UnityEngine;
using Xunit;

/// <summary>Tournaments against bots and global tournaments (the runs in the fishing scene: TournamentFlowTests).</summary>
public class CompetitionTests
{
    /// <summary>Guest login; the fishery's own dialogs closed.</summary>
    internal static void Fishery()
    {
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUILabel>("levelAmountLabel") != null), "no fishery");
        // Counts consecutive checks with no active dialog; a dialog that reappears resets it to
        // zero, so a dialog the fishery opens late still gets closed before the loop ends.
        int quiet = 0;
        Assert.True(GameRun.RunUntil(() =>
        {
            foreach (string cross in new[] { "crossButton", "lotteryCrossButton" })
            {
                var button = GameRun.Find<iGUIButton>(cross);
                if (button != null && button.isClickable) button.click();
            }
            // The conditional both updates quiet and yields its new value; for example, after 31
            // dialog-free checks in a row the count reaches 31, which is above 30, and the wait
            // ends.
            return (ManagementLogicDirector.GetInstance().GUIDirector.GetActiveDialog() == null ? ++quiet : quiet = 0) > 30;
        }), "the fishery's dialogs never ended");
    }

    /// <summary>The tournament's description panel (as the location panel opens it for a cup); its Compete clicked.</summary>
    static iGUISmartPrefab_PanelTournamentDescrObject CompeteTournament(string id)
    {
        var gui = ManagementLogicDirector.GetInstance().GUIDirector;
        // First throws when the catalog has no tournament with that id, which fails the test at
        // once.
        Tournament tournament = CatalogManager.Shared.TournamentsManager.GetAllTournaments().First(t => t.XmlModel.id == id);
        var panel = SmartPrefab<iGUISmartPrefab_PanelTournamentDescrObject>.Create(gui.GetContainerToDisplay()).Script;
        panel.SetTournament(tournament, tournament.FishingLocation);
        panel.SetManagementGUIDirector(gui);
        // Two frames let the panel build its children before the green currency button is looked
        // up among them.
        GameRun.Frames(2);
        var compete = panel.GetComponentsInChildren<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject>().First();
        // click() is only called when the button is visible, so an invisible Compete fails the
        // assertion instead of being pressed.
        Assert.True(GameRun.Visible(compete.button) && compete.button.click(), "Compete takes no click");
        return panel;
    }

    [Fact]
    public void NotEnoughCoinsToEnterATournamentIsRefused_AndLeadsToTheShopsResources()
    {
        Fishery();
        var profile = UserProfileManager.GetInstance().GetProfile().Profile;
        profile.Coins = 10; // less than the fee of 50
        // The coins are read back after the write, so the later equality check proves that no fee
        // was taken.
        int coins = profile.Coins;
        CompeteTournament("trnmt.lakeMichiganBasic");
        GameRun.Frames(10);
        // The scene is still management, so the refused entry loaded no fishing scene.
        Assert.Equal("management", Application.loadedLevelName);
        Assert.Equal(coins, profile.Coins);
        Assert.NotNull(GameRun.Find<iGUIElement>("shopPopup"));
    }

    [Fact]
    public void AGlobalTournamentSessionCatchesAServerGeneratedFish_TheServerConfirmsEachCatchOnceAndTheStandingsRankIt()
    {
        Fishery();
        // The scripted answer offers one tournament with one cast and only perch, so the single
        // fish drawn must be a perch.
        GameRun.Server.ActionAnswers["gt_get_tournaments"] = new System.Collections.Generic.List<Newtonsoft.Json.Linq.JObject> { Newtonsoft.Json.Linq.JObject.Parse(
            "{type: 8, params: {code: 'OK', tournaments: [{tournamentId: 'gt1', tourName: 'Perch week', castsCount: 1, fishes: ['fish.perch']}]}}") };
        string sessionId = null;
        int casts = 0;
        // The callbacks arrive in later frames, so the test waits for sessionId; the error
        // callback fails the test with the server's code.
        UserSessionManager.GetInstance().StartGlobalTournament("gt1", "Incognito", false, r => { sessionId = r.Evnt.SessionId; casts = r.Evnt.CastsLeft; }, e => Assert.Fail("start: " + e.Code));
        Assert.True(GameRun.RunUntil(() => sessionId != null), "no session");
        Assert.Equal(1, casts);

        // Below the lightest fish the server draws (0.1 lb), so the player leads whatever is drawn.
        var rival = new GlobalTournamentCompetitor("u2", "Rival", 0.05f, false);
        // Built directly from the session's id and casts, with the rival as the only other
        // competitor.
        var gt = new GlobalTornamentInstance("Perch week", sessionId, casts, 0, null, new[] { rival }, new Reward[0], true);
        Catchable caught = null;
        bool reported = false, over = false;
        gt.RequestCatchable(c => caught = c, () => over = true, code => Assert.Fail("request: " + code));
        Assert.True(GameRun.RunUntil(() => caught != null), "no fish from the server");
        var fish = Assert.IsType<FishInstance>(caught);
        Assert.Equal("fish.perch", fish.SpecieOfFish.XmlModel.id);
        // Requesting the fish used up the session's only cast.
        Assert.Equal(0, gt.CastsLeft);
        gt.ReportCatch(() => reported = true, () => over = true, code => Assert.Fail("report: " + code));
        Assert.True(GameRun.RunUntil(() => reported), "the catch was not confirmed");
        gt.AddFishToPlayerBag(fish);
        // GameRun.Server's points for the session equal the fish weight to two decimals, which
        // shows the catch was counted once.
        Assert.Equal(fish.Weight, GameRun.Server.GlobalTournamentPoints(sessionId), 2);
        // The player leads with PlayerPlace 0, and the rival sits second in Standings.
        Assert.Equal(0, gt.PlayerPlace);
        Assert.Same(rival, gt.Standings[1]);

        // The same catch reported again, and a cast past the session's casts, end the session.
        gt.ReportCatch(() => Assert.Fail("confirmed twice"), () => over = true, code => Assert.Fail("report: " + code));
        Assert.True(GameRun.RunUntil(() => over));
        // Reset, so the next wait sees only the end signal from the request made past the casts.
        over = false;
        gt.RequestCatchable(c => Assert.Fail("a fish past the casts"), () => over = true, code => Assert.Fail("request: " + code));
        Assert.True(GameRun.RunUntil(() => over));
    }

    [Fact]
    public void TournamentBotsFishTheTournamentsWater_TheStandingsRankByTotalWeightAndThePlayersPlaceIsPaid()
    {
        Fishery();
        var manager = UserProfileManager.GetInstance();
        var profile = manager.GetProfile().Profile;
        Tournament tournament = CatalogManager.Shared.TournamentsManager.GetAllTournaments().First(t => t.XmlModel.id == "trnmt.lakeMichiganBasic");
        // Only the player's profile is passed in; InitBots adds the bot competitors.
        var instance = new TournamentInstance(tournament, new[] { profile });
        instance.InitBots();
        instance.StartFishing();
        // Waits up to 15 for any non-player competitor to score.
        Assert.True(GameRun.RunUntil(() => instance.Standings.Any(c => !c.IsPlayer && c.Points > 0), 15), "the bot caught nothing");
        // Fishing is stopped and the bots are destroyed before the standings are read, so the
        // ranking no longer changes.
        instance.StopFishing();
        instance.DestroyBots();
        Assert.Equal(1, instance.PlayerPlace);
        // The first standing outscoring the second shows that the standings are ordered by points.
        Assert.True(instance.Standings[0].Points > instance.Standings[1].Points);

        int coins = profile.Coins;
        // Paying place 1 is expected to add exactly 150 coins to the profile.
        manager.Tournaments.FinishTournamentAtPlace(tournament, instance.PlayerPlace);
        Assert.Equal(coins + 150, profile.Coins);
    }

}
