/*
 * Holds a player's saved game profile as public fields, including counters, currencies, friends,
 * inventory lists, quests, tournaments and settings, and builds it in four ways. The default
 * constructor gives an empty profile with every list and nested object created. One copy
 * constructor copies another JMProfile, and another converts a JMProfile_1_3, filling the fields
 * that type doesn't supply with empty lists or zeros. The JObject constructor reads each field
 * from a Newtonsoft JSON object by key through JsonClassHelper. For keys that may be absent it
 * substitutes defaults, some of which are computed from lists it has already read.
 * ReadMaybeObscuredInteger serves only that JSON path and lets the counter fields accept integers
 * stored as another JSON type.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using JsonCSharpClassGenerator;
using IxleNor;
using CodeStage.AntiCheat.ObscuredTypes;

namespace SocialFishing.UserProfile.JSONModel
{
    public class JMProfile
    {
        /// <summary>
        /// format_version and timestamp are kept as raw text. The default constructor leaves them
        /// null, and every other constructor carries them over from its source.
        /// </summary>
        public string           format_version;
        public string           timestamp;
        /// <summary>
        /// The JMProfile_1_3 constructor never assigns this field, so it stays null there. The
        /// JObject constructor also leaves it null when the key is absent.
        /// </summary>
        public string           last_device_id; // ? may be null

        public string           name;
        /// <summary>
        /// The counter and currency fields are ObscuredInt. The copy constructors assign them
        /// straight across, and the JObject constructor fills them through
        /// ReadMaybeObscuredInteger.
        /// </summary>
        public ObscuredInt      level;
        public ObscuredInt      attraction;

        public ObscuredInt      experience;
        public ObscuredInt      reputation;
        public ObscuredInt      money;
        public ObscuredInt      coins;
        public string           lastVisited;
        public ObscuredInt      visitedDaysInRow;

        public string           lastPlant;
        public string           lastClient;
        public string           last_friend_action_time;
        /// <summary>
        /// energy and stamina share the JMEnergy type. The default constructor creates a separate
        /// instance for each, so changing one does not touch the other.
        /// </summary>
        public JMEnergy         energy;
        public JMEnergy         stamina; // stamina energy
        public List<JMFish>     fishes;
        public List<JMLargeStockOfFishes> fishes_stock;
        public List<JMLoot>     loots;
        public List<JMItem>     items;
        public List<string>     sponsors;

        public List<JMFriend>   friends;
        public List<JMFriendRequest> friend_requests; // ? never null
        public JMField          field;
        public List<JMLake>     lakes;
        public List<JMFishingLocation> locations;

        public JMEquippedItems  equipped;
        public List<JMClient>   clients;
        public JMStats          stats;
        public List<JMLastTournament> last_tournaments;
        public List<JMTournament> tournaments; // ? never null

        public List<JMQuest> quests;
        public List<JMQuestCompleted> quests_completed;
        public List<JMMyRecordsTable> my_records; // was missing in ver 1.3
        public List<string> completed_fb_transactions; // was missing in ver 1.3
        public List<string> app_versions; // previous versions of app
        public int rate_me_next_level_fb; // user must be rewarded for rate, when rate_me_next_level_fb = level
        public int rate_me_next_level_android; // user must be rewarded for rate, when rate_me_next_level_android = level
        public int rate_me_next_level_ios; // user must be rewarded for rate, when rate_me_next_level_ios = level
        public int rate_me_next_level_amazon; // user must be rewarded for rate, when rate_me_next_level_amazon = level
        public string gender; // gender from Facebook. Can be null
        public string birthday; // "MM/dd/yyyy" birthday from Facebook. Can be null
        public string creation_date; // "yyyy-MM-dd" UTC date when user profile have been created. Can be null

        public string age_range; // age range from Facebook. Can be null
        public int shiners_bought; // to prevent frauds. This variable only grows
        public int max_friends_count; // to prevent frauds. Max known friends count
        public int max_pending_friends_count; // to prevent frauds. Max known friend requests count
        public int max_total_friends_count; // to prevent frauds. Max known friends and friend requests count total

        public string country; // user`s country. Can be null
        public string unlim_stamina_end_date; // "2014-06-11T11:28:39Z" UTC date
        public string unlim_energy_end_date; // "2014-06-11T11:28:39Z" UTC date

        /// <summary>
        /// Creates every list and nested object up front so callers can add to them without null
        /// checks. The string fields stay null, the int fields stay 0, and the ObscuredInt fields
        /// keep their default value.
        /// </summary>
        public JMProfile()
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
            my_records = new List<JMMyRecordsTable>();
            completed_fb_transactions = new List<string>();
            app_versions = new List<string>();
        }

        /// <summary>
        /// Every list field of profile must be non-null, because new List&lt;T&gt;(null) throws
        /// ArgumentNullException. Each list is rebuilt as a new List, so adding or removing entries
        /// on the copy leaves the source's lists unchanged. The list elements themselves are the
        /// same references in both profiles.
        /// </summary>
        public JMProfile(JMProfile profile)
        {
            format_version =  profile.format_version != null ? (string)profile.format_version.Clone() : null;
            timestamp =  profile.timestamp != null ? (string)profile.timestamp.Clone() : null;
            last_device_id =  profile.last_device_id != null ? (string)profile.last_device_id.Clone() : null;

            name =  profile.name != null ? (string)profile.name.Clone() : null;
            // Checks that the copied name is neither null nor empty. An empty or missing name in
            // the source fails here.
            Debug.Assert (name != null && !name.Equals (string.Empty), "User name must not be empty!");
            level = profile.level;
            attraction = profile.attraction;
            experience = profile.experience;
            reputation = profile.reputation;
            money = profile.money;
            coins = profile.coins;
            lastVisited =  profile.lastVisited != null ? (string)profile.lastVisited.Clone() : null;
            visitedDaysInRow = profile.visitedDaysInRow;

            lastPlant =  profile.lastPlant != null ? (string)profile.lastPlant.Clone() : null;
            lastClient =  profile.lastClient != null ? (string)profile.lastClient.Clone() : null;
            last_friend_action_time =  profile.last_friend_action_time != null ? (string)profile.last_friend_action_time.Clone() : null;
            // energy, stamina, field, stats and equipped are assigned directly instead of being
            // rebuilt like the lists below.
            energy = profile.energy;
            stamina = profile.stamina;
            // List<T>'s copy constructor copies element references only, so a JMFish changed
            // through one profile is seen through the other.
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
            my_records = new List<JMMyRecordsTable>(profile.my_records);
            completed_fb_transactions = new List<string>(profile.completed_fb_transactions);
            app_versions = new List<string>(profile.app_versions);
            rate_me_next_level_fb = profile.rate_me_next_level_fb;
            rate_me_next_level_android = profile.rate_me_next_level_android;
            rate_me_next_level_ios = profile.rate_me_next_level_ios;
            rate_me_next_level_amazon = profile.rate_me_next_level_amazon;
            gender =  profile.gender != null ? (string)profile.gender.Clone() : null;
            birthday =  profile.birthday != null ? (string)profile.birthday.Clone() : null;
            creation_date =  profile.creation_date != null ? (string)profile.creation_date.Clone() : null;
            age_range = profile.age_range != null ? (string)profile.age_range.Clone() : null;
            shiners_bought = profile.shiners_bought;
            max_friends_count = profile.max_friends_count;
            max_pending_friends_count = profile.max_pending_friends_count;
            max_total_friends_count = profile.max_total_friends_count;
            country = profile.country != null ? (string)profile.country.Clone() : null;
            unlim_stamina_end_date = profile.unlim_stamina_end_date != null ? (string)profile.unlim_stamina_end_date.Clone() : null;
            unlim_energy_end_date = profile.unlim_energy_end_date != null ? (string)profile.unlim_energy_end_date.Clone() : null;
        }

        /// <summary>
        /// Builds a current profile from a JMProfile_1_3. It copies the fields both types share
        /// under the same names and uses the same list rebuilding as the copy constructor, so the
        /// source's lists must also be non-null.
        /// </summary>
        public JMProfile(SocialFishing.UserProfile.JSONModel_1_3.JMProfile_1_3 profile)
        {
            format_version =  profile.format_version != null ? (string)profile.format_version.Clone() : null;
            timestamp =  profile.timestamp != null ? (string)profile.timestamp.Clone() : null;

            name =  profile.name != null ? (string)profile.name.Clone() : null;
            // Same name check as the other constructors: the converted profile must have a
            // non-empty name.
            Debug.Assert (name != null && !name.Equals (string.Empty), "User name must not be empty!");
            level = profile.level;
            attraction = profile.attraction;
            experience = profile.experience;
            reputation = profile.reputation;
            money = profile.money;
            coins = profile.coins;
            lastVisited =  profile.lastVisited != null ? (string)profile.lastVisited.Clone() : null;
            visitedDaysInRow = profile.visitedDaysInRow;

            lastPlant =  profile.lastPlant != null ? (string)profile.lastPlant.Clone() : null;
            lastClient =  profile.lastClient != null ? (string)profile.lastClient.Clone() : null;
            last_friend_action_time =  profile.last_friend_action_time != null ? (string)profile.last_friend_action_time.Clone() : null;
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
            // my_records and completed_fb_transactions are not taken from the source; they start
            // as empty lists.
            my_records = new List<JMMyRecordsTable>();
            completed_fb_transactions = new List<string>();
            // last_device_id, gender, birthday, creation_date, age_range, country and the two
            // unlimited end dates are never assigned in this constructor, so they remain null.
            app_versions = new List<string>(profile.app_versions);
            rate_me_next_level_fb = profile.rate_me_next_level_fb;
            rate_me_next_level_android = profile.rate_me_next_level_android;
            rate_me_next_level_ios = profile.rate_me_next_level_ios;
            rate_me_next_level_amazon = profile.rate_me_next_level_amazon;
            // The four friend counters start at 0 here. The JObject constructor instead falls back
            // to the current friends and friend_requests counts when these keys are absent.
            shiners_bought = 0;
            max_friends_count = 0;
            max_pending_friends_count = 0;
            max_total_friends_count = 0;
        }

		/// <summary>
		/// Reads each field from obj under its exact key name, using GetJToken with the expected
		/// token type (JValue, JObject or JArray). The statements must keep their order, because
		/// the friend-counter fallbacks near the end use the friends and friend_requests lists read
		/// earlier.
		/// </summary>
		public JMProfile ( Newtonsoft.Json.Linq.JObject obj )
		{
			format_version = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"format_version" ) );
			timestamp = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"timestamp" ) );
            // last_device_id is read only when its token exists and is otherwise set to null
            // explicitly.
            var json_obj = JsonClassHelper.GetJToken<JValue>( obj, @"last_device_id" );
            last_device_id = json_obj != null ? JsonClassHelper.ReadString(json_obj) : null;

			name = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"name" ) );
            // The same non-empty name check as the copy constructors, applied to the parsed value.
            Debug.Assert (name != null && !name.Equals (string.Empty), "User name must not be empty!");
			// Counters and currencies go through ReadMaybeObscuredInteger, so a value stored as
			// another type is converted to its integer.
			level = ReadMaybeObscuredInteger( obj, @"level" );
			attraction = ReadMaybeObscuredInteger( obj, @"attraction" );
			experience = ReadMaybeObscuredInteger( obj, @"experience" );
			reputation = ReadMaybeObscuredInteger( obj, @"reputation" );
			money = ReadMaybeObscuredInteger( obj, @"money" );
			coins = ReadMaybeObscuredInteger( obj, @"coins" );
			lastVisited = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"lastVisited" ) );
			visitedDaysInRow = ReadMaybeObscuredInteger( obj, @"visitedDaysInRow" );

			lastPlant = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"lastPlant" ) );
			lastClient = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"lastClient" ) );
			last_friend_action_time = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"last_friend_action_time" ) );
			// Nested objects such as energy and stamina are converted from their JObject token by
			// ReadStronglyTypedObject<T>.
			energy = JsonClassHelper.ReadStronglyTypedObject<JMEnergy>( JsonClassHelper.GetJToken<JObject>( obj, @"energy" ) );
			stamina = JsonClassHelper.ReadStronglyTypedObject<JMEnergy>( JsonClassHelper.GetJToken<JObject>( obj, @"stamina" ) );
			// Every list field follows the same pattern. GetJToken<JArray> fetches the array,
			// ReadArray converts each element with the given ValueReader into a T[], and
			// CreateList turns that array into the List<T> stored in the field.
			fishes = ContainerHelper.CreateList<JMFish>( JsonClassHelper.ReadArray<JMFish>( JsonClassHelper.GetJToken<JArray>( obj, @"fishes" ), new JsonClassHelper.ValueReader<JMFish>( JsonClassHelper.ReadStronglyTypedObject<JMFish> ), typeof(JMFish[]) ) );
            fishes_stock = ContainerHelper.CreateList<JMLargeStockOfFishes>( JsonClassHelper.ReadArray<JMLargeStockOfFishes>( JsonClassHelper.GetJToken<JArray>( obj, @"fishes_stock" ), new JsonClassHelper.ValueReader<JMLargeStockOfFishes>( JsonClassHelper.ReadStronglyTypedObject<JMLargeStockOfFishes> ), typeof(JMLargeStockOfFishes[]) ) );
			loots = ContainerHelper.CreateList<JMLoot>( JsonClassHelper.ReadArray<JMLoot>( JsonClassHelper.GetJToken<JArray>( obj, @"loots" ), new JsonClassHelper.ValueReader<JMLoot>( JsonClassHelper.ReadStronglyTypedObject<JMLoot> ), typeof(JMLoot[]) ) );
			items = ContainerHelper.CreateList<JMItem>( JsonClassHelper.ReadArray<JMItem>( JsonClassHelper.GetJToken<JArray>( obj, @"items" ), new JsonClassHelper.ValueReader<JMItem>( JsonClassHelper.ReadStronglyTypedObject<JMItem> ), typeof(JMItem[]) ) );
			// sponsors holds plain strings, so its element reader is ReadString rather than
			// ReadStronglyTypedObject.
			sponsors = ContainerHelper.CreateList<string>( JsonClassHelper.ReadArray<string>( JsonClassHelper.GetJToken<JArray>( obj, @"sponsors" ), new JsonClassHelper.ValueReader<string>( JsonClassHelper.ReadString ), typeof(string[]) ) );

			friends = ContainerHelper.CreateList<JMFriend>( JsonClassHelper.ReadArray<JMFriend>( JsonClassHelper.GetJToken<JArray>( obj, @"friends" ), new JsonClassHelper.ValueReader<JMFriend>( JsonClassHelper.ReadStronglyTypedObject<JMFriend> ), typeof(JMFriend[]) ) );
			friend_requests = ContainerHelper.CreateList<JMFriendRequest>( JsonClassHelper.ReadArray<JMFriendRequest>( JsonClassHelper.GetJToken<JArray>( obj, @"friend_requests" ), new JsonClassHelper.ValueReader<JMFriendRequest>( JsonClassHelper.ReadStronglyTypedObject<JMFriendRequest> ), typeof(JMFriendRequest[]) ) );
			stats = JsonClassHelper.ReadStronglyTypedObject<JMStats>( JsonClassHelper.GetJToken<JObject>( obj, @"stats" ) );
			field = JsonClassHelper.ReadStronglyTypedObject<JMField>( JsonClassHelper.GetJToken<JObject>( obj, @"field" ) );
			lakes = ContainerHelper.CreateList<JMLake>( JsonClassHelper.ReadArray<JMLake>( JsonClassHelper.GetJToken<JArray>( obj, @"lakes" ), new JsonClassHelper.ValueReader<JMLake>( JsonClassHelper.ReadStronglyTypedObject<JMLake> ), typeof(JMLake[]) ) );
			locations = ContainerHelper.CreateList<JMFishingLocation>( JsonClassHelper.ReadArray<JMFishingLocation>( JsonClassHelper.GetJToken<JArray>( obj, @"locations" ), new JsonClassHelper.ValueReader<JMFishingLocation>( JsonClassHelper.ReadStronglyTypedObject<JMFishingLocation> ), typeof(JMFishingLocation[]) ) );
			equipped = JsonClassHelper.ReadStronglyTypedObject<JMEquippedItems>( JsonClassHelper.GetJToken<JObject>( obj, @"equipped" ) );
			clients = ContainerHelper.CreateList<JMClient>( JsonClassHelper.ReadArray<JMClient>( JsonClassHelper.GetJToken<JArray>( obj, @"clients" ), new JsonClassHelper.ValueReader<JMClient>( JsonClassHelper.ReadStronglyTypedObject<JMClient> ), typeof(JMClient[]) ) );
			last_tournaments = ContainerHelper.CreateList<JMLastTournament>( JsonClassHelper.ReadArray<JMLastTournament>( JsonClassHelper.GetJToken<JArray>( obj, @"last_tournaments" ), new JsonClassHelper.ValueReader<JMLastTournament>( JsonClassHelper.ReadStronglyTypedObject<JMLastTournament> ), typeof(JMLastTournament[]) ) );
			tournaments = ContainerHelper.CreateList<JMTournament>( JsonClassHelper.ReadArray<JMTournament>( JsonClassHelper.GetJToken<JArray>( obj, @"tournaments" ), new JsonClassHelper.ValueReader<JMTournament>( JsonClassHelper.ReadStronglyTypedObject<JMTournament> ), typeof(JMTournament[]) ) );
            quests = ContainerHelper.CreateList<JMQuest>( JsonClassHelper.ReadArray<JMQuest>( JsonClassHelper.GetJToken<JArray>( obj, @"quests" ), new JsonClassHelper.ValueReader<JMQuest>( JsonClassHelper.ReadStronglyTypedObject<JMQuest> ), typeof(JMQuest[]) ) );
            quests_completed = ContainerHelper.CreateList<JMQuestCompleted>( JsonClassHelper.ReadArray<JMQuestCompleted>( JsonClassHelper.GetJToken<JArray>( obj, @"quests_completed" ), new JsonClassHelper.ValueReader<JMQuestCompleted>( JsonClassHelper.ReadStronglyTypedObject<JMQuestCompleted> ), typeof(JMQuestCompleted[]) ) );

              //field was absent in long time
            var tempArray = JsonClassHelper.GetJToken<JArray>( obj, @"my_records" );
            // When my_records is absent from the JSON, an empty list is stored instead of calling
            // ReadArray on a null token.
            if ( tempArray != null)
            {
                my_records = ContainerHelper.CreateList<JMMyRecordsTable>( JsonClassHelper.ReadArray<JMMyRecordsTable>( tempArray, new JsonClassHelper.ValueReader<JMMyRecordsTable>( JsonClassHelper.ReadStronglyTypedObject<JMMyRecordsTable> ), typeof(JMMyRecordsTable[]) ) );
            }
            else
                my_records = new List<JMMyRecordsTable>();
            // tempArray is reused for completed_fb_transactions, with the same rule: an absent key
            // gives an empty list.
            tempArray = JsonClassHelper.GetJToken<JArray>( obj, @"completed_fb_transactions" );
            if ( tempArray != null)
            {
                completed_fb_transactions = ContainerHelper.CreateList<string>( JsonClassHelper.ReadArray<string>( tempArray, new JsonClassHelper.ValueReader<string>( JsonClassHelper.ReadString ), typeof(string[]) ) );
            }
            else
                completed_fb_transactions = new List<string>();

            app_versions = ContainerHelper.CreateList<string>( JsonClassHelper.ReadArray<string>( JsonClassHelper.GetJToken<JArray>( obj, @"app_versions" ), new JsonClassHelper.ValueReader<string>( JsonClassHelper.ReadString ), typeof(string[]) ) );
			// The rate_me_next_level fields are plain ints read with ReadInteger, not through
			// ReadMaybeObscuredInteger.
			rate_me_next_level_fb = JsonClassHelper.ReadInteger( JsonClassHelper.GetJToken<JValue>( obj, @"rate_me_next_level_fb" ) );
			rate_me_next_level_android = JsonClassHelper.ReadInteger( JsonClassHelper.GetJToken<JValue>( obj, @"rate_me_next_level_android" ) );
			rate_me_next_level_ios = JsonClassHelper.ReadInteger( JsonClassHelper.GetJToken<JValue>( obj, @"rate_me_next_level_ios" ) );
			rate_me_next_level_amazon = JsonClassHelper.ReadInteger( JsonClassHelper.GetJToken<JValue>( obj, @"rate_me_next_level_amazon" ) );
			gender = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"gender" ) );
			
            // birthday gets the same null-token guard as last_device_id, yielding null when the
            // key is absent.
            json_obj = JsonClassHelper.GetJToken<JValue>( obj, @"birthday" );
            birthday = json_obj != null ? JsonClassHelper.ReadString( json_obj ) : null;

			creation_date = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"creation_date" ) );
			age_range = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"age_range" ) );

            // An absent shiners_bought key starts the counter at 0.
            json_obj = JsonClassHelper.GetJToken<JValue>( obj, @"shiners_bought" );
            shiners_bought = json_obj != null ? JsonClassHelper.ReadInteger( json_obj ) : 0;

            // When a max counter key is absent, the current list sizes are used. For example, with
            // 3 friends, 2 friend requests and none of the three keys present, the fields become
            // 3, 2 and 3 + 2 = 5.
            json_obj = JsonClassHelper.GetJToken<JValue>( obj, @"max_friends_count" );
            max_friends_count = json_obj != null ? JsonClassHelper.ReadInteger( json_obj ) : friends.Count;

            json_obj = JsonClassHelper.GetJToken<JValue>( obj, @"max_pending_friends_count" );
            // Falls back to friend_requests.Count, which the earlier friend_requests read has
            // already filled.
            max_pending_friends_count = json_obj != null ? JsonClassHelper.ReadInteger( json_obj ) : friend_requests.Count;

            json_obj = JsonClassHelper.GetJToken<JValue>( obj, @"max_total_friends_count" );
            // The fallback is the sum of the two list counts, not the sum of the two max fields
            // read above.
            max_total_friends_count = json_obj != null ? JsonClassHelper.ReadInteger( json_obj ) : friends.Count + friend_requests.Count;

            // country is null when the key is absent.
            json_obj = JsonClassHelper.GetJToken<JValue>( obj, @"country" );
            country = json_obj != null ? JsonClassHelper.ReadString( json_obj ) : null;

			// Both end dates are stored as text exactly as read and are not parsed here.
			unlim_stamina_end_date = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"unlim_stamina_end_date" ) );
			unlim_energy_end_date = JsonClassHelper.ReadString( JsonClassHelper.GetJToken<JValue>( obj, @"unlim_energy_end_date" ) );
		}

        /// <summary>
        /// Reads an integer stored under key and wraps it as an ObscuredInt. If the read throws
        /// InvalidCastException, the stored value is converted instead (120.0 or "120" give 120);
        /// a value that cannot be converted throws to the caller. This applies to level,
        /// attraction, experience, reputation, money, coins and visitedDaysInRow alike.
        /// </summary>
        ObscuredInt ReadMaybeObscuredInteger(JObject obj, string key)
        {
            // Tries the plain integer read first. Only an InvalidCastException leads to the
            // conversion below; any other exception propagates to the constructor.
            try
            {
                // The int from ReadInteger is explicitly cast to ObscuredInt.
                return (ObscuredInt)JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, key));
            }catch(InvalidCastException)
            {
                // InvariantCulture makes string parsing independent of the device's locale. A
                // fractional number is rounded to the nearest integer with ties to even, so 2.5
                // gives 2 and 3.5 gives 4. The int result is returned as an ObscuredInt.
                return Convert.ToInt32(JsonClassHelper.GetJToken<JValue>(obj, key).Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
	}

}
