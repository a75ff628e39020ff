/*
 * Keeps the player's own record results per owner and building inside the profile's
 * MyRecordsTables, and merges them into record tables read from another user's building. Init must
 * be called with the profile before any instance method, since they all read Profile. When a
 * stored result, place or timestamp changes, or a record is removed, UpdateProfile is called on
 * the manager passed to the constructor. The static methods find a building's records property in
 * a user's profile and compute rewards from a prize list sorted by ascending MaxResult.
 * MergeRecordsTableWithMyRecord combines both sides and reports the player's place before and
 * after.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

namespace SocialFishing.UserProfile
{
	public class UserProfileRecordsManager
	{
		/// <summary>
		/// Manager used to persist changes through UpdateProfile and to read the current user's id
		/// during a merge.
		/// </summary>
		UserProfileManager m_manager;

		public UserProfileRecordsManager (UserProfileManager manager)
		{
			m_manager = manager;
			m_manager.ToString ();
		}

		/// <summary>
		/// Set by Init; every instance method dereferences it, so it must be assigned first.
		/// </summary>
		public UPProfile Profile { get; set; }

		public void Init (UPProfile profile)
		{
			Profile = profile;
		}

		/// <summary>
		/// The asserts require that the lake belongs to the friend profile currently being visited
		/// and that the building stands on that lake. The building is only checked here; the
		/// location is generated from the lake alone.
		/// </summary>
		public Catalog.FishingLocation GenerateFishingLocationForCompetition (UPBuilding building, UPLake lake)
		{
			IxleNor.Debug.Assert (building != null, "building is null");
			IxleNor.Debug.Assert (lake != null, "lake is null");
			IxleNor.Debug.Assert (FriendVisitingManager.GetInstance ().FriendProfile.Lakes.Objects.Contains (lake),
                                    "Can set records only in visitor mode" + lake + ", " + building);
            IxleNor.Debug.Assert (lake.Buildings.Objects.Contains (building),
                                    "Lake must contain specified building" + lake + ", " + building);

			return FriendVisitingManager.GetInstance ().GenerateFishingLocationForLake (lake);;
		}

		#region My records

		/// <summary>
		/// Flattens the record lists of all owner tables into one array, so records of several
		/// owners appear together.
		/// </summary>
		public UPMyRecord[] GetAllMyRecords ()
		{            
			return Profile.MyRecordsTables.Objects.SelectMany (x => x.Records.Objects).ToArray ();
		}

		/// <summary>
		/// Returns null both when the owner has no table yet and when the table has no entry for
		/// this building.
		/// </summary>
		public UPMyRecord GetMyRecord (string ownerId, string buildingId)
		{
			UPMyRecord record = null;

			UPMyRecordsTable ownerTable = Profile.MyRecordsTables.GetObjectByIdentifier (ownerId);

			// Если таблицы рекордов для владельца еще нет, что указанному зданию не было установлено рекорда
			if (ownerTable != null)
				record = ownerTable.Records.GetObjectByIdentifier (buildingId);

			return record;
		}

		#endregion
		#region Static methods

		/// <summary>
		/// Searches every building in the user's profile that has a records property and returns
		/// the first whose BuildingUID matches, or null when none does.
		/// </summary>
		public static UPRecordsProperty GetRecordsProperty (UPUser user, string buildingId)
		{
			IEnumerable<UPBuilding> allBuildings = UserProfileBuildingsManager.GetAllBuildingsFromProfile (user.Profile);

			IEnumerable<UPBuilding> haveRecordBuildings = allBuildings.Where ((x) => x.RecordsProperty != null);
			UPBuilding foundRecordBuilding = haveRecordBuildings.FirstOrDefault ((x) => x.RecordsProperty.BuildingUID == buildingId);

			if (foundRecordBuilding != null)
				return foundRecordBuilding.RecordsProperty;

			return null;
		}

		/// <summary>
		/// Estimates the first-place reward. With existing records it uses the first stored result.
		/// With none it uses 90% of the lowest prize threshold; with no prizes the result stays 0,
		/// and GetRewardForPlace then returns null.
		/// </summary>
		public static Catalog.Reward GetPossibleReward (Catalog.RecordsUnlock recordsInfo, UPRecordsProperty recordsState)
		{
			UPRecord[] myRecords = recordsState.Records.Objects;
			
			float result;
			
			if (myRecords.Length > 0) {
				result = recordsState.Records.Objects [0].Result;
				
				return GetRewardForPlace (recordsInfo.Prizes, 0, result);
			} else {
				result = 0f;
				
				if (recordsInfo.Prizes.Length > 0) {
					// For example, a first MaxResult of 100 gives 90, which is below 100, so the
					// first prize is chosen.
					result = recordsInfo.Prizes [0].XmlModel.MaxResult * 0.9f;
				}
				
				return GetRewardForPlace (recordsInfo.Prizes, 0, result);
			}
		}
                
        /// <summary>
        /// Picks the first prize whose MaxResult is above the result, or the last prize when the
        /// result reaches every threshold. Only places below RecordsTopPlacesThatGetRewards get a
        /// reward.
        /// </summary>
        public static Catalog.Reward GetRewardForPlace(Catalog.RecordsUnlock.RecordPrize[] prizesSortedByMaxResult, int place, float result)
        {
        	float lastMaxResult = float.MinValue;
        	
        	// A zero result means no record was set, so there is no reward.
        	if (result == 0f)
        		return null;
                        
            if (place < ProfileManagerConstants.RecordsTopPlacesThatGetRewards) {
                Catalog.RecordsUnlock.RecordPrize fallbackPrize = null;
                if (prizesSortedByMaxResult.Length > 0) {
                    // The last prize has the highest threshold and catches results at or above all
                    // MaxResult values.
                    fallbackPrize = prizesSortedByMaxResult[prizesSortedByMaxResult.Length - 1];
                }
                
            	foreach (var prize in prizesSortedByMaxResult) {
                    IxleNor.Debug.Assert(lastMaxResult < prize.XmlModel.MaxResult, "Prizes must be sorted by MaxResult (ascending)");
                    lastMaxResult = prize.XmlModel.MaxResult;
                    
                	// Place 0 gets the prize's own reward. A lower place gets a new reward that
                	// holds only coins, halved once per place and rounded up.
                	if (result < prize.XmlModel.MaxResult || prize == fallbackPrize) {
                		if (place == 0) {
                			return prize.Reward;
                		} else {
                			// For example, 100 coins at place 2 gives 100 × 0.25 = 25, and at
                			// place 3 gives 12.5, rounded up to 13.
                			float multiplier = Mathf.Pow(0.5f, (float)place);
                			int reducedCoins = Mathf.CeilToInt((float)prize.Reward.XmlModel.Coins * multiplier);
                			
                            var xmlModel = new Catalog.XMLModel.Reward();
                            xmlModel.Coins = reducedCoins;
                			return new Catalog.Reward(xmlModel);
                		}
                	}
                }
                
                // Reached only when the prize array is empty.
                return null;
            }
            
            return null;
        }
		#endregion

		#region RecordsProperty

        /// <summary>
        /// Returns the stored record for this owner and building, creating it when it is missing. A
        /// new record is attached to the profile at once, and a new owner table is created for it
        /// if needed.
        /// </summary>
        private UPMyRecord CreateOrGetMyRecord (string ownerId, string buildingId, bool canCollectAfterCreate)
        {
			UPMyRecord record = null;

            UPMyRecordsTable ownerTable = Profile.MyRecordsTables.GetObjectByIdentifier (ownerId);

            // Если таблицы рекордов для владельца еще нет, что указанному зданию не было установлено рекорда
			if (ownerTable != null)
				record = ownerTable.Records.GetObjectByIdentifier (buildingId);

			if (record == null) {
				// Starts from result 0, the earliest timestamp and place int.MaxValue, so any
				// positive result or real timestamp counts as an improvement.
				record = new UPMyRecord (buildingId, 0, DateTime.MinValue, int.MaxValue, canCollectAfterCreate);
				
				if (ownerTable == null)
                {
					ownerTable = new UPMyRecordsTable (ownerId, record);
					Profile.MyRecordsTables.AddObject (ownerTable);
				} else {
                    ownerTable.Records.AddObject (record);
                }
			}
			
			return record;
        }

		/// <summary>
		/// Stores the result only if it is positive and strictly beats the stored one. Result,
		/// timestamp and place are then replaced together.
		/// </summary>
		public bool TryAddMyRecord (string ownerId, string buildingId, float result, int place, DateTime timestamp, bool canCollect)
		{
            if (result <= 0f)
            {
                return false;
            }

			// Поиск таблицы рекордов для указанного владельца
            UPMyRecord record = CreateOrGetMyRecord(ownerId, buildingId, canCollect);

            // Equal results are rejected, so resubmitting the same score returns false and does
            // not touch the timestamp.
            if (result <= record.Result) {
                return false;
            }

            record.Result = result;
            record.TimeStamp = timestamp;
            record.Place = place;

			m_manager.UpdateProfile ();
			
			return true;
		}

		/// <summary>
		/// Unlike TryAddMyRecord, result and timestamp are merged independently. For example,
		/// stored 50 at T1 plus incoming 40 at T2 &gt; T1 keeps 50 but moves the timestamp to T2.
		/// </summary>
		public bool UpdateMyRecord (string ownerId, string buildingId, float result, int place, DateTime timestamp, bool canCollect)
		{
			bool changed = false;

            UPMyRecord record = CreateOrGetMyRecord(ownerId, buildingId, canCollect);

            if (result > record.Result)
            {
                record.Result = result;
                record.Place = place;
                changed = true;
            }

			// The place only follows a better result; a newer timestamp alone leaves the place
			// unchanged.
			if (timestamp > record.TimeStamp) {
				record.TimeStamp = timestamp;
				changed = true;
			}

            if (changed)
            {
                m_manager.UpdateProfile ();
            }
			
			return changed;
		}

		/// <summary>
		/// Looks the record up by its BuildingUID and removes it. An owner table left with no
		/// records is removed too, so no empty tables remain.
		/// </summary>
		public void RemoveMyRecord (string ownerId, UPMyRecord myRecord)
		{
			UPMyRecordsTable ownerTable = Profile.MyRecordsTables.GetObjectByIdentifier (ownerId);

			if (ownerTable != null && ownerTable.Records.IsObjectExists (myRecord.BuildingUID)) {
				ownerTable.Records.RemoveObject (myRecord);

				// Если удален последней рекорд в таблице - таблица тоже удаляется
				if (ownerTable.Records.Objects.Length == 0)
					Profile.MyRecordsTables.RemoveObject (ownerTable);

				m_manager.UpdateProfile ();
			}
		}

		/// <summary>
		/// Builds the table as fetched, with places numbered from 0 in the given order, and records
		/// the player's entry in it. If the local record is newer, or the table has no entry for
		/// the player, the local entry replaces the old one and the table is re-sorted and cut to
		/// RecordsTableSize.
		/// </summary>
		public MergeRecordsTableWithMyRecordResult MergeRecordsTableWithMyRecord (UPUser owner, UPRecordsProperty records)
		{
			IxleNor.Debug.Assert (owner != null, "owner is null");
			IxleNor.Debug.Assert (records != null, "records is null");
			IxleNor.Debug.Assert (GetRecordsProperty (owner, records.BuildingUID) != null, "Records building must belong to owner");

            var result = new MergeRecordsTableWithMyRecordResult();

			string ownerId = owner.UserId;
			string buildingId = records.BuildingUID;
			string myId = m_manager.GetUserID ();
			string myName = Profile.Name;

            List<RecordEntry> entriesWithMe = new List<RecordEntry>();
            RecordEntry myOldEntry = null;

            // Places follow the incoming order, so that array is expected to be sorted best first.
            int oldPlace = 0;
			foreach (UPRecord entry in records.Records.Objects)
            {
				RecordEntry recordEntry = new RecordEntry (ownerId, buildingId, entry, oldPlace);
                entriesWithMe.Add (recordEntry);

                if (entry.UserId == myId)
                {
                    IxleNor.Debug.Assert(myOldEntry == null, "There should be only one my old entry");
                    myOldEntry = recordEntry;
                    // Both start at the old place; myNewPlace changes only if the local record is
                    // merged in.
                    result.myOldPlace = recordEntry.Place;
                    result.myNewPlace = recordEntry.Place;
                }
                ++oldPlace;
			}

			UPMyRecord myRecord = GetMyRecord (ownerId, buildingId);

			if (myRecord != null) {
				RecordEntry myRecordEntry = new RecordEntry (ownerId, myId, myName, myRecord);

                // The local record is expected never to be older than what the table holds for the
                // player.
                IxleNor.Debug.Assert(myOldEntry == null || myRecordEntry.TimeStamp >= myOldEntry.TimeStamp, "MyRecords entry must have newer or same timestamp as entry in RecordsProperty");

                // With equal timestamps the table is kept as fetched.
                if (myOldEntry == null || myRecordEntry.TimeStamp > myOldEntry.TimeStamp)
				{
					// When the table had no entry for the player, myOldEntry is null and nothing
					// is removed.
					entriesWithMe.Remove(myOldEntry);
					entriesWithMe.Add (myRecordEntry);
					
					// OrderByDescending is stable, so the local entry, added last, ranks below
					// others with an equal result. For example, results 50, 30, 20, a size of 3
					// and a local 40 give 50, 40, 30; 40 takes place 1 and 20 is dropped.
					RecordEntry[] entries = entriesWithMe.OrderByDescending((RecordEntry entry) => entry.Result).Take(ProfileManagerConstants.RecordsTableSize).ToArray();
					
					int newPlace = 0;
					// Stays NO_PLACE if the local entry falls outside the table size after
					// truncation.
					result.myNewPlace = MergeRecordsTableWithMyRecordResult.NO_PLACE;
                    foreach (RecordEntry entry in entries)
					{
						entry.Place = newPlace;
						if (entry == myRecordEntry) {
                            result.myNewPlace = newPlace;
                            result.myNewPoints = entry.Result;
                            result.timestamp = entry.TimeStamp;
                            // Set only when the player's entry survives truncation.
                            result.friendHasOutdatedTable = true;
                        }
						++newPlace;
					}
					
			        result.entries = entries;
                }
			}

            // Without a merge the entries keep their original order and places.
            if (result.entries == null) {
                result.entries = entriesWithMe.ToArray();
            }
			return result;
		}
		#endregion
	}

	/// <summary>
	/// One row of a records table, built either from a table record with an explicit place or from
	/// the player's stored record.
	/// </summary>
	public class RecordEntry
	{
		public RecordEntry (string ownerId, string recordBuildingUID, string userId, string userName, float result, DateTime timestamp, int place)
		{
			OwnerId = ownerId;
			RecordBuildingUID = recordBuildingUID;
			UserId = userId;
			UserName = userName;
			Result = result;
			TimeStamp = timestamp;
			Place = place;
		}
		
		public RecordEntry (string ownerId, string buildingId, UPRecord record, int place)
		{
			OwnerId = ownerId;
			RecordBuildingUID = buildingId;
			UserId = record.UserId;
			UserName = record.UserName;
			Result = record.Result;
			TimeStamp = record.TimeStamp;
			Place = place;
		}

		/// <summary>
		/// Takes Place from the stored record; a merge renumbers it.
		/// </summary>
		public RecordEntry (string ownerId, string myId, string myName, UPMyRecord record)
		{
			OwnerId = ownerId;
			RecordBuildingUID = record.BuildingUID;
			UserId = myId;
			UserName = myName;
			Result = record.Result;
			TimeStamp = record.TimeStamp;
			Place = record.Place;
		}

		public string OwnerId { get; private set; }

		public string RecordBuildingUID { get; private set; }

		public string UserId { get; private set; }

		public string UserName { get; private set; }

        public float Result { get; private set; }

        public DateTime TimeStamp { get; private set; }

        /// <summary>
        /// Writable so the merge can renumber places after sorting.
        /// </summary>
        public int Place { get; set; }

		public override string ToString ()
		{
			return string.Format ("[RecordEntry: OwnerId={0}, RecordBuildingUID={1}, UserId={2}, UserName={3}, Result={4}, TimeStamp={5}, Place={6}]",
								  OwnerId, RecordBuildingUID, UserId, UserName, Result, TimeStamp, Place);
		}
	}

	/// <summary>
	/// Merge outcome: the resulting rows, the player's old and new place, and the player's points
	/// and timestamp when the merged entry survives.
	/// </summary>
	public class MergeRecordsTableWithMyRecordResult
	{
        /// <summary>
        /// Marks "no place"; ToString prints "no" for it.
        /// </summary>
        public const int NO_PLACE = int.MaxValue;
        public RecordEntry[] entries;
        public int myOldPlace = NO_PLACE;
        public int myNewPlace = NO_PLACE;
        public float myNewPoints;
        public System.DateTime timestamp;
        public bool friendHasOutdatedTable;

        public override string ToString ()
		{
			return string.Format ("[MergeRecordsTableWithMyRecordResult] entries:{0},\nmyOldPlace:{1},\nmyNewPlace:{2},\nmyNewPoints:{3},\nfriendHasOutdatedTable:{4}",
                                  IxleNor.ArrayExtensions.ElementsToString(entries), myOldPlace != NO_PLACE ? myOldPlace.ToString() : "no", myNewPlace != NO_PLACE ? myNewPlace.ToString() : "no", myNewPoints.ToString(), friendHasOutdatedTable.ToString());
		}
	}
}
