/*
 * Holds a player's profile in the 1.2 save format and builds it in one of four ways: empty, copied
 * from another 1.2 profile, upgraded from a 1.1 profile, or parsed from a Newtonsoft JObject. The
 * copy and upgrade constructors make new lists but share nested objects and list elements with
 * their source, so the two profiles are not fully independent. The JSON constructor reads each key
 * through JsonClassHelper and turns JSON arrays into lists through ContainerHelper. The upgrade
 * path is the only one that does not carry the four rate_me values over from its input; it sets
 * each to 5. Every constructor except the empty one asserts that the name is neither null nor
 * empty once it is set.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using JsonCSharpClassGenerator;
using SocialFishing.UserProfile.JSONModel;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel_1_2
{    
    /// <summary>
    /// Plain data holder with public fields; the four constructors differ only in where the values
    /// come from and in how deeply they copy them.
    /// </summary>
    public class JMProfile_1_2 
    {
        /// <summary>
        /// Filled from the source profile or from the "format_version" key; no constructor here
        /// sets it to a 1.2-specific value.
        /// </summary>
        public string format_version;
        public string timestamp;
        public string name;
        public int level;
        public int attraction;
        public int experience;
        public int reputation;
        public int money;
        public int coins;
        /// <summary>
        /// Kept as a raw string, like the other time-like fields, so no parsing or format checks
        /// happen in this class.
        /// </summary>
        public string lastVisited;
        public int visitedDaysInRow;
        public string lastPlant;
        public string lastClient;
        /// <summary>
        /// Stored as text exactly as it was read or copied; turning it into a time value is left to
        /// callers.
        /// </summary>
        public string last_friend_action_time;
        /// <summary>
        /// Energy and stamina share the JMEnergy type but are separate instances when built by the
        /// empty constructor.
        /// </summary>
        public JMEnergy energy;
        public JMEnergy stamina;
        public List<JMFish> fishes;
        public List<JMLargeStockOfFishes> fishes_stock;
        public List<JMLoot> loots;
        public List<JMItem> items;
        public List<string> sponsors;
        public List<JMFriend> friends;
        public List<JMFriendRequest> friend_requests;
        public JMField field;
        public List<JMLake> lakes;
        public List<JMFishingLocation> locations;
        public JMEquippedItems equipped;
        public List<JMClient> clients;
        public JMStats stats;
        public List<JMLastTournament> last_tournaments;
        public List<JMTournament> tournaments;
        public List<JMQuest> quests;
        public List<JMQuestCompleted> quests_completed;
        public List<string> app_versions;
        /// <summary>
        /// One threshold per platform; in the default constructor these stay 0, the upgrade path
        /// sets them to 5, and the copy and JSON paths take them from the input.
        /// </summary>
        public int rate_me_next_level_fb;
        public int rate_me_next_level_android;
        public int rate_me_next_level_ios;
        public int rate_me_next_level_amazon;
        
        /// <summary>
        /// Gives every list and nested object a non-null empty instance so callers can add entries
        /// right away. Strings are left null and integers 0, and the name assert is not run here,
        /// so an empty profile has no name.
        /// </summary>
        public JMProfile_1_2()
        {
            fishes = new List<JMFish>();
            fishes_stock = new List<JMLargeStockOfFishes>();
            loots = new List<JMLoot>();
            friends = new List<JMFriend>();
            friend_requests = new List<JMFriendRequest>();
            sponsors = new List<string>();
            energy = new JMEnergy();
            stamina = new JMEnergy();
            field = new JMField();
            lakes = new List<JMLake>();
            locations = new List<JMFishingLocation>();
            items = new List<JMItem>();
            clients = new List<JMClient>();
            equipped = new JMEquippedItems();
            stats = new JMStats();
            last_tournaments = new List<JMLastTournament>();
            tournaments = new List<JMTournament>();
            quests = new List<JMQuest>();
            quests_completed = new List<JMQuestCompleted>();
            app_versions = new List<string>();
        }
        /// <summary>
        /// Copies a 1.2 profile. Lists are new List instances holding the same element references,
        /// so adding or removing entries in one profile does not affect the other, but changing a
        /// shared element does. Passing a profile with a null list makes the List constructor throw
        /// ArgumentNullException.
        /// </summary>
        public JMProfile_1_2(JMProfile_1_2 profile)
        {
            // String.Clone returns the same instance, which is harmless because strings are
            // immutable; the null check avoids calling Clone on a null reference.
            format_version = (profile.format_version != null)
                ? (string)profile.format_version.Clone()
                : null;
            timestamp = (profile.timestamp != null)
                ? (string)profile.timestamp.Clone()
                : null;
            name = (profile.name != null)
                ? (string)profile.name.Clone()
                : null;
            // Runs after name is copied, so a source profile with a null or empty name trips the
            // assert here before any other field is copied.
            Debug.Assert(name != null && name.Equals(string.Empty) == false, "User name must not be empty!");
            level = profile.level;
            attraction = profile.attraction;
            experience = profile.experience;
            reputation = profile.reputation;
            money = profile.money;
            coins = profile.coins;
            lastVisited = (profile.lastVisited != null)
                ? (string)profile.lastVisited.Clone()
                : null;
            visitedDaysInRow = profile.visitedDaysInRow;
            lastPlant = (profile.lastPlant != null)
                ? (string)profile.lastPlant.Clone()
                : null;
            lastClient = (profile.lastClient != null)
                ? (string)profile.lastClient.Clone()
                : null;
            last_friend_action_time = (profile.last_friend_action_time != null)
                ? (string)profile.last_friend_action_time.Clone()
                : null;
            // Nested objects are assigned by reference, not duplicated: energy, stamina, field,
            // stats and equipped are the same instances in both profiles, and a change made
            // through one profile is seen through the other.
            energy = profile.energy;
            stamina = profile.stamina;
            // Copies element references only; the JMFish objects themselves are shared with the
            // source list.
            fishes = new List<JMFish>(profile.fishes);
            field = profile.field;
            stats = profile.stats;
            equipped = profile.equipped;
            fishes_stock = new List<JMLargeStockOfFishes>(profile.fishes_stock);
            loots = new List<JMLoot>(profile.loots);
            items = new List<JMItem>(profile.items);
            // Sponsors are plain strings, so this copy is effectively independent even though
            // elements are shared.
            sponsors = new List<string>(profile.sponsors);
            friends = new List<JMFriend>(profile.friends);
            friend_requests = new List<JMFriendRequest>(profile.friend_requests);
            lakes = new List<JMLake>(profile.lakes);
            locations = new List<JMFishingLocation>(profile.locations);
            clients = new List<JMClient>(profile.clients);
            last_tournaments = new List<JMLastTournament>(profile.last_tournaments);
            tournaments = new List<JMTournament>(profile.tournaments);
            quests = new List<JMQuest>(profile.quests);
            quests_completed = new List<JMQuestCompleted>(profile.quests_completed);
            app_versions = new List<string>(profile.app_versions);

            // Unlike the upgrade path, the copy keeps the source's thresholds, including any 0
            // values left by the default constructor.
            this.rate_me_next_level_fb = profile.rate_me_next_level_fb;
            this.rate_me_next_level_android = profile.rate_me_next_level_android;
            this.rate_me_next_level_ios = profile.rate_me_next_level_ios;
            this.rate_me_next_level_amazon = profile.rate_me_next_level_amazon;
        }
        /// <summary>
        /// Upgrades a 1.1 profile field by field, using the same shallow-copy rules as the 1.2 copy
        /// constructor: strings and scalars are copied, lists are re-created, and nested objects
        /// are shared.
        /// </summary>
        public JMProfile_1_2(JSONModel_1_1.JMProfile_1_1 profile)
        {
            // format_version is copied unchanged from the 1.1 source; nothing here rewrites it.
            format_version = (profile.format_version != null)
                ? (string)profile.format_version.Clone()
                : null;
            timestamp = (profile.timestamp != null)
                ? (string)profile.timestamp.Clone()
                : null;
            name = (profile.name != null)
                ? (string)profile.name.Clone()
                : null;
            Debug.Assert(name != null && name.Equals(string.Empty) == false, "User name must not be empty!");
            level = profile.level;
            attraction = profile.attraction;
            experience = profile.experience;
            reputation = profile.reputation;
            money = profile.money;
            coins = profile.coins;
            lastVisited = (profile.lastVisited != null)
                ? (string)profile.lastVisited.Clone()
                : null;
            visitedDaysInRow = profile.visitedDaysInRow;
            lastPlant = (profile.lastPlant != null)
                ? (string)profile.lastPlant.Clone()
                : null;
            lastClient = (profile.lastClient != null)
                ? (string)profile.lastClient.Clone()
                : null;
            last_friend_action_time = (profile.last_friend_action_time != null)
                ? (string)profile.last_friend_action_time.Clone()
                : null;
            // As in the copy constructor, these nested objects stay shared with the 1.1 profile,
            // so changing the upgraded profile's energy or stats also changes the source's.
            energy = profile.energy;
            stamina = profile.stamina;
            fishes = new List<JMFish>(profile.fishes);
            field = profile.field;
            stats = profile.stats;
            equipped = profile.equipped;
            fishes_stock = new List<JMLargeStockOfFishes>(profile.fishes_stock);
            loots = new List<JMLoot>(profile.loots);
            items = new List<JMItem>(profile.items);
            sponsors = new List<string>(profile.sponsors);
            friends = new List<JMFriend>(profile.friends);
            friend_requests = new List<JMFriendRequest>(profile.friend_requests);
            lakes = new List<JMLake>(profile.lakes);
            locations = new List<JMFishingLocation>(profile.locations);
            clients = new List<JMClient>(profile.clients);
            last_tournaments = new List<JMLastTournament>(profile.last_tournaments);
            tournaments = new List<JMTournament>(profile.tournaments);
            quests = new List<JMQuest>(profile.quests);
            quests_completed = new List<JMQuestCompleted>(profile.quests_completed);
            // A null list in the 1.1 profile makes this List constructor throw
            // ArgumentNullException, so the source must be fully populated.
            app_versions = new List<string>(profile.app_versions);

            // These four values are not read from the 1.1 profile; every upgraded profile starts
            // with a threshold of 5 on each platform.
            rate_me_next_level_fb = 5;
            rate_me_next_level_android = 5;
            rate_me_next_level_ios = 5;
            rate_me_next_level_amazon = 5;
        }
        /// <summary>
        /// Builds the profile from parsed JSON by key name. Scalars go through
        /// GetJToken&lt;JValue&gt; and ReadString or ReadInteger, nested objects through
        /// GetJToken&lt;JObject&gt; and ReadStronglyTypedObject, and arrays through
        /// GetJToken&lt;JArray&gt; and ReadArray. Which values appear for missing keys or
        /// mismatched token types depends on those helpers.
        /// </summary>
        public JMProfile_1_2(JObject obj)
        {
            // Key strings must match the JSON field names exactly, including the mixed naming
            // styles such as "lastVisited" next to "last_friend_action_time".
            format_version = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "format_version"));
            timestamp = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "timestamp"));
            name = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "name"));
            // Placed right after name is read, so a profile missing its name trips the assert
            // before the rest of the object is parsed.
            Debug.Assert(name != null && name.Equals(string.Empty) == false, "User name must not be empty!");
            level = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "level"));
            attraction = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "attraction"));
            experience = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "experience"));
            reputation = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "reputation"));
            money = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "money"));
            coins = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "coins"));
            lastVisited = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "lastVisited"));
            visitedDaysInRow = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "visitedDaysInRow"));
            lastPlant = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "lastPlant"));
            lastClient = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "lastClient"));
            last_friend_action_time = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "last_friend_action_time"));
            // Both keys are read as JMEnergy through the same generic reader, each from its own
            // sub-object.
            energy = JsonClassHelper.ReadStronglyTypedObject<JMEnergy>(JsonClassHelper.GetJToken<JObject>(obj, "energy"));
            stamina = JsonClassHelper.ReadStronglyTypedObject<JMEnergy>(JsonClassHelper.GetJToken<JObject>(obj, "stamina"));
            // Each array is read into a typed array and then wrapped in a List.
            fishes = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMFish>(JsonClassHelper.GetJToken<JArray>(obj, "fishes"), JsonClassHelper.ReadStronglyTypedObject<JMFish>, typeof(JMFish[])));
            fishes_stock = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMLargeStockOfFishes>(JsonClassHelper.GetJToken<JArray>(obj, "fishes_stock"), JsonClassHelper.ReadStronglyTypedObject<JMLargeStockOfFishes>, typeof(JMLargeStockOfFishes[])));
            loots = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMLoot>(JsonClassHelper.GetJToken<JArray>(obj, "loots"), JsonClassHelper.ReadStronglyTypedObject<JMLoot>, typeof(JMLoot[])));
            items = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMItem>(JsonClassHelper.GetJToken<JArray>(obj, "items"), JsonClassHelper.ReadStronglyTypedObject<JMItem>, typeof(JMItem[])));
            // Sponsors hold plain strings, so ReadString is passed as the element reader instead
            // of ReadStronglyTypedObject, and string[] is the array type.
            sponsors = ContainerHelper.CreateList(JsonClassHelper.ReadArray<string>(JsonClassHelper.GetJToken<JArray>(obj, "sponsors"), JsonClassHelper.ReadString, typeof(string[])));
            friends = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMFriend>(JsonClassHelper.GetJToken<JArray>(obj, "friends"), JsonClassHelper.ReadStronglyTypedObject<JMFriend>, typeof(JMFriend[])));
            friend_requests = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMFriendRequest>(JsonClassHelper.GetJToken<JArray>(obj, "friend_requests"), JsonClassHelper.ReadStronglyTypedObject<JMFriendRequest>, typeof(JMFriendRequest[])));
            // Stats, field and equipped are single objects rather than arrays, so they skip
            // ReadArray and ContainerHelper.
            stats = JsonClassHelper.ReadStronglyTypedObject<JMStats>(JsonClassHelper.GetJToken<JObject>(obj, "stats"));
            field = JsonClassHelper.ReadStronglyTypedObject<JMField>(JsonClassHelper.GetJToken<JObject>(obj, "field"));
            lakes = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMLake>(JsonClassHelper.GetJToken<JArray>(obj, "lakes"), JsonClassHelper.ReadStronglyTypedObject<JMLake>, typeof(JMLake[])));
            locations = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMFishingLocation>(JsonClassHelper.GetJToken<JArray>(obj, "locations"), JsonClassHelper.ReadStronglyTypedObject<JMFishingLocation>, typeof(JMFishingLocation[])));
            equipped = JsonClassHelper.ReadStronglyTypedObject<JMEquippedItems>(JsonClassHelper.GetJToken<JObject>(obj, "equipped"));
            clients = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMClient>(JsonClassHelper.GetJToken<JArray>(obj, "clients"), JsonClassHelper.ReadStronglyTypedObject<JMClient>, typeof(JMClient[])));
            last_tournaments = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMLastTournament>(JsonClassHelper.GetJToken<JArray>(obj, "last_tournaments"), JsonClassHelper.ReadStronglyTypedObject<JMLastTournament>, typeof(JMLastTournament[])));
            tournaments = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMTournament>(JsonClassHelper.GetJToken<JArray>(obj, "tournaments"), JsonClassHelper.ReadStronglyTypedObject<JMTournament>, typeof(JMTournament[])));
            quests = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMQuest>(JsonClassHelper.GetJToken<JArray>(obj, "quests"), JsonClassHelper.ReadStronglyTypedObject<JMQuest>, typeof(JMQuest[])));
            quests_completed = ContainerHelper.CreateList(JsonClassHelper.ReadArray<JMQuestCompleted>(JsonClassHelper.GetJToken<JArray>(obj, "quests_completed"), JsonClassHelper.ReadStronglyTypedObject<JMQuestCompleted>, typeof(JMQuestCompleted[])));
            // app_versions is read the same way as sponsors, as a list of strings.
            app_versions = ContainerHelper.CreateList(JsonClassHelper.ReadArray<string>(JsonClassHelper.GetJToken<JArray>(obj, "app_versions"), JsonClassHelper.ReadString, typeof(string[])));

            // The thresholds come straight from the JSON here, unlike the 1.1 upgrade, which fixes
            // them at 5.
            rate_me_next_level_fb = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "rate_me_next_level_fb"));
            rate_me_next_level_android = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "rate_me_next_level_android"));
            rate_me_next_level_ios = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "rate_me_next_level_ios"));
            rate_me_next_level_amazon = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "rate_me_next_level_amazon"));
        }


    }

}
