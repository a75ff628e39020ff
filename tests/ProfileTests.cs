/*
 * Checks profile storage and the resource rules on a single profile. One test logs a guest in
 * through GameRun and compares the stored profile with the in-memory one after a serialize,
 * deserialize and serialize round trip. It then feeds the deserializer altered copies of that
 * stored profile. The other tests build a profile directly with NewPlayer and count saves through
 * the UserProfileWasUpdated event.
 */
using System;
using iGUI;
using Newtonsoft.Json.Linq;
using SocialFishing;
using SocialFishing.UserProfile;
using UnityEngine;
using Xunit;

/// <summary>The player's profile, its manager and its resources.</summary>
public class ProfileTests
{
    /// <summary>
    /// Engine.Reset runs first, so the manager returned holds only this fresh, named user.
    /// </summary>
    static UserProfileManager NewPlayer()
    {
        Engine.Reset();
        var manager = UserProfileManager.GetInstance();
        var user = new UPUser("profile-test");
        user.Profile.Name = "Tester";
        manager.SetProfile(user);
        return manager;
    }

    /// <summary>Counts the saves (each raises UserProfileWasUpdated) the action makes.</summary>
    static int Saves(Action action)
    {
        // The handler is removed in finally, so a nested Saves call counts only its own action and
        // the outer count stays separate.
        int saves = 0;
        Action<UPProfile> count = p => saves++;
        GameEventsManager.SharedInstance.UserProfileWasUpdated += count;
        try { action(); }
        finally { GameEventsManager.SharedInstance.UserProfileWasUpdated -= count; }
        return saves;
    }

    [Fact]
    public void ANewGuestsStarterProfileIsStoredOnTheServerAndReadsBackEqual_AndTheOldestFormatUpgradesToTheCurrent()
    {
        GameRun.Start();
        Assert.True(GameRun.RunUntil(() => GameRun.Find<iGUIButton>("loginGuestButton") != null), "no login screen");
        GameRun.Click("loginGuestButton");
        var manager = UserProfileManager.GetInstance();
        Assert.True(GameRun.RunUntil(() => manager.IsInitialized()), "no profile");
        var deserializer = ProfileDeserializer.GetInstance();
        var user = manager.GetProfile();
        JObject account = null;
        UPUser read = null;
        // Saves follow the login (the starter profile, then the first day's changes): wait until the stored one is the current one.
        Assert.True(GameRun.RunUntil(() =>
        {
            var stored = GameRun.Server.GetProfile(user.UserId);
            // An empty object means nothing is stored yet, so polling goes on.
            if (stored == null || !stored.HasValues) return false;
            account = new JObject { ["userId"] = user.UserId, ["profile"] = stored };
            // The clone keeps account unchanged for the later steps, whatever the deserializer
            // does with its input.
            read = deserializer.DeserializeUserFromObject((JObject)account.DeepClone());
            // Both sides are serialized and parsed back to JSON objects, so the comparison ignores
            // formatting and property order.
            return JToken.DeepEquals(JObject.Parse(deserializer.SerializeProfile2JSON(user)), JObject.Parse(deserializer.SerializeProfile2JSON(read)));
        }), "the stored profile does not read back equal");
        Assert.Equal(user.Profile.Items.Objects.Length, read.Profile.Items.Objects.Length);

        // A counter stored as another type keeps its value; one that is no number fails the parse instead of becoming 1.
        var other = (JObject)account.DeepClone();
        // A double 120.0 must read as the integer 120, and the string "7" must read as 7.
        other["profile"]["money"] = 120.0;
        other["profile"]["coins"] = "7";
        var converted = deserializer.DeserializeUserFromObject((JObject)other.DeepClone());
        Assert.Equal(120, converted.Profile.Money);
        Assert.Equal(7, converted.Profile.Coins);
        other["profile"]["money"] = "lots";
        // An unparsable counter makes the whole deserialization return null.
        Assert.Null(deserializer.DeserializeUserFromObject(other));

        // The same account in format 1.0 (its time stamp a number), created at a known time: every step runs up to the current format.
        account["profile"]["format_version"] = "1.0";
        account["profile"]["timestamp"] = 0;
        // _created is in Unix seconds and becomes the upgraded profile's CreationDate.
        account["_created"] = 1500000000L;
        // Through ref, version receives the format that was read ("1.0"), while the returned
        // profile is already in s_formatVersion.
        var version = new UPVersion(0, 0);
        var upgraded = deserializer.DeserializeUserFromObject(account, ref version);
        Assert.Equal("1.0", version.ToString());
        Assert.Equal(UPProfile.s_formatVersion, upgraded.Profile.FormatVersion.ToString());
        Assert.Equal(DateTimeHelper.UnixTimeStampToDateTime(1500000000L), upgraded.Profile.CreationDate);
        Assert.Equal(user.Profile.Coins, upgraded.Profile.Coins);
    }

    [Fact]
    public void MoneyAndCoinsAreCheckedPerCurrency_EnergyRegeneratesPerPeriodUpToItsMaximum_AndExperienceCrossesALevel()
    {
        var resources = NewPlayer().Resource;
        var profile = resources.Profile;
        // A cost exactly equal to the balance is affordable, and one more coin is not. The Cost
        // overload below checks money the same way.
        Assert.True(resources.HaveEnoughMoneyOrCoins(profile.Coins, Currency.Coins));
        Assert.False(resources.HaveEnoughMoneyOrCoins(profile.Coins + 1, Currency.Coins));
        Assert.False(resources.HaveEnoughMoneyOrCoins(new SocialFishing.Catalog.XMLModel.Cost { Coins = 0, Money = profile.Money + 1 }));

        int max = resources.GetMaxEnergy();
        int period = ProfileManagerConstants.EnergyRegenerationPeriodBase;
        profile.Energy.Current = max - 3;
        // Two full periods add 2, taking max-3 to max-1. The call brings Current up to date, and
        // 10 seconds into the third period about period-10 seconds remain. The ±1 range allows for
        // clock movement.
        profile.Energy.LastTime = MainTimer.Now.AddSeconds(-(2 * period + 10));
        Assert.InRange(resources.GetSecondsTillEnergyIncrease(), period - 11, period - 9);
        Assert.Equal(max - 1, (int)profile.Energy.Current);
        // Ten periods would add 10, but the value is capped at max.
        profile.Energy.LastTime = MainTimer.Now.AddSeconds(-(10 * period));
        Assert.True(resources.IsEnergyAtMax());
        Assert.Equal(max, (int)profile.Energy.Current);
        resources.ChangeEnergy(5);
        Assert.Equal(max, (int)profile.Energy.Current);

        Assert.Equal(1, profile.Level);
        int toNext = resources.GetExperienceToNextLevel();
        // With toNext = 100, adding 99 stays at level 1. Adding 6 more makes 105, which crosses
        // into level 2 with 5 left over.
        Assert.False(resources.AddExperience(toNext - 1));
        Assert.True(resources.AddExperience(6));
        Assert.Equal(2, profile.Level);
        Assert.Equal(5, profile.Experience);
    }

    [Fact]
    public void ChangesInsideABatchAreSavedOnce()
    {
        var manager = NewPlayer();
        var resources = manager.Resource;
        // Outside a batch, each change saves on its own.
        Assert.Equal(2, Saves(() => { resources.ChangeMoney(5); resources.AddExperience(5); }));
        Assert.Equal(1, Saves(() =>
        {
            // Between BeginUpdate and EndUpdate no saves are raised, as the nested count of 0
            // shows, and EndUpdate makes the single save.
            manager.BeginUpdate();
            resources.ChangeMoney(5);
            resources.BuyExperience(5, 0, Currency.Coins);
            Assert.Equal(0, Saves(() => resources.AddExperience(5)));
            manager.EndUpdate();
        }));
    }
}
