/*
 * Holds one player profile in the 1.3 JSON layout and offers four ways to build it: empty, copied
 * from another 1.3 profile, converted from a 1.2 profile, or read from a Newtonsoft JObject. The
 * empty constructor gives every list and nested object a fresh instance so callers can add to them
 * straight away. The two copy constructors move every field across one at a time and give the copy
 * its own list containers. The JObject constructor looks up each field by a JSON key spelled
 * exactly like the field. It uses JsonClassHelper readers for scalars, nested objects and arrays,
 * and ContainerHelper to turn the arrays into lists.
 */
using System;
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;
using IxleNor;
using Debug = IxleNor.Debug;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile.JSONModel_1_2;

namespace SocialFishing.UserProfile.JSONModel_1_3
{
	/// <summary>
	/// Each field name matches the key string that the JObject constructor looks it up under.
	/// Nothing in code ties the two together, so when you rename a field, change the key string
	/// there as well.
	/// </summary>
	public class JMProfile_1_3
	{
		
		/// <summary>
		/// This class never sets or checks this value; it only copies or reads it. The 1.2
		/// conversion carries the source's value over unchanged, so a converted profile keeps
		/// whatever version string the 1.2 data held.
		/// </summary>
		public string format_version;
		/// <summary>
		/// Kept as a raw string, like lastVisited and last_friend_action_time below. This class
		/// never parses any of them, so their format is up to whatever code reads them.
		/// </summary>
		public string timestamp;

		public string name;
		/// <summary>
		/// Plain integer values. The copy constructors copy them by value, and the JObject
		/// constructor reads each one through ReadInteger.
		/// </summary>
		public int level;
		public int attraction;
		public int experience;
		public int reputation;
		public int money;
		public int coins;
		public string lastVisited;
		public int visitedDaysInRow;
		public string lastPlant;
		public string lastClient;
		public string last_friend_action_time;

		/// <summary>
		/// Nested objects. The copy constructors assign these directly, as they are, instead of
		/// building new ones the way they do for the lists.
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
		/// Four per-platform integers, read and copied like the other integers. The empty
		/// constructor leaves them at 0.
		/// </summary>
		public int rate_me_next_level_fb;
		public int rate_me_next_level_android;
		public int rate_me_next_level_ios;
		public int rate_me_next_level_amazon;

		/// <summary>
		/// Leaves strings null and numbers 0, but gives every list and nested object its own new
		/// instance. This matters for the copy constructors, whose new List&lt;T&gt;(...) calls
		/// throw ArgumentNullException on a null source list, so a profile made here can always be
		/// copied.
		/// </summary>
		public JMProfile_1_3()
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
		/// Precondition: profile and each of its list fields must be non-null, or the list
		/// constructors throw. Each list gets a new container holding the same entries, so adding
		/// or removing entries on the copy leaves the source's lists unchanged. The entries
		/// themselves are not cloned one by one.
		/// </summary>
		public JMProfile_1_3(JMProfile_1_3 profile)
		{
			format_version = profile.format_version ==  null? null : (string)profile.format_version.Clone();
			timestamp = profile.timestamp ==  null? null : (string)profile.timestamp.Clone();

			name = profile.name ==  null? null : (string)profile.name.Clone();
			// The assert runs after the copy, so a nameless source profile still yields a copy
			// with a null or empty name. The check only reports the problem through the IxleNor
			// Debug helper and does not stop construction.
			Debug.Assert(name != null && !name.Equals(String.Empty), "User name must not be empty!");
			level = profile.level;
			attraction = profile.attraction;
			experience = profile.experience;
			reputation = profile.reputation;
			money = profile.money;
			coins = profile.coins;
			lastVisited = profile.lastVisited ==  null? null : (string)profile.lastVisited.Clone();
			visitedDaysInRow = profile.visitedDaysInRow;
			lastPlant = profile.lastPlant ==  null? null : (string)profile.lastPlant.Clone();
			lastClient = profile.lastClient ==  null? null : (string)profile.lastClient.Clone();
			last_friend_action_time = profile.last_friend_action_time ==  null? null : (string)profile.last_friend_action_time.Clone();
			// energy and stamina, like field, stats and equipped below, are assigned as they are
			// rather than newly constructed.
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
			app_versions = new List<string>(profile.app_versions);

			rate_me_next_level_fb = profile.rate_me_next_level_fb;
			rate_me_next_level_android = profile.rate_me_next_level_android;
			rate_me_next_level_ios = profile.rate_me_next_level_ios;
			rate_me_next_level_amazon = profile.rate_me_next_level_amazon;
		}

		/// <summary>
		/// Converts a 1.2 profile with the same field-for-field steps as the 1.3 copy constructor,
		/// so keep the two in step when a field is added. No field is transformed or given a
		/// default here, and the same non-null list precondition applies.
		/// </summary>
		public JMProfile_1_3(JMProfile_1_2 profile)
		{
			format_version = profile.format_version ==  null? null : (string)profile.format_version.Clone();
			timestamp = profile.timestamp ==  null? null : (string)profile.timestamp.Clone();

			name = profile.name ==  null? null : (string)profile.name.Clone();
			// Same check as in the 1.3 copy constructor: it reports an empty name but still lets
			// the conversion finish.
			Debug.Assert(name != null && !name.Equals(String.Empty), "User name must not be empty!");
			level = profile.level;
			attraction = profile.attraction;
			experience = profile.experience;
			reputation = profile.reputation;
			money = profile.money;
			coins = profile.coins;
			lastVisited = profile.lastVisited ==  null? null : (string)profile.lastVisited.Clone();
			visitedDaysInRow = profile.visitedDaysInRow;
			lastPlant = profile.lastPlant ==  null? null : (string)profile.lastPlant.Clone();
			lastClient = profile.lastClient ==  null? null : (string)profile.lastClient.Clone();
			last_friend_action_time = profile.last_friend_action_time ==  null? null : (string)profile.last_friend_action_time.Clone();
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
			app_versions = new List<string>(profile.app_versions);

			rate_me_next_level_fb = profile.rate_me_next_level_fb;
			rate_me_next_level_android = profile.rate_me_next_level_android;
			rate_me_next_level_ios = profile.rate_me_next_level_ios;
			rate_me_next_level_amazon = profile.rate_me_next_level_amazon;
		}


		/// <summary>
		/// Reads every field from obj by key. GetJToken is asked for the token kind each field
		/// needs: JValue for strings and integers, JObject for nested objects, and JArray for
		/// lists. What a missing or differently typed key yields is decided inside JsonClassHelper,
		/// not here.
		/// </summary>
		public JMProfile_1_3(JObject obj)
		{
			format_version = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "format_version"));
			timestamp = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "timestamp"));

			name = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "name"));
			// Runs after the read, so a document whose name key holds an empty string still
			// produces a profile; only the assert flags it.
			Debug.Assert(name != null && !name.Equals(String.Empty), "User name must not be empty!");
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
			// Each nested object is built by ReadStronglyTypedObject from the sub-object stored
			// under its key.
			energy =  JsonClassHelper.ReadStronglyTypedObject<JMEnergy>(JsonClassHelper.GetJToken<JObject>(obj, "energy"));
			stamina =  JsonClassHelper.ReadStronglyTypedObject<JMEnergy>(JsonClassHelper.GetJToken<JObject>(obj, "stamina"));
			// Each list is built by reading the JSON array element by element into a typed array.
			// CreateList then wraps the array in a List.
			fishes = ContainerHelper.CreateList<JMFish>(
				JsonClassHelper.ReadArray<JMFish>(JsonClassHelper.GetJToken<JArray>(obj, "fishes"),
						JsonClassHelper.ReadStronglyTypedObject<JMFish>, typeof(JMFish[])));
			fishes_stock = ContainerHelper.CreateList<JMLargeStockOfFishes>(
				JsonClassHelper.ReadArray<JMLargeStockOfFishes>(JsonClassHelper.GetJToken<JArray>(obj, "fishes_stock"),
						JsonClassHelper.ReadStronglyTypedObject<JMLargeStockOfFishes>, typeof(JMLargeStockOfFishes[])));

			loots = ContainerHelper.CreateList<JMLoot>(
				JsonClassHelper.ReadArray<JMLoot>(JsonClassHelper.GetJToken<JArray>(obj, "loots"),
						JsonClassHelper.ReadStronglyTypedObject<JMLoot>, typeof(JMLoot[])));


			items = ContainerHelper.CreateList<JMItem>(
				JsonClassHelper.ReadArray<JMItem>(JsonClassHelper.GetJToken<JArray>(obj, "items"),
						JsonClassHelper.ReadStronglyTypedObject<JMItem>, typeof(JMItem[])));
			
			// String lists pass ReadString as the element reader instead of
			// ReadStronglyTypedObject, the same reader used above for single string values.
			sponsors = ContainerHelper.CreateList<String>(JsonClassHelper.ReadArray<String>(JsonClassHelper.GetJToken<JArray>(obj, "sponsors"), JsonClassHelper.ReadString, typeof(String[])));

			friends = ContainerHelper.CreateList<JMFriend>(
				JsonClassHelper.ReadArray<JMFriend>(JsonClassHelper.GetJToken<JArray>(obj, "friends"),
						JsonClassHelper.ReadStronglyTypedObject<JMFriend>, typeof(JMFriend[])));
			
			friend_requests = ContainerHelper.CreateList<JMFriendRequest>(
				JsonClassHelper.ReadArray<JMFriendRequest>(JsonClassHelper.GetJToken<JArray>(obj, "friend_requests"),
						JsonClassHelper.ReadStronglyTypedObject<JMFriendRequest>, typeof(JMFriendRequest[])));

			stats =  JsonClassHelper.ReadStronglyTypedObject<JMStats>(JsonClassHelper.GetJToken<JObject>(obj, "stats"));
			field =  JsonClassHelper.ReadStronglyTypedObject<JMField>(JsonClassHelper.GetJToken<JObject>(obj, "field"));
			lakes = ContainerHelper.CreateList<JMLake>(
				JsonClassHelper.ReadArray<JMLake>(JsonClassHelper.GetJToken<JArray>(obj, "lakes"),
						JsonClassHelper.ReadStronglyTypedObject<JMLake>, typeof(JMLake[])));
			
			locations = ContainerHelper.CreateList<JMFishingLocation>(
				JsonClassHelper.ReadArray<JMFishingLocation>(JsonClassHelper.GetJToken<JArray>(obj, "locations"),
						JsonClassHelper.ReadStronglyTypedObject<JMFishingLocation>, typeof(JMFishingLocation[])));
			
			// equipped is read as a single object, not as an array, even though it sits among the
			// list reads.
			equipped =  JsonClassHelper.ReadStronglyTypedObject<JMEquippedItems>(JsonClassHelper.GetJToken<JObject>(obj, "equipped"));
			clients = ContainerHelper.CreateList<JMClient>(
				JsonClassHelper.ReadArray<JMClient>(JsonClassHelper.GetJToken<JArray>(obj, "clients"),
						JsonClassHelper.ReadStronglyTypedObject<JMClient>, typeof(JMClient[])));
		
			last_tournaments = ContainerHelper.CreateList<JMLastTournament>(
				JsonClassHelper.ReadArray<JMLastTournament>(JsonClassHelper.GetJToken<JArray>(obj, "last_tournaments"),
						JsonClassHelper.ReadStronglyTypedObject<JMLastTournament>, typeof(JMLastTournament[])));
			
			tournaments = ContainerHelper.CreateList<JMTournament>(
				JsonClassHelper.ReadArray<JMTournament>(JsonClassHelper.GetJToken<JArray>(obj, "tournaments"),
						JsonClassHelper.ReadStronglyTypedObject<JMTournament>, typeof(JMTournament[])));
			
			quests = ContainerHelper.CreateList<JMQuest>(
				JsonClassHelper.ReadArray<JMQuest>(JsonClassHelper.GetJToken<JArray>(obj, "quests"),
						JsonClassHelper.ReadStronglyTypedObject<JMQuest>, typeof(JMQuest[])));
			
			quests_completed = ContainerHelper.CreateList<JMQuestCompleted>(
				JsonClassHelper.ReadArray<JMQuestCompleted>(JsonClassHelper.GetJToken<JArray>(obj, "quests_completed"),
						JsonClassHelper.ReadStronglyTypedObject<JMQuestCompleted>, typeof(JMQuestCompleted[])));
			
			// Read like sponsors: each array entry goes through ReadString before CreateList wraps
			// the result.
			app_versions = ContainerHelper.CreateList<String>(JsonClassHelper.ReadArray<String>(JsonClassHelper.GetJToken<JArray>(obj, "app_versions"), JsonClassHelper.ReadString, typeof(String[])));
			
			// The four rate_me values are read through ReadInteger like the other integers, so
			// their JSON keys must match these field names exactly.
			rate_me_next_level_fb = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "rate_me_next_level_fb"));
			rate_me_next_level_android = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "rate_me_next_level_android"));
			rate_me_next_level_ios = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "rate_me_next_level_ios"));
			rate_me_next_level_amazon = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "rate_me_next_level_amazon"));

		}
	}
}
