/*
 * Wraps a loaded JMProfile data model and exposes it as typed properties and wrapper collections.
 * Simple values are read from and written to the raw model directly. Date fields go through
 * UPCachedDateTime objects, which get getter and setter lambdas over the raw fields. Each
 * collection pairs a list of wrapper objects with the raw list and a selector from wrapper back to
 * raw element. Every constructor runs the same steps in order: InitFromRaw, the energy and stamina
 * objects, then InitCachedTimes. CreateNewProfile adds a final step that fills in a starter
 * profile, and CloneProfile copies the raw model into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxleNor.Common;
using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	public class UPProfile
	{
		private static log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(UPProfile));

		/// <summary>
		/// Every property reads and writes through this one object, so changes made through the
		/// properties land in the same model that ProfileRaw returns.
		/// </summary>
		private readonly JMProfile m_profileRaw;

		/// <summary>
		/// InitFromRaw writes this value into every profile it loads, replacing whatever format
		/// version the raw data carried.
		/// </summary>
		public static string s_formatVersion = "1.15";

		/// <summary>
		/// Used for the starter friend in SetInitialValues and again in InitFromRaw, which renames
		/// the standard friend to this value on every load.
		/// </summary>
		private const string s_defaultFriendName = "Alex R";

        /// <summary>
        /// The private constructor copies only ProfileRaw, so EquippedItems.UpdateJSONModel runs
        /// first. Equipped state that has not yet been written into the raw model would otherwise
        /// not reach the clone.
        /// </summary>
        public UPProfile CloneProfile()
        {
            LOG.Info("CloneProfile");
            EquippedItems.UpdateJSONModel();
            return new UPProfile(this);
        }

        /// <summary>
        /// Builds a new JMProfile from the source's raw model and sends it through the public
        /// constructor, so the clone gets its own wrappers, cached dates and energy objects.
        /// </summary>
        private UPProfile(UPProfile profile) : this(new JMProfile(profile.ProfileRaw))
        {
        }

		/// <summary>
		/// Wraps existing data without touching its values. m_profileRaw must be assigned before
		/// InitFromRaw, because InitFromRaw and the cached-date lambdas read the field rather than
		/// the parameter.
		/// </summary>
		public UPProfile(JMProfile profileRaw)
		{
			m_profileRaw = profileRaw;
			InitFromRaw(profileRaw);
			m_enegy = new UPEnergy(profileRaw.energy);
			m_stamina = new UPEnergy(profileRaw.stamina);
            InitCachedTimes();
		}

		/// <summary>
		/// Same steps as the public constructor, but the energy objects receive currentTime.
		/// SetInitialValues runs last because it needs the collections, Field, EquippedItems and
		/// the cached dates to exist already.
		/// </summary>
		private UPProfile(JMProfile profileRaw, DateTime currentTime)
		{
			m_profileRaw = profileRaw;
			InitFromRaw(profileRaw);
			m_enegy = new UPEnergy(profileRaw.energy, currentTime);
			m_stamina = new UPEnergy(profileRaw.stamina, currentTime);
            InitCachedTimes();
            SetInitialValues(currentTime);
		}		

        /// <summary>
        /// Each wrapper gets a getter and a setter over one raw field, a label string and
        /// DateTime.MinValue. The lambdas capture this instance's readonly m_profileRaw, so they
        /// always target the same raw object. Calling this again replaces the wrappers with new
        /// ones.
        /// </summary>
        public void InitCachedTimes()
        {
            m_cachedTimeStampt = new UPCachedDateTime(() => m_profileRaw.timestamp, (x) => m_profileRaw.timestamp = x, "m_profileRaw.timestamp", DateTime.MinValue);
            m_cachedLastVisited = new UPCachedDateTime(() => m_profileRaw.lastVisited, (x) => m_profileRaw.lastVisited = x, "m_profileRaw.lastVisited", DateTime.MinValue);
            m_cachedLastPlant = new UPCachedDateTime(() => m_profileRaw.lastPlant, (x) => m_profileRaw.lastPlant = x, "m_profileRaw.lastPlant", DateTime.MinValue);
			m_cachedLastClient = new UPCachedDateTime(() => m_profileRaw.lastClient, (x) => m_profileRaw.lastClient = x, "m_profileRaw.lastClient", DateTime.MinValue);
            m_cachedLastFriendActionTime = new UPCachedDateTime(() => m_profileRaw.last_friend_action_time, (x) => m_profileRaw.last_friend_action_time = x, "m_profileRaw.last_friend_action_time", DateTime.MinValue);
            m_creationDate = new UPCachedDateTime(() => m_profileRaw.creation_date, (x) => m_profileRaw.creation_date = x, "m_profileRaw.creation_date", DateTime.MinValue);

            m_cachedUnlimStaminaEndDate = new UPCachedDateTime(() => m_profileRaw.unlim_stamina_end_date, (x) => m_profileRaw.unlim_stamina_end_date = x, "m_profileRaw.unlim_stamina_end_date", DateTime.MinValue);
            m_cachedUnlimEnergyEndDate = new UPCachedDateTime(() => m_profileRaw.unlim_energy_end_date, (x) => m_profileRaw.unlim_energy_end_date = x, "m_profileRaw.unlim_energy_end_date", DateTime.MinValue);
        }

        /// <summary>
        /// Fills a fresh profile with starter values. It adds to the existing collections rather
        /// than replacing them, so the raw model passed to CreateNewProfile should have empty
        /// lists.
        /// </summary>
        private void SetInitialValues(DateTime currentTime)
		{
			// The timestamp starts at DateTime.MinValue, the same value the cached-date wrappers
			// are given in InitCachedTimes.
			TimeStampt = DateTime.MinValue;
			Level = 1;
			Experience = 0;
            Energy.Current = 10;
            Stamina.Current = 10;
			Reputation = 0;
            Attraction = 0;
			Coins = 0;
			Money = 0;
			RateMeNextLevelFacebook = 5;
			RateMeNextLevelAnadroid = 5;
			RateMeNextLevelIOS = 5;
            RateMeNextLevelAmazon = 5;
			VisitedDaysInRow = 0;
			
			// The rod, reel and 20 baits are first added to Items. The same instances are then
			// assigned to EquippedItems, so each equipped slot refers to an item the player owns.
			UPRod rod = new UPRod(CatalogManager.Shared.InventoryManager.GetRod("inv.rod.old"));
			Items.AddObject(rod);

			UPReelAndLine reef = new UPReelAndLine(CatalogManager.Shared.InventoryManager.GetReelAndLine("inv.reel.old"));
			Items.AddObject(reef);

			Baits smallWorms = CatalogManager.Shared.InventoryManager.GetBaits("inv.baits.smallWorms");
			UPBaits baits = new UPBaits(smallWorms, 20);
			Items.AddObject(baits);

			EquippedItems.Rod = rod;
			EquippedItems.Reel = reef;
			EquippedItems.Baits = baits;
		
			// The lake is created with currentTime. The peg goes into building slot 1 of that
			// lake's description, while the bivvy goes into slot 2 of the field's base map and is
			// added to Field, not to the lake.
			UPLake lake = new UPLake(CatalogManager.Shared.PlayerSiteManager.GetLake("lake.smallPond"), currentTime);
			Lakes.AddObject(lake);
			
			UPBuilding peg = new UPBuilding(CatalogManager.Shared.BuildingManager.GetBuilding("building.peg"), lake.LakeDescription.GetBuildingSlot(1), DateTime.MinValue);
			lake.Buildings.AddObject(peg);
			
			UPBuilding bivvy = new UPBuilding(CatalogManager.Shared.BuildingManager.GetBuilding("building.placeForBivvy"), Field.GetBaseMap().GetBuildingSlot(2), DateTime.MinValue);
			Field.Buildings.AddObject(bivvy);			

			// Set to DateTime.MaxValue rather than currentTime, so any comparison of LastClient
			// against a real time treats it as later.
			LastClient = DateTime.MaxValue;

			// Friend creation
			UPFriend friend = new UPFriend();
			// The user id comes from the same catalog constant that InitFromRaw uses to find and
			// rename this friend. MaxFriendsCount is set to 1 below to match this single friend.
			friend.UserId = CatalogManager.Shared.ConstantsManager.GetStringConstant("const.standard_friend_token");
			friend.Name = s_defaultFriendName;
			friend.Level = 1;
			friend.Attraction = 1;
			friend.GiftActions = 1;
			friend.HelpActions = 2;
			friend.VisitorActions = 3;
			Friends.AddObject(friend);
            MaxFriendsCount = 1;
            Gender = GenderType.Unknown;
			CreationDate = currentTime;
			SetUnknownAgeRange ();
		}

		/// <summary>
		/// Public entry point to the private constructor that also fills in starter values.
		/// </summary>
		public static UPProfile CreateNewProfile(JMProfile profileRaw, DateTime currentTime)
		{
			return new UPProfile(profileRaw, currentTime);
		}

		/// <summary>
		/// Builds every wrapper collection and sub-object from the raw model, then repairs the
		/// loaded data. The repairs stamp the format version, record the app and device string,
		/// remove bad friend and request entries, trim the country and rename the standard friend.
		/// The parameter and m_profileRaw are the same object in every constructor shown.
		/// </summary>
		private void InitFromRaw(JMProfile profileRaw)
		{
			// Each collection is built from three things: wrapper objects created with ConvertAll,
			// the raw list itself, and a selector that maps a wrapper back to its raw element.
			Fishes = new UPcollection<UPFish, JMFish>(m_profileRaw.fishes.ConvertAll((x)=>new UPFish(x)), m_profileRaw.fishes, (x)=>x.FishRaw);
			LargeStockOfFishes = new UPcollection<UPLargeStockOfFishes, JMLargeStockOfFishes>(m_profileRaw.fishes_stock.ConvertAll((x)=>new UPLargeStockOfFishes(x)), m_profileRaw.fishes_stock, (x)=>x.LargeStockOfFishesRaw);
			// Identified collections also take a key selector. Friends and friend requests are
			// keyed by the raw userId, which the removal passes below use through
			// RemoveObjectByIdentifier.
			Friends = new UPIdentifiedCollection<UPFriend, JMFriend, string>(m_profileRaw.friends.ConvertAll((x)=> {return new UPFriend(x);}), m_profileRaw.friends, (x)=>x.FriendRaw, (x)=>x.FriendRaw.userId);
			FriendRequests = new UPIdentifiedCollection<UPFriendRequest, JMFriendRequest, string>(m_profileRaw.friend_requests.ConvertAll((x)=> {return new UPFriendRequest(x);}), m_profileRaw.friend_requests, (x)=>x.FriendRequestRaw, (x)=>x.FriendRequestRaw.userId);
            // The raw sponsors list holds plain id strings. Each id is resolved to a catalog
            // Sponsor, and the sponsor's XmlModel.id serves as both its raw value and its key.
            Sponsors = new UPIdentifiedCollection<Sponsor, string, string>(profileRaw.sponsors.ConvertAll<Sponsor>((x) => CatalogManager.Shared.SponsorsManager.GetSponsor(x)), profileRaw.sponsors, (x) => x.XmlModel.id, (x) => x.XmlModel.id);
            FishingLocations = new UPIdentifiedCollection<UPFishingLocation, JMFishingLocation, string>(profileRaw.locations.ConvertAll((x) => { return new UPFishingLocation(x); }), profileRaw.locations, (x) => x.FishingLocationRaw, (x) => x.FishingLocationRaw.id);
            // Each raw lake is paired with the catalog lake description found under the same id.
            Lakes = new UPIdentifiedCollection<UPLake, JMLake, string>(profileRaw.lakes.ConvertAll((x) => { return new UPLake(x, CatalogManager.Shared.PlayerSiteManager.GetLake(x.id)); }), profileRaw.lakes, (x) => x.LakeRaw, (x) => x.LakeRaw.id);
			

			// The key field differs per collection: clients use type, loots use loot, and
			// my-records tables (below) use owner_id.
			Clients = new UPIdentifiedCollection<UPClient, JMClient, string>(profileRaw.clients.ConvertAll((x)=>{return new UPClient(x);}), profileRaw.clients, (x)=>x.ClientRaw, (x)=>x.ClientRaw.type);
			Loots = new UPIdentifiedCollection<UPLoot, JMLoot, string>(profileRaw.loots.ConvertAll((x) => { return new UPLoot(x); }), profileRaw.loots, (x) => x.LootRaw, (x) => x.LootRaw.loot);
			// UPBaseItem.ParseItem picks the wrapper for each raw item. The typed accessors such
			// as RodItems filter this one list by runtime type.
			Items = new UPcollection<UPBaseItem, JMItem>(new List<UPBaseItem>(m_profileRaw.items.ConvertAll(UPBaseItem.ParseItem)), m_profileRaw.items, (x) => x.ItemRaw);
            LastTournaments = new UPIdentifiedCollection<UPLastTournament, JMLastTournament, string>(profileRaw.last_tournaments.ConvertAll((x) => new UPLastTournament(x)), profileRaw.last_tournaments, (x) => x.LastTournamentRaw, (x) => x.LastTournamentRaw.id);
            Tournaments = new UPIdentifiedCollection<UPTournament, JMTournament, string>(profileRaw.tournaments.ConvertAll((x) => new UPTournament(x)), profileRaw.tournaments, (x) => x.TournamentRaw, (x) => x.TournamentRaw.id);
            Quests = new UPIdentifiedCollection<UPQuest, JMQuest, string>(profileRaw.quests.ConvertAll((x) => new UPQuest(x)), profileRaw.quests, (x) => x.QuestRaw, (x) => x.QuestRaw.id);
            QuestsCompleted = new UPIdentifiedCollection<UPQuestCompleted, JMQuestCompleted, string>(profileRaw.quests_completed.ConvertAll((x) => new UPQuestCompleted(x)), profileRaw.quests_completed, (x) => x.QuestRaw, (x) => x.QuestRaw.id);
            MyRecordsTables = new UPIdentifiedCollection<UPMyRecordsTable, JMMyRecordsTable, string>(profileRaw.my_records.ConvertAll((x) => new UPMyRecordsTable(x)), profileRaw.my_records, (x) => x.MyRecordsTableRaw, (x) => x.MyRecordsTableRaw.owner_id);
			// Created after all the collections, and given the whole profile as well as the raw
			// equipped data.
			EquippedItems = new UPEquippedItems(this, profileRaw.equipped);
			
			// The field is combined with the catalog's shared field map.
			m_field = new UPField(profileRaw.field, CatalogManager.Shared.PlayerSiteManager.FieldMap);
			
			m_stats = new UPStats(profileRaw.stats);

            // The version is overwritten before it is parsed, so FormatVersion always reflects
            // s_formatVersion, not the version found in the loaded data.
            m_profileRaw.format_version = s_formatVersion;
            FormatVersion = new UPVersion(m_profileRaw.format_version);

			// Joins the revision, platform, device name and device identifier with underscores.
			// The string is added only when absent, so the list grows by one entry per distinct
			// combination.
			string currentAppVersion = AppVersion.SharedInstance.FullRevisionVersion + "_" + UnityEngine.Application.platform + "_" + UnityEngine.SystemInfo.deviceName + "_" + UnityEngine.SystemInfo.deviceUniqueIdentifier;
			if(!m_profileRaw.app_versions.Contains(currentAppVersion))
				m_profileRaw.app_versions.Add(currentAppVersion);

            // The ids are collected with ToArray before any removal. Removing entries while the
            // Where query is still walking Friends.Objects would change the sequence during
            // enumeration.
            var invalidFriendsIDs = Friends.Objects.Where(friend => !UserProfileFriendsManager.IsValidFriendId(friend.UserId)).Select(friend => friend.UserId).ToArray();
            foreach (var invalidFriendsID in invalidFriendsIDs)
            {
                LOG.Error("Removing an invalid friend entry with guest ID: " + invalidFriendsID);
                Friends.RemoveObjectByIdentifier(invalidFriendsID);
            }

            // Same pass for pending friend requests, using the same id check as for friends.
            var invalidFriendRequestsIDs = FriendRequests.Objects.Where(friend => !UserProfileFriendsManager.IsValidFriendId(friend.UserId)).Select(friend => friend.UserId).ToArray();
            foreach (var invalidFriendRequestsID in invalidFriendRequestsIDs)
            {
                LOG.Error("Removing an invalid friend requests entry with guest ID: " + invalidFriendRequestsID);
                FriendRequests.RemoveObjectByIdentifier(invalidFriendRequestsID);
            }

            // Drops requests from users who are already friends. This runs after the
            // invalid-friend pass, so a request whose matching friend was just removed for a bad
            // id is kept, unless the request id is invalid too.
            var invalidFriendRequestsForFriendsIDs = FriendRequests.Objects.Where(friendRequest => Friends.IsObjectExists(friendRequest.UserId)).Select(friendRequest => friendRequest.UserId).ToArray();
            foreach (var invalidFriendRequestsID in invalidFriendRequestsForFriendsIDs)
            {
                LOG.Error("Removing an invalid friend requests for which freind entity is exist: " + invalidFriendRequestsID);
                FriendRequests.RemoveObjectByIdentifier(invalidFriendRequestsID);
            }

            // Country is trimmed only when present; a null country stays null.
            if (m_profileRaw.country != null)
            {
                LOG.Info("Country trimming");
                m_profileRaw.country = m_profileRaw.country.Trim();
            }

            // If a friend with the standard id exists, its name is reset to s_defaultFriendName;
            // if none exists, nothing is added. Only the first match is renamed.
            var defaultFriendId = CatalogManager.Shared.ConstantsManager.GetStringConstant("const.standard_friend_token");
            {
                var defaultFriend = Friends.Objects.Where(friend => friend.UserId.Equals(defaultFriendId));
                if (defaultFriend.Count() > 0)
                {
                    var containedDefaultFriend = defaultFriend.First();
                    containedDefaultFriend.Name = s_defaultFriendName;                    
                }
            }
			
		}

		/// <summary>
		/// Returns the same raw object that every property reads and writes, not a copy.
		/// </summary>
		public JMProfile ProfileRaw
		{
			get
			{
				return m_profileRaw;
			}
		}

        public UPVersion FormatVersion { get; private set; }
		
		public string Name
		{
			get
			{
				return m_profileRaw.name;
			}
			set
			{
				m_profileRaw.name = value;
			}
		}
		
		/// <summary>
		/// These numeric properties cast the raw value to int on read and store the int back on
		/// write.
		/// </summary>
		public int Level
		{
			get
			{
				return (int)m_profileRaw.level;
			}
			set
			{
				m_profileRaw.level = value;
			}
		}

		public int Attraction
		{
			get
			{
				return (int)m_profileRaw.attraction;
			}
			set
			{
				m_profileRaw.attraction = value;
			}
		}

		public int Experience
		{
			get
			{
				return (int)m_profileRaw.experience;
			}
			set
			{
				m_profileRaw.experience = value;
			}
		}
		
		public int Reputation
		{
			get
			{
				return (int)m_profileRaw.reputation;
			}
			set
			{
				m_profileRaw.reputation = value;
			}
		}

		public int Money
		{
			get
			{
				return (int)m_profileRaw.money;
			}
			set
			{
				m_profileRaw.money = value;
			}
		}

		public int Coins
		{
			get
			{
				return (int)m_profileRaw.coins;
			}
			set
			{
				m_profileRaw.coins = value;
			}
		}
		
        private UPCachedDateTime m_cachedLastVisited;
		/// <summary>
		/// Dates go through the cached wrappers set up in InitCachedTimes instead of the raw fields
		/// directly.
		/// </summary>
		public DateTime LastVisited
		{
			get
			{
				return m_cachedLastVisited.Value;
			}
			set
			{
				m_cachedLastVisited.Value = value;
			}
		}

		public int VisitedDaysInRow
		{
			get
			{
				return (int)m_profileRaw.visitedDaysInRow;
			}
			set
			{
				m_profileRaw.visitedDaysInRow = value;
			}
		}

        private UPCachedDateTime m_cachedTimeStampt;
		public DateTime TimeStampt
		{
			get
			{
                return m_cachedTimeStampt.Value;

			}
			set
			{
               m_cachedTimeStampt.Value = value;
			}
		}

		public string LastDeviceId
		{
			get
			{
				return m_profileRaw.last_device_id;
			}
			set
            {m_profileRaw.last_device_id = value;}
		}

       	private UPCachedDateTime m_cachedLastPlant;
		public DateTime LastPlant
		{
			get
			{
				return m_cachedLastPlant.Value;
			}
			set
			{
				m_cachedLastPlant.Value = value;
			}
		}

        private UPCachedDateTime m_cachedLastClient;
		public DateTime LastClient
		{
			get
			{
				return m_cachedLastClient.Value;
			}
			set
			{
				m_cachedLastClient.Value = value;
			}
		}

        private UPCachedDateTime m_cachedLastFriendActionTime;
        public DateTime LastFriendActionTime
        {
            get
            {
                return m_cachedLastFriendActionTime.Value;
            }
            set
            {
                m_cachedLastFriendActionTime.Value = value;
            }
        }

        private UPCachedDateTime m_creationDate;
        public DateTime CreationDate
        {
            get
            {
                return m_creationDate.Value;
            }
            set
            {
                m_creationDate.Value = value; 
            }
        }

		/// <summary>
		/// Converts through StringConverter on every read and write. IsBirthdaySet reports whether
		/// the raw string is non-null.
		/// </summary>
		public DateTime Birthday
		{
			get
			{
				return StringConverter.GetInstance().String2DateTime(m_profileRaw.birthday);
			}
			set
			{
				m_profileRaw.birthday = StringConverter.GetInstance().DateTime2String(value);
			}
		}

		public enum GenderType
		{
			Unknown,
			Male,
			Female
		}

		/// <summary>
		/// Maps the raw string to the enum, and the comparison is case-sensitive. A null or empty
		/// value gives Unknown, and any other string, such as "Male", is logged and also gives
		/// Unknown.
		/// </summary>
		public GenderType Gender
		{
			get
			{
				if(ProfileRaw.gender == null || ProfileRaw.gender.Equals(String.Empty))
					return GenderType.Unknown;

				if(ProfileRaw.gender.Equals("male"))
					return GenderType.Male;

				if(ProfileRaw.gender.Equals("female"))
					return GenderType.Female;

				LOG.Error("Unexpected gender value in the profile: " + ProfileRaw.gender);
				return GenderType.Unknown;
			}

			// Writing Unknown stores an empty string, which the getter reads back as Unknown.
			set
			{
				if(value == GenderType.Unknown)
					ProfileRaw.gender = string.Empty;
				else if(value == GenderType.Male)
					ProfileRaw.gender = "male";
				else if(value == GenderType.Female)
					ProfileRaw.gender = "female";
			}
		}

		public enum AgeRangeType
		{
			Unknown,
			From_13_to_17,
			From_18_to_20,
			From_21,
		}

		/// <summary>
		/// The raw strings are "13-17", "18-20" and "21-". The last one has a trailing dash, which
		/// matches what SetAgeRange produces when max is null.
		/// </summary>
		public AgeRangeType AgeRange
		{
			get
			{
				if (ProfileRaw.age_range == null || ProfileRaw.age_range.Equals (String.Empty))
					return AgeRangeType.Unknown;

				if (ProfileRaw.age_range.Equals ("13-17"))
					return AgeRangeType.From_13_to_17;

				if (ProfileRaw.age_range.Equals ("18-20"))
					return AgeRangeType.From_18_to_20;

				if (ProfileRaw.age_range.Equals ("21-"))
					return AgeRangeType.From_21;

				LOG.Error ("Unexpected age range value in the profile: " + ProfileRaw.age_range);
				return AgeRangeType.Unknown;
			}

			set
			{
				switch (value) 
				{
				case AgeRangeType.From_13_to_17:
					ProfileRaw.age_range = "13-17";
					break;

				case AgeRangeType.From_18_to_20:
					ProfileRaw.age_range = "18-20";
					break;

				case AgeRangeType.From_21:
					ProfileRaw.age_range = "21-";
					break;

				case AgeRangeType.Unknown:
					ProfileRaw.age_range = string.Empty;
					break;

				// Reached only for enum values outside the declared members, for example an int
				// cast to AgeRangeType.
				default:
					LOG.Error ("Unknown age range value: " + value);
					ProfileRaw.age_range = string.Empty;
					break;
				}
			}
		}
		
		/// <summary>
		/// min must be non-null, because min.Equals is called on it. Worked examples: ("18", "20")
		/// stores "18-20", and ("21", null) stores "21-". ("13", null) logs an error and stores an
		/// empty string. ("21", "30") stores "21-30", which the AgeRange getter then logs as
		/// unexpected and reads as Unknown.
		/// </summary>
		public void SetAgeRange(string min, string max)
		{
			if(!min.Equals ("13") && !min.Equals ("18") && !min.Equals ("21")) 
			{
				LOG.Error ("Invalid age range min value: " + min);
				ProfileRaw.age_range = string.Empty;				
			}
			else if (max == null && !min.Equals ("21")) 
			{
				LOG.ErrorFormat ("Invalid age range max value: {0} to {1}", min, max);
				ProfileRaw.age_range = string.Empty;				
			}
			else
			{
				ProfileRaw.age_range = (min + '-');
				if (max != null)
					ProfileRaw.age_range += max;
			}
		}
		
		public void SetUnknownAgeRange()
		{
			ProfileRaw.age_range = string.Empty;
		}

        private UPCachedDateTime m_cachedUnlimStaminaEndDate;
        public DateTime UnlimStaminaEndDate
        {
            get
            {
                return m_cachedUnlimStaminaEndDate.Value;
            }
            set
            {
                m_cachedUnlimStaminaEndDate.Value = value;
            }
        }

        private UPCachedDateTime m_cachedUnlimEnergyEndDate;
        public DateTime UnlimEnergyEndDate
        {
            get
            {
                return m_cachedUnlimEnergyEndDate.Value;
            }
            set
            {
                m_cachedUnlimEnergyEndDate.Value = value;
            }
        }

		/// <summary>
		/// Only null counts as unset, so an empty birthday string counts as set.
		/// </summary>
		public bool IsBirthdaySet
		{
			get
			{
				return ProfileRaw.birthday != null;
			}
		}

		public string Country
		{
			get
			{
				return m_profileRaw.country;
			}
			set
			{
				m_profileRaw.country = value;
			}
		}

		/// <summary>
		/// Created in the constructors, not in InitFromRaw, so that the new-profile path can pass
		/// currentTime. Energy and Stamina always return the same instances.
		/// </summary>
		private UPEnergy m_enegy;
		
		public UPEnergy Energy
		{
			get
			{
				return m_enegy;
			}
		}

		private UPEnergy m_stamina;

		public UPEnergy Stamina
		{
			get
			{
				return m_stamina;
			}
		}
		
		private UPStats m_stats;
		
		public UPStats Stats
		{
			get
			{
				return m_stats;
			}
		}
		
		public int RateMeNextLevelFacebook
		{
			get
			{
				return m_profileRaw.rate_me_next_level_fb;
			}
			set
			{
				m_profileRaw.rate_me_next_level_fb = value;
			}
		}

		public int RateMeNextLevelAnadroid
		{
			get
			{
				return m_profileRaw.rate_me_next_level_android;
			}
			set
			{
				m_profileRaw.rate_me_next_level_android = value;
			}
		}

		public int RateMeNextLevelIOS
		{
			get
			{
				return m_profileRaw.rate_me_next_level_ios;
			}
			set
			{
				m_profileRaw.rate_me_next_level_ios = value;
			}
		}

		public int RateMeNextLevelAmazon
        {
			get
			{
				return m_profileRaw.rate_me_next_level_amazon;
			}
			set
			{
				m_profileRaw.rate_me_next_level_amazon = value;
			}
		}

		public int ShinersBought
		{
			get
			{
				return m_profileRaw.shiners_bought;
			}
			set
			{
				m_profileRaw.shiners_bought = value;
			}
		}

        public int MaxFriendsCount
        {
            get
            {
                return m_profileRaw.max_friends_count;
            }
            set
            {
                m_profileRaw.max_friends_count = value;
            }
        }

        public int MaxPendingFriendsCount
        {
            get
            {
                return m_profileRaw.max_pending_friends_count;
            }
            set
            {
                m_profileRaw.max_pending_friends_count = value;
            }
        }

        public int MaxTotalFriendsCount
        {
            get
            {
                return m_profileRaw.max_total_friends_count;
            }
            set
            {
                m_profileRaw.max_total_friends_count = value;
            }
        }

		public UPcollection<UPFish, JMFish> Fishes {get; private set;}

		public UPcollection<UPLargeStockOfFishes, JMLargeStockOfFishes> LargeStockOfFishes { get; private set; }

		public UPIdentifiedCollection<UPFriend, JMFriend, string> Friends { get; private set; }

		public UPIdentifiedCollection<UPFriendRequest, JMFriendRequest, string> FriendRequests { get; private set; }

        public UPIdentifiedCollection<UPFishingLocation, JMFishingLocation, string> FishingLocations { get; private set; }

		public UPIdentifiedCollection<UPLake, JMLake, string> Lakes { get; private set; }

        public UPIdentifiedCollection<Sponsor, string, string> Sponsors { get; private set; }

		public UPcollection<UPBaseItem, JMItem> Items { get; private set; }

		public UPIdentifiedCollection<UPClient, JMClient, string> Clients { get; private set; }

		public UPIdentifiedCollection<UPLoot, JMLoot, string> Loots { get; private set; }

        public UPIdentifiedCollection<UPLastTournament, JMLastTournament, string> LastTournaments { get; private set; }

		public UPIdentifiedCollection<UPTournament, JMTournament, string> Tournaments { get; private set; }
		
		public UPIdentifiedCollection<UPQuest, JMQuest, string> Quests { get; private set; }

		public UPIdentifiedCollection<UPQuestCompleted, JMQuestCompleted, string> QuestsCompleted { get; private set; }
		
		public UPIdentifiedCollection<UPMyRecordsTable, JMMyRecordsTable, string> MyRecordsTables { get; private set; }

        /// <summary>
        /// OfType keeps items whose runtime type is T or derives from T. Each call returns a new
        /// array, so adding to or removing from it does not change Items.
        /// </summary>
        private T[] GetItems<T>() where T : UPBaseItem
        {
            return Items.Objects.OfType<T>().ToArray();
        }

        public UPRod[] RodItems { get { return GetItems<UPRod>(); } }
        public UPReelAndLine[] ReelAndLineItems { get { return GetItems<UPReelAndLine>(); } }
        public UPLure[] LureItems { get { return GetItems<UPLure>(); } }
        public UPBaits[] BaitsItems { get { return GetItems<UPBaits>(); } }
        public UPFishFood[] FishFoodItems { get { return GetItems<UPFishFood>(); } }
        public UPTransport[] TransportItems { get { return GetItems<UPTransport>(); } }
        public UPCloth[] ClothItems { get { return GetItems<UPCloth>(); } }
        public UPFood[] FoodItems { get { return GetItems<UPFood>(); } }
        public UPDrink[] DrinkItems { get { return GetItems<UPDrink>(); } }
        public UPFishFinder[] FishFinderItems { get { return GetItems<UPFishFinder>(); } }
        public UPSupport[] SupportItems { get { return GetItems<UPSupport>(); } }
        public UPTournamentInvitation[] TournamentInvitationItems { get { return GetItems<UPTournamentInvitation>(); } }
        public UPEquippedItems EquippedItems { get; private set; }

        private UPField m_field;
		public UPField Field
		{
			get
			{
				return m_field;
			}
		}

		/// <summary>
		/// Returns a copy; changing the array leaves the raw list untouched.
		/// </summary>
		public string[] CompletedFBTransactions
		{
			get 
			{
				return ProfileRaw.completed_fb_transactions.ToArray(); 
			}
		}
	}
}
