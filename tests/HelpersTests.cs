/*
 * Calls the project's helper classes directly, without a scene, and checks the rules they keep. It
 * covers when a server reply counts as not JSON and is repeated, and which profile JSON is
 * refused. It also checks that every configuration file the code reads has each key, and how
 * weights, translations and the game clock are formatted. The clock test sets MainTimer to fixed
 * times and resets it to the local clock in finally, so later tests see the real time.
 */
using System;
using api.network;
using IxleNor;
using Newtonsoft.Json;
using SocialFishing;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;
using Xunit;

/// <summary>The rules of the project's helpers, through the first-commit classes that call them.</summary>
public class HelpersTests
{
    [Fact]
    public void ServerRepliesAreRepeatedWhenNotJson_AndBadProfileJsonIsRefused()
    {
        // A fresh logic object for each reply, so one reply's state cannot affect the next.
        Func<string, bool> repeats = reply =>
        {
            var logic = new RequestRepeatingLogicForInvalidJsonResponse();
            logic.OnResponseReceived(reply);
            return logic.ShouldRepeat();
        };
        Assert.False(repeats("{\"userId\":\"u1\"}"));
        // A bare number parses as JSON, so it is not repeated.
        Assert.False(repeats("401"));
        Assert.True(repeats("<html>Bad gateway</html>"));
        Assert.True(repeats("{\"userId\":"));
        // Whitespace alone is not JSON, so it is repeated.
        Assert.True(repeats("  "));

        var user = new JMUser("{\"userId\":\"u1\"}");
        Assert.Equal("u1", user.userId);
        // A profile object is made even when the JSON holds only the user id.
        Assert.NotNull(user.profile);
        Assert.ThrowsAny<JsonException>(() => new JMUser("{\"userId\":"));

        // A stored profile whose item list is text: the user is not made.
        var named = new UPUser("u2");
        named.Profile.Name = "Tester";
        string good = ProfileDeserializer.GetInstance().Serialize2JSON(named);
        Assert.Equal("u2", ProfileDeserializer.GetInstance().DeserializeUserFromJSON(good).UserId);
        var broken = Newtonsoft.Json.Linq.JObject.Parse(good);
        // With the items array replaced by a string, deserialising from the object returns null
        // instead of throwing.
        broken["profile"]["items"] = "none";
        Assert.Null(ProfileDeserializer.GetInstance().DeserializeUserFromObject(broken));
    }

    [Fact]
    public void EverySettingTheCodeReadsIsShipped_AndAMissingOneIsNull()
    {
        // Each row gives the resource path first, then the keys that must have a non-empty value.
        var wanted = new[]
        {
            new[] { "_Configs/server", "timeout", "play_server_pool", "apache_server_ssl_pool", "android_apache_server_pool", "fb_wall_images_path", "android_bundle_storage_path" },
            new[] { "_Configs/facebook", "app_id", "fb_url", "fb_redirect" },
            new[] { "_Configs/google_stats", "tracking_id", "protocol_version", "server_url" },
            new[] { "_Configs/rest_del", "script_path" },
            new[] { "_Configs/ssad", "app_priv_key" },
        };
        foreach (var file in wanted)
        {
            var reader = new ConfigReader(file[0]);
            for (int i = 1; i < file.Length; i++) Assert.False(string.IsNullOrEmpty(reader.GetValue(file[i])), file[0] + ": " + file[i]);
            // An absent key gives null rather than an empty string.
            Assert.Null(reader.GetValue("no_such_key"));
        }
        // The server timeout must parse as a positive whole number.
        Assert.True(int.Parse(new ConfigReader("_Configs/server").GetValue("timeout")) > 0);
    }

    [Fact]
    public void ATranslationTakesItsArguments_AndAMissingKeyShowsItself()
    {
        // 2.5 lb is shown as 2 lb 8 oz, since half a pound is 8 of its 16 ounces.
        Assert.Equal("2 lb 8 oz", iGUISocialFishingHelper.FormatWeightString(2.5f));
        // A key with no translation comes back unchanged, even when arguments are given.
        Assert.Equal("IDS_NO_SUCH_TEXT", Localization.Translate("IDS_NO_SUCH_TEXT", 1));
        // Without arguments the text is given as written.
        Assert.Equal("{0} lb {1} oz", Localization.Translate("IDS_FISH_WEIGHT"));
    }

    [Fact]
    public void OnceTheServerTimeIsSetTheGameClockRunsFromIt()
    {
        try
        {
            // The blinking timer shows its colon on even seconds of the game clock.
            MainTimer.InitTimer(new DateTime(2020, 1, 1, 12, 0, 0));
            // 125 seconds is 2 minutes 5 seconds; at second 0 the separator is a colon, and at
            // second 1 below it is a space.
            Assert.Equal("2:05", iGUISocialFishingHelper.FormTimeStringWithDots(125, true));
            // Now starts from the set time and has moved less than half a second.
            Assert.Equal(new DateTime(2020, 1, 1, 12, 0, 0), MainTimer.Now, TimeSpan.FromSeconds(0.5));
            MainTimer.InitTimer(new DateTime(2020, 1, 1, 12, 0, 1));
            Assert.Equal("2 05", iGUISocialFishingHelper.FormTimeStringWithDots(125, true));
            var before = MainTimer.Now;
            System.Threading.Thread.Sleep(50);
            // After being set, the clock advances in real time.
            Assert.True(MainTimer.Now > before);
        }
        finally
        {
            MainTimer.InitTimer(DateTime.Now);
        }
    }
}
