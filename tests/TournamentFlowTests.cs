using System.Linq;
using iGUI;
using Minigame;
using SocialFishing.Catalog;
using UnityEngine;
using Xunit;

/// <summary>Issue 16 (with issue 15's fishing): a tournament from the location panel's cup to its end popup and back.</summary>
public class TournamentFlowTests
{
    static void Login()
    {
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null), "no fishery");
    }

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
        foreach (var name in new[] { "buttonToClick", "buttonToClick" })
        {
            Assert.True(GameRun.CloseDialogsUntil(() => GameRun.Find<iGUIButton>(name) != null), "no " + name);
            GameRun.Click(name);
        }
        ClickOn<iGUISmartPrefab_TournamentCupObject>(cup => cup.cupButton);
        profile.Coins = 100;
        ClickOn<iGUISmartPrefab_PanelTournamentDescrObject>(panel => panel.GetComponentsInChildren<iGUISmartPrefab_ButtonSmallLongGreenCurrencyObject>().First().button);
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "lakeMichigan" && MiniGameGUIDirector.LogicDirector != null && MiniGameGUIDirector.LogicDirector.CurrentTournament != null), "no tournament");
        var tournament = MiniGameGUIDirector.LogicDirector.CurrentTournament;
        Assert.Equal(50, profile.Coins);
        Assert.True(tournament.Standings.Length >= 2, "no opponent");

        Assert.True(GameRun.RunUntil(() => tournament.Standings.Any(c => c.Points > 0), 20), "the bots caught nothing");
        MainTimer.InitTimer(MainTimer.Now.AddMinutes(tournament.Tournament.XmlModel.Duration + 1));
        Assert.True(GameRun.RunUntil(() => !tournament.IsFishing), "the tournament did not end");
        int place = tournament.PlayerPlace;
        Assert.True(place > 0, "a player who caught nothing won");
        int prize = place < tournament.Tournament.Prizes.Length ? tournament.Tournament.Prizes[place].XmlModel.Coins : 0;
        Assert.Equal(50 + prize, profile.Coins);
        Assert.Equal(place + 1, profile.Stats.Tournaments.Objects.First(t => t.TournamentDescription == tournament.Tournament).BestPlace);
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIElement>("tournamentEndPopup") != null), "no end popup");
        GameRun.Click("tournamentEndCrossButton");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "management" && GameRun.Find<iGUILabel>("levelAmountLabel") != null), "not back at the fishery");
        Assert.Contains("\"best_place\": " + (place + 1), GameRun.Server.GetProfile(manager.GetUserID()).ToString());
    }
}
