/*
 * Holds a player profile in data format 1.1 and builds it in one of three ways: empty, migrated
 * from a 1.0 profile, or parsed from a JSON object. The parameterless constructor gives every list
 * and nested object an empty instance and leaves strings null and numbers zero. The migration
 * constructor copies the 1.0 fields across, except timestamp. It puts every collection into a new
 * list, so the two profiles do not share list instances. The JSON constructor reads each field
 * from the key spelled exactly like the field and turns arrays into lists element by element.
 */
using System.Collections.Generic;
using System;
using iGUI;
using IxleNor;
using JsonCSharpClassGenerator;
using SocialFishing.UserProfile.JSONModel;
using SocialFishing.UserProfile.JSONModel_1_0;
using Newtonsoft.Json.Linq;


namespace SocialFishing.UserProfile.JSONModel_1_1
{
	/// <summary>
	/// Data is carried in public fields, not properties. Field names match the JSON keys read in
	/// the JObject constructor, so renaming a field also means changing its key string there.
	/// </summary>
	public class JMProfile_1_1
	{		
		/// <summary>
		/// Format version string. The migration constructor carries over the 1.0 profile's value
		/// rather than writing a new version.
		/// </summary>
		public string format_version;
		/// <summary>
		/// Kept as a raw string and not parsed into a date by this class.
		/// </summary>
		public string timestamp;
		public string name;//Имя игрока
		public int level;//уровень игрока
		public int attraction;//текущая привлекательность игрока
		public int experience;//Текущий опыт игрока
        public int reputation;//Текущая репутация игрока
		public int money;//Количество денег у игрока
        public int coins;//Количество монет у игрока
        public string lastVisited;//Дата и время последнего захода игрока в игру
		public int visitedDaysInRow;//Сколько дней подряд игрок заходил в игру.
        public string lastPlant;//id последней локации, на которой был игрок
        public string lastClient;//id последнего клиента
        public string last_friend_action_time;//Время последней активности игрока при взаимодействии с друзьями.
        public JMEnergy energy;//Данные об энергии
        public JMEnergy stamina;    //Данные о выносливости
		public List<JMFish> fishes;//Рыба, заперта для фарма
        public List<JMLargeStockOfFishes> fishes_stock;//Запас рыбы ожидающей фарма
		public List<JMLoot> loots;//Трофеи
		public List<JMItem> items;//Снаряжение
        /// <summary>
        /// Plain string entries, read from the "sponsors" array with ReadString rather than as
        /// typed objects.
        /// </summary>
        public List<string> sponsors;
		public List<JMFriend> friends;//Друзья.
        public List<JMFriendRequest> friend_requests;//Запросы на присоединение к списку друзей.
		public JMField field;//Данные о поле пользователя
        public List<JMLake> lakes;//Данные о разрешенных водоемах.
        public List<JMFishingLocation> locations;//Даннные о разрешенных точках ловли.
        public JMEquippedItems equipped;//Данные об надетых вещах.
        public List<JMClient> clients;//Данные о клиентах, которые пользователь может принять.
        public JMStats stats;//Статистика игрока.
        public List<JMLastTournament> last_tournaments;//Последние турниры.
        public List<JMTournament> tournaments;//Турниры.
        public List<JMQuest> quests;//Квесты.
        public List<JMQuestCompleted> quests_completed;//Выполненные квесты.
        /// <summary>
        /// Plain strings as well, read the same way as sponsors.
        /// </summary>
        public List<string> app_versions;//Версии приложения до и после обновления.

        /// <summary>
        /// Gives every list and nested object an empty instance so callers can add to them without
        /// null checks. Scalar fields keep their defaults: strings are null and numbers are zero,
        /// so a new profile starts at level 0 with 0 money.
        /// </summary>
        public JMProfile_1_1 ()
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
		/// Migrates a 1.0 profile. The profile and each of its lists must be non-null, because new
		/// List&lt;T&gt;(collection) throws ArgumentNullException on a null source. String fields
		/// are guarded, so a null string in the source simply stays null here.
		/// </summary>
		public JMProfile_1_1 (JMProfile_1_0 profile)
		{
			format_version = (profile.format_version!=null) ? (string) profile.format_version.Clone() : null;
			timestamp = null; // из-за миграции
			name = (profile.name!=null) ? (string) profile.name.Clone() : null;
			// Checked after the name is copied, so a 1.0 profile with a null or empty name trips
			// this assertion.
			Debug.Assert (name != null && !name.Equals (string.Empty), "User name must not be empty!");

			level = profile.level;
			attraction = profile.attraction;
			experience = profile.experience;
			reputation = profile.reputation;
			money = profile.money;
			coins = profile.coins;
			lastVisited = (profile.lastVisited!=null) ? (string) profile.lastVisited.Clone() : null;
			visitedDaysInRow = profile.visitedDaysInRow;
			lastPlant = (profile.lastPlant!=null) ? (string) profile.lastPlant.Clone() : null;
			lastClient = (profile.lastClient!=null) ? (string) profile.lastClient.Clone() : null;
			last_friend_action_time = (profile.last_friend_action_time!=null) ?
                (string) profile.last_friend_action_time.Clone() : null;
            // energy, stamina, field, stats and equipped are assigned directly from the source,
            // not rebuilt into new containers as the lists below are.
            energy = profile.energy; // структура
            stamina = profile.stamina; // структура

        	// Each list is a new List holding the source elements. Adding to or removing from this
        	// profile's list leaves the 1.0 profile's list unchanged.
        	fishes = new List<JMFish> (profile.fishes); // структуры
            field = profile.field; // структура
            stats = profile.stats; // структура
            equipped = profile.equipped; // структура

        	fishes_stock = new List<JMLargeStockOfFishes> (profile.fishes_stock); // структуры
            loots = new List<JMLoot> (profile.loots); // структуры
			items = new List<JMItem>(profile.items); // структуры
												
            // Strings need no per-element conversion, so the source list is copied straight into a
            // new one.
            sponsors = new List<string>(profile.sponsors);

            friends = new List<JMFriend> (profile.friends); // структуры
            friend_requests = new List<JMFriendRequest> (profile.friend_requests); // структуры
           
            lakes = new List<JMLake> (profile.lakes); // структуры
            locations = new List<JMFishingLocation> (profile.locations); // структуры

            clients = new List<JMClient> (profile.clients); // структуры

            last_tournaments = new List<JMLastTournament> (profile.last_tournaments); // структуры
            tournaments = new List<JMTournament> (profile.tournaments); // структуры
            quests = new List<JMQuest> (profile.quests); // структуры
            quests_completed = new List<JMQuestCompleted> (profile.quests_completed); // структуры
            app_versions = new List<string> (profile.app_versions);
		}

		/// <summary>
		/// Parses a profile from JSON, taking each field from the key of the same name. Scalars use
		/// ReadString or ReadInteger, nested objects use ReadStronglyTypedObject, and arrays use
		/// ReadArray with a per-element reader and the target array type, followed by CreateList.
		/// Adding a field means adding a matching read here as well as a copy in the migration
		/// constructor.
		/// </summary>
		public JMProfile_1_1 (JObject obj)
		{
			format_version = obj.GetJToken<JValue> ("format_version").ReadString ();
			timestamp = obj.GetJToken<JValue> ("timestamp").ReadString ();
			name = obj.GetJToken<JValue> ("name").ReadString ();
			// Asserts on the name just parsed, before any other field is read.
			Debug.Assert (name != null && !name.Equals (string.Empty), "User name must not be empty!");

			// Integer fields are read with ReadInteger; the generic argument JValue marks each of
			// these keys as holding a single value.
			level = obj.GetJToken<JValue> ("level").ReadInteger ();
			attraction = obj.GetJToken<JValue> ("attraction").ReadInteger ();
			experience = obj.GetJToken<JValue> ("experience").ReadInteger ();
			reputation = obj.GetJToken<JValue> ("reputation").ReadInteger ();
			money = obj.GetJToken<JValue> ("money").ReadInteger ();
			coins = obj.GetJToken<JValue> ("coins").ReadInteger ();
			lastVisited = obj.GetJToken<JValue> ("lastVisited").ReadString ();
			visitedDaysInRow = obj.GetJToken<JValue> ("visitedDaysInRow").ReadInteger ();
			lastPlant = obj.GetJToken<JValue> ("lastPlant").ReadString ();
			lastClient = obj.GetJToken<JValue> ("lastClient").ReadString ();
			last_friend_action_time = obj.GetJToken<JValue> ("last_friend_action_time").ReadString ();
			energy = obj.GetJToken<JObject> ("energy").ReadStronglyTypedObject<JMEnergy> ();
			stamina = obj.GetJToken<JObject> ("stamina").ReadStronglyTypedObject<JMEnergy> ();

			// ReadArray applies ReadStronglyTypedObject<JMFish> to each element and is given
			// typeof(JMFish[]) as the array type to build; CreateList then turns that array into
			// the List stored in the field.
			fishes = obj.GetJToken<JArray> ("fishes").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMFish>, typeof(JMFish[])).CreateList ();
			fishes_stock = obj.GetJToken<JArray> ("fishes_stock").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMLargeStockOfFishes>, typeof(JMLargeStockOfFishes[])).CreateList ();
			loots = obj.GetJToken<JArray> ("loots").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMLoot>, typeof(JMLoot[])).CreateList ();
			items = obj.GetJToken<JArray> ("items").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMItem>, typeof(JMItem[])).CreateList ();
			
			// sponsors holds strings, so its element reader is a lambda calling ReadString on each
			// token instead of ReadStronglyTypedObject.
			sponsors = obj.GetJToken<JArray> ("sponsors").ReadArray<string> ((jt) => jt.ReadString (), typeof(string[])).CreateList ();
			
			friends = obj.GetJToken<JArray> ("friends").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMFriend>, typeof(JMFriend[])).CreateList ();
			friend_requests = obj.GetJToken<JArray> ("friend_requests").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMFriendRequest>, typeof(JMFriendRequest[])).CreateList ();
			// stats and field are single objects, so they are read with GetJToken<JObject> and
			// ReadStronglyTypedObject rather than through ReadArray.
			stats = obj.GetJToken<JObject> ("stats").ReadStronglyTypedObject<JMStats> ();				
			field = obj.GetJToken<JObject> ("field").ReadStronglyTypedObject<JMField> ();
			
			lakes = obj.GetJToken<JArray> ("lakes").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMLake>, typeof(JMLake[])).CreateList ();
			locations = obj.GetJToken<JArray> ("locations").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMFishingLocation>, typeof(JMFishingLocation[])).CreateList ();

			// equipped is a single object read with GetJToken<JObject>, while clients is an array
			// read with GetJToken<JArray>. The generic argument states the JSON shape expected
			// under each key.
			equipped = obj.GetJToken<JObject> ("equipped").ReadStronglyTypedObject<JMEquippedItems> ();
			clients = obj.GetJToken<JArray> ("clients").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMClient>, typeof(JMClient[])).CreateList ();

			last_tournaments = obj.GetJToken<JArray> ("last_tournaments").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMLastTournament>, typeof(JMLastTournament[])).CreateList ();
			tournaments = obj.GetJToken<JArray> ("tournaments").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMTournament>, typeof(JMTournament[])).CreateList ();
			quests = obj.GetJToken<JArray> ("quests").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMQuest>, typeof(JMQuest[])).CreateList ();
			quests_completed = obj.GetJToken<JArray> ("quests_completed").ReadArray (JsonClassHelper.ReadStronglyTypedObject<JMQuestCompleted>, typeof(JMQuestCompleted[])).CreateList ();
			// Same string-array pattern as sponsors, applied to app_versions.
			app_versions = obj.GetJToken<JArray> ("app_versions").ReadArray<string> ((jt) => jt.ReadString (), typeof(string[])).CreateList ();
		}
    }
}
