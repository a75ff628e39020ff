/*
 * Loads the game's shipped catalog and checks it against the source code and against the rules the
 * game relies on. Literal ids written in every .cs file under src must resolve, an unlock variant
 * must require all of its terms, every quest condition must be built, and a prize with four
 * rewards must be reported. Asserts swaps a private static delegate for a list's Add method, so
 * failed game asserts become data for the test instead of reaching the game's handler. Only the
 * first test calls Initialize; the others read CatalogManager.Shared directly, so they need a
 * catalog already loaded in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using Xunit;

/// <summary>The shipped catalog through CatalogManager.Initialize and the rules the jobs rest on.</summary>
public class CatalogTests
{
    /// <summary>Runs the action and gives the failed asserts it raised, which reach no other listener
    /// (the game's handler would latch the process into its bug report scene).</summary>
    internal static List<string> Asserts(Action action)
    {
        var failed = new List<string>();
        // AssertFailed is replaced as a whole, so during the action the list is the only listener.
        var listeners = typeof(IxleNor.Debug).GetField("AssertFailed", BindingFlags.NonPublic | BindingFlags.Static);
        object saved = listeners.GetValue(null);
        listeners.SetValue(null, (Action<string>)failed.Add);
        // The finally restores the saved delegate even when the action throws, and the exception
        // still reaches the caller.
        try { action(); }
        finally { listeners.SetValue(null, saved); }
        return failed;
    }

    /// <summary>
    /// Requires the tests to run below a folder that holds src/Game.csproj; the source text is
    /// built by walking up from the test binaries to that folder and joining every .cs file below
    /// src with newlines.
    /// </summary>
    static string SourceText()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj"))) dir = dir.Parent;
        return string.Join("\n", Directory.GetFiles(Path.Combine(dir.FullName, "src"), "*.cs", SearchOption.AllDirectories).Select(File.ReadAllText));
    }

    [Fact]
    public void TheStartsCatalogStepLoadsTheShippedFile_EveryReferenceResolvesAndEveryIdTheCodeNamesIsThere()
    {
        // Loading must raise no failed assert at all, not merely finish without throwing.
        Assert.Empty(Asserts(() => CatalogManager.Initialize("_Catalog/Catalog")));
        var catalog = CatalogManager.Shared;
        Assert.All(catalog.TournamentsManager.GetAllTournaments(), t => Assert.NotNull(t.FishingLocation));
        Assert.All(catalog.InventoryManager.GetAllItems(), i => Assert.NotNull(i.UnlockConditionVariants));

        // Every id written in the code: CatalogManager.Shared.X.GetY("id") calls, and the prefixed ids held in constants.
        string source = SourceText();
        var missing = new List<string>();
        // For example, CatalogManager.Shared.InventoryManager.GetItem("inv.x") yields the groups
        // InventoryManager, GetItem and inv.x; only calls whose single argument is a string
        // literal match.
        foreach (Match m in Regex.Matches(source, @"CatalogManager\.Shared\.(\w+)\.(Get\w+)\(""([^""]+)""\)"))
        {
            object manager = catalog.GetType().GetProperty(m.Groups[1].Value).GetValue(catalog);
            object found = null;
            // The overload taking one string is called by reflection; a throwing getter is
            // swallowed and leaves found null, and an id that returns an object but raises a
            // failed assert is still counted as missing.
            var errors = Asserts(() => { try { found = manager.GetType().GetMethod(m.Groups[2].Value, new[] { typeof(string) }).Invoke(manager, new object[] { m.Groups[3].Value }); } catch (TargetInvocationException) { } });
            if (found == null || errors.Count > 0) missing.Add(m.Value);
        }
        // Each prefix maps to the manager that resolves it, so a literal "lake.bigLake" is looked
        // up with GetLake("lake.bigLake"); a prefix missing from this map throws
        // KeyNotFoundException, and the id is then counted as missing.
        var byPrefix = new Dictionary<string, Func<string, object>>
        {
            { "const", id => catalog.ConstantsManager.GetConstant(id) },
            { "post", id => catalog.PostTemplatesManager.GetPostTemplate(id) },
            { "building", id => catalog.BuildingManager.GetBuilding(id) },
            { "sponsor", id => catalog.SponsorsManager.GetSponsor(id) },
            { "lake", id => catalog.PlayerSiteManager.GetLake(id) },
            { "location", id => catalog.FishingLocationsManager.GetFishingLocation(id) },
            { "locationFeature", id => catalog.FishingLocationFeaturesManager.GetFishingLocationFeature(id) },
            { "quest", id => catalog.QuestsCatalogManager.GetQuest(id) },
        };
        // Because \w excludes dots, only two-part literals match: "quest.q1" matches, but
        // "quest.a.b" does not, and neither does any inv. id.
        foreach (Match m in Regex.Matches(source, @"""(const|post|building|sponsor|lake|location|locationFeature|quest)\.(\w+)"""))
        {
            string id = m.Groups[1].Value + "." + m.Groups[2].Value;
            try { if (byPrefix[m.Groups[1].Value](id) == null) missing.Add(id); }
            catch (KeyNotFoundException) { missing.Add(id); }
        }
        // Distinct lists an id written many times only once.
        Assert.Empty(missing.Distinct());
    }

    [Fact]
    public void AnUnlockVariantHoldsOnlyWhenEveryTermHolds()
    {
        var reel = CatalogManager.Shared.InventoryManager.GetItem("inv.reel.uLightSponsorStandard");
        var profile = new UPUser("catalog-test").Profile;
        // check builds a new result on each call, so every assert sees the profile as it is at
        // that moment: level 2 alone fails, and adding sponsor.sponsor1 makes the variant hold.
        Func<UnlockConditionCheckingResult> check = () => new UnlockConditionCheckingResult(reel.UnlockConditionVariants.ConditionVariants[0], profile);

        Assert.Equal(1, profile.Level);
        Assert.False(check().Result);
        Assert.Equal(2, check().Terms.Count);
        profile.Level = 2;
        Assert.False(check().Result);
        profile.Sponsors.AddObject(CatalogManager.Shared.SponsorsManager.GetSponsor("sponsor.sponsor1"));
        Assert.True(check().Result);
    }

    [Fact]
    public void EveryQuestConditionIsBuilt_ItemsAreFoundByIdAcrossAllKinds_AndAPrizeOfFourRewardsIsReported()
    {
        var catalog = CatalogManager.Shared;
        foreach (var quest in catalog.QuestsCatalogManager.GetAllQuests())
            for (int i = 0; i < quest.Conditions.Length; i++)
            {
                Assert.NotNull(quest.Conditions[i]);
                Assert.NotNull(quest.Conditions[i].Id);
                Assert.NotNull(quest.Conditions[i].Description);
            }

        var items = catalog.InventoryManager.GetAllItems();
        // Twelve distinct item classes must appear; GetItem must give back the very same instance
        // for each ID of any kind, and null for an unknown id.
        Assert.Equal(12, items.Select(i => i.GetType()).Distinct().Count());
        Assert.All(items, i => Assert.Same(i, catalog.InventoryManager.GetItem(i.ID)));
        Assert.Null(catalog.InventoryManager.GetItem("inv.none"));

        // A copy of a shipped tournament whose first prize pays coins, money, reputation and experience.
        var serializer = new XmlSerializer(typeof(SocialFishing.Catalog.XMLModel.Tournament));
        // Serializing and then deserializing with XmlSerializer gives a deep copy, so the rewards
        // set below leave the catalog's own tournament unchanged.
        var text = new StringWriter();
        serializer.Serialize(text, catalog.TournamentsManager.GetAllTournaments()[0].XmlModel);
        var xml = (SocialFishing.Catalog.XMLModel.Tournament)serializer.Deserialize(new StringReader(text.ToString()));
        var prize = xml.Rewards.Reward[0];
        // Paying four kinds of reward at first place makes that place's reward count 4.
        prize.Coins = prize.Money = prize.Reputation = prize.Expirience = 1;
        // The copy is built as a new Tournament outside the catalog, and SetCrossReferences
        // reports the count through a failed assert whose text begins as matched below.
        var errors = Asserts(() => new Tournament(xml).SetCrossReferences());
        Assert.Contains(errors, e => e.StartsWith("Rewards count for " + xml.Name + " at 0 place is "));
    }
}
