/*
 * Keeps the local player's competition records in sync with friends' record tables.
 * UpdateMyRecords rebuilds the player's own record entries from a profile, fetches each table
 * owner's profile through a chained one-by-one request loop, then merges each owner's table to
 * drop lost entries, adjust places and notify the GUI director. Record-set events raised by the
 * session manager take the other path: they are grouped by building and merged into the player's
 * own record tables, reporting top-user changes and friend results. The in-flight profile fetch
 * lives in the four getUserProfiles fields, which GetUserProfilesCancel nulls so that late
 * callbacks are ignored. SetGUIDirector must run before any notification, since those methods
 * dereference m_guiDirector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;
using IxleNor;

public class RecordsLogicHelper {
    private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger( typeof( RecordsLogicHelper ) );
	/// <summary>
	/// Batch size for each profile request; with 1, fetching N owners takes N sequential server
	/// calls.
	/// </summary>
	private const int MAX_NUMBER_OF_USER_IDS_IN_QUERY = 1;
	
	private string m_id;
	private RecordsGUIDirector m_guiDirector;
    private System.Action m_recordsUpdateCompleteCallback;

	/// <summary>
	/// Ids still waiting to be fetched, consumed from the front; null means no fetch is active or
	/// it was canceled.
	/// </summary>
	private List<string> getUserProfilesParamsLeft;
	/// <summary>
	/// Profiles collected so far; a success callback that finds this null discards its result,
	/// which is how cancellation takes effect.
	/// </summary>
	private List<UPUser> getUserProfilesResult;
	private System.Action<USGetProfilesResult> getUserProfilesResultHandler;
	private System.Action<USGetProfilesError> getUserProfilesErrorHandler;


	/// <summary>
	/// Subscribes to record-set events for the lifetime of the helper; Reset is the matching
	/// unsubscribe.
	/// </summary>
	public RecordsLogicHelper(string id) {
		m_id = id;
		LOG.Debug( "RecordsLogicHelper started: " + m_id );

		GameObjectGameSingleton<UserSessionManager>.GetInstance().RecordSetEventsHandler += HandleRecordSetEventsHandler;
	}

	public void SetGUIDirector( RecordsGUIDirector guiDirector ) {
		// The director may be assigned only once, and never to null.
		Debug.Assert( guiDirector != null && m_guiDirector == null );
		LOG.Debug( "RecordsLogicHelper, SetGUIDirector: " + m_id );
		m_guiDirector = guiDirector;
		// Clears any fetch state, so callbacks of a request started earlier no longer reach
		// handlers.
		GetUserProfilesCancel();
	}

	public void Reset() {
		// Cancels first so callbacks still pending after the unsubscribe do nothing.
		GetUserProfilesCancel();
		GameObjectGameSingleton<UserSessionManager>.GetInstance().RecordSetEventsHandler -= HandleRecordSetEventsHandler;
	}

	public void UpdateMyRecords( System.Action completeCallback ) {
		LOG.Debug( "Updating my records" );
		// The callback is replaced on each call and runs only on the success or empty path; on a
		// fetch failure OnGetProfilesFailed just logs, so it is never invoked.
		m_recordsUpdateCompleteCallback = completeCallback;
		UserProfileManager profileManager = GameObjectGameSingleton<UserProfileManager>.GetInstance();
        UPProfile profile = profileManager.GetProfile().Profile;
		
		// RecreateMyRecordEntries returns at once on null, so the visited friend's tables are
		// rebuilt when visiting, otherwise the player's own.
		RecreateMyRecordEntries( FriendVisitingManager.GetInstance().FriendUser );
		if( FriendVisitingManager.GetInstance().FriendUser == null ) {
			RecreateMyRecordEntries( profileManager.GetProfile() );
		}
		
		// One owner id per my-records table; all of them go into a single chained fetch.
		string[] ownerIds = profile.MyRecordsTables.Objects.Select( x => x.OwnerId ).ToArray();
		LOG.DebugFormat( "Getting {0} profiles of friends", ownerIds.Length );
		if( ownerIds.Length > 0 ) {
			// This handler runs only after every owner profile has been gathered.
			GetUserProfiles( ownerIds, ( USGetProfilesResult result ) => {
				UpdateMyRecordsInternal( result.Profiles );
				OnUpdateMyRecordsComplete();
			}, OnGetProfilesFailed );
		}
		else {
			OnUpdateMyRecordsComplete();
		}        
	}

    public void OnUpdateMyRecordsComplete()
    {
        if (m_recordsUpdateCompleteCallback != null)
        {
            m_recordsUpdateCompleteCallback();
        }
    }

	private void GetUserProfiles( string[] userIds, System.Action<USGetProfilesResult> resultHandler, System.Action<USGetProfilesError> errorHandler ) {
		// Starting a fetch overwrites the state of any previous one.
		getUserProfilesParamsLeft = userIds.CreateList();
		getUserProfilesResult = new List<UPUser>();
		getUserProfilesResultHandler = resultHandler;
		getUserProfilesErrorHandler = errorHandler;
		GetUserProfilesContinue();
	}
	
	/// <summary>
	/// Each success callback appends its profiles and calls this again, so requests run strictly
	/// one after another. Example with ids [a, b, c]: a is sent with 2 left, then b with 1 left,
	/// then c with 0 left, and the next call finds the list empty and hands all three profiles to
	/// GetUserProfilesResult.
	/// </summary>
	private void GetUserProfilesContinue() {
		if( getUserProfilesParamsLeft != null ) {
			if( getUserProfilesParamsLeft.Count > 0 ) {
				int count = Math.Min( MAX_NUMBER_OF_USER_IDS_IN_QUERY, getUserProfilesParamsLeft.Count );
				string[] userIds = getUserProfilesParamsLeft.GetRange( 0, count ).ToArray();
				getUserProfilesParamsLeft.RemoveRange( 0, count );
				LOG.DebugFormat( "Getting {0} profiles. {1} left", userIds.Length, getUserProfilesParamsLeft.Count );
				GameObjectGameSingleton<UserSessionManager>.GetInstance().GetUserProfiles( userIds, ( USGetProfilesResult result ) => {
					LOG.Debug( "GetUserProfiles success" );
					if( getUserProfilesResult != null ) {
						ContainerHelper.AddRange( getUserProfilesResult, result.Profiles );
						GetUserProfilesContinue();
					}
					else {
						LOG.Debug( "GetUserProfiles ignoring result, operation has been canceled" );
					}
				}, ( USGetProfilesError error ) => {
					// An error ends the chain; the remaining ids are never requested.
					GetUserProfilesError( error );
				});
			}
			else {
				GetUserProfilesResult();
			}
		}
	}
	
	/// <summary>
	/// Nulling these fields turns any pending success callback into a no-op.
	/// </summary>
	private void GetUserProfilesCancel() {
		LOG.Debug( "GetUserProfilesCancel" );
		getUserProfilesParamsLeft = null;
		getUserProfilesResult = null;
		getUserProfilesResultHandler = null;
		getUserProfilesErrorHandler = null;
	}
	
	/// <summary>
	/// Reached only once the pending list is empty; the handler is null after a cancel.
	/// </summary>
	private void GetUserProfilesResult() {
		LOG.Debug( "GetUserProfilesResult" );
		if( getUserProfilesResultHandler != null ) {
			getUserProfilesResultHandler( new USGetProfilesResult( getUserProfilesResult.ToArray() ) );
		}
	}

	private void GetUserProfilesError( USGetProfilesError error ) {
		LOG.Info( "GetUserProfilesError" );
		if( getUserProfilesErrorHandler != null ) {
			getUserProfilesErrorHandler( error );
		}
	}

	/// <summary>
	/// For every my-record entry, finds the fetched owner profile and that owner's table for the
	/// building, then merges: the entry is removed when the owner or building is gone or the player
	/// fell off the table, otherwise its place is updated.
	/// </summary>
	private void UpdateMyRecordsInternal( UPUser[] users ) {
		LOG.Debug( "Updating my records (internal)" );
		UserProfileManager profileManager = GameObjectGameSingleton<UserProfileManager>.GetInstance();
        UPProfile profile = profileManager.GetProfile().Profile;
		
		// ToDictionary throws if two fetched profiles share a UserId.
		var friendsMap = users.ToDictionary( x => x.UserId ); // Friend Id to Friend user
		
		bool hasChanges = false;
		
		foreach( var myRecordTable in profile.MyRecordsTables.Objects ) {
			foreach( var myRecord in myRecordTable.Records.Objects ) {

				LOG.DebugFormat( "MyRecord: owner:{0}\nmyrecord:{1}", myRecordTable.OwnerId, myRecord );

				UPUser owner;
				friendsMap.TryGetValue( myRecordTable.OwnerId, out owner );
				if( owner != null ) {
					UPRecordsProperty buildingRecordsProperty = owner.GetRecordsProperty( myRecord.BuildingUID );
					if( buildingRecordsProperty != null ) {
						LOG.DebugFormat( "RecordsProperty: owner:{0}\nbuildingId: {1}\nrecords:{2}", myRecordTable.OwnerId, buildingRecordsProperty.BuildingUID, buildingRecordsProperty.Records.Objects.ElementsToString() );
						
						MergeRecordsTableWithMyRecordResult mergeResult = profileManager.Records.MergeRecordsTableWithMyRecord( owner, buildingRecordsProperty );
						LOG.DebugFormat( "MergeResult: {0}", mergeResult );

						// A new place of int.MaxValue means the player's result is no longer in
						// the owner's table.
						if( mergeResult.myNewPlace == int.MaxValue ) {
							profileManager.Records.RemoveMyRecord( myRecordTable.OwnerId, myRecord );
							hasChanges = true;
							OnGotOffTable( owner, myRecord );
						}
						else {
							
                            LOG.Debug("Merge has outdaated table " + mergeResult.friendHasOutdatedTable);

							if ( mergeResult.friendHasOutdatedTable )   // Retry sending record table to friend, because friend has outdated record table and won't get the latest one
							{
								LOG.Debug("Resending record table to a freind since he has outdated one.");
								// The event carries the player's id, name, merged points and
								// timestamp and is posted to the table owner; its outcome is only
								// logged.
								UPRecordSetEvent eventToPost = new UPRecordSetEvent( myRecordTable.OwnerId, buildingRecordsProperty.BuildingUID,
                                            GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().UserId,
                                            GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Name,
                                            mergeResult.myNewPoints, mergeResult.timestamp );

								GameObjectGameSingleton<UserSessionManager>.GetInstance().PostCustomEvent(eventToPost.OwnerId, eventToPost,
								(USPostCustomEventResult result) =>
								{
									LOG.Warn("PostCustomEvent UPRecordSetEvent success");
								},
								(USPostCustomEventError error) =>
								{
									LOG.Warn("PostCustomEvent failed: " + error.ErrorDescription);
								});
							}											
							
							// Places are indexes, so a larger number is a worse rank: old 0 and
							// new 2 means the player dropped two spots. OnGotDownInTable runs
							// before Place is overwritten, so it still sees the old place.
							if( mergeResult.myNewPlace > mergeResult.myOldPlace ) {
								OnGotDownInTable( owner, myRecord, mergeResult.myNewPlace );
								myRecord.Place = mergeResult.myNewPlace;
								hasChanges = true;
							}
							else if( mergeResult.myNewPlace < mergeResult.myOldPlace ) {
								// An improved place is stored without any GUI notice.
								myRecord.Place = mergeResult.myNewPlace;
								hasChanges = true;
							}
						}
					}
					else {
						// The entry is dropped and the GUI is told the record building is gone.
						profileManager.Records.RemoveMyRecord( myRecordTable.OwnerId, myRecord );
						OnRecordBuildingDoesNotExist( owner, myRecord );
					}
				}
				else {
					profileManager.Records.RemoveMyRecord( myRecordTable.OwnerId, myRecord );
					OnOwnerDoesNotExist( myRecordTable.OwnerId, myRecord );
				}
			}
		}

        // The profile is saved only when an entry was removed for dropping off or its place
        // changed.
        if (hasChanges)
        {
            profileManager.UpdateProfile();
        }
	}

	/// <summary>
	/// Scans every building on the owner's profile that has a records table and stores an entry for
	/// each record belonging to the player. The place is the zero-based position in the table, so a
	/// record third in the list gets place 2.
	/// </summary>
	private void RecreateMyRecordEntries( UPUser owner ) {
        if( owner == null ) {
            return;
        }

		LOG.Debug( "Recreating my records" );
		UserProfileManager profileManager = GameObjectGameSingleton<UserProfileManager>.GetInstance();
		var buildings = UserProfileBuildingsManager.GetAllBuildingsFromProfile( owner.Profile ).Where( x => x.RecordsProperty != null );
		string myUserId = profileManager.GetProfile().UserId;
		foreach( var building in buildings ) {
			int place = 0;
			foreach( var record in building.RecordsProperty.Records.Objects ) {
				if( record.UserId == myUserId ) {
					bool recordUpdated = profileManager.Records.UpdateMyRecord( owner.UserId, building.RecordsProperty.BuildingUID, record.Result, place, record.TimeStamp, false ); // No need to save profile because we are in the middle of updating it from server.
					if( recordUpdated ) {
						LOG.DebugFormat( "Recreated (updated) myrecord entry: owner: {0}\nbuilding: {1}\nresult: {2}\nplace: {3}\ntimestamp: {4}",
							owner.UserId,
							building.RecordsProperty.BuildingUID,
							record.Result,
							place,
							record.TimeStamp );
					}
				}
				// Counts every row, not just the player's, so place matches the table position.
				++place;
			}
		}
	}
	
	/// <summary>
	/// Handles session record-set events: groups them by building, merges each group into the
	/// player's own table, raises top-user and per-friend result notices, then saves the profile
	/// with the processed event ids, all inside BeginUpdate/EndUpdate.
	/// </summary>
	private void UpdateMyRecordBuildings( UPRecordSetEvent[] events ) {
		LOG.Debug( "Updating my record buildings" );
		UserProfileManager profileManager = GameObjectGameSingleton<UserProfileManager>.GetInstance();
		profileManager.BeginUpdate();
		
		// Example: events for buildings X, X, Y give two groups, X with two events and Y with one.
		var recordSetEventsByBuildings = events.GroupBy( x => x.BuildingUID ).ToArray();
		foreach( var recordSetEvents in recordSetEventsByBuildings ) {
			string buildingUID = recordSetEvents.Key;
			LOG.DebugFormat( "Handling record set events for building {0}:\nevents: {1}", buildingUID, recordSetEvents.ToArray().ElementsToString() );
			// A building no longer on the profile skips its events, though their ids are still
			// passed to UpdateProfile below.
			UPRecordsProperty recordsProperty = profileManager.GetProfile().GetRecordsProperty( buildingUID );
			if( recordsProperty != null ) {
				// The first row is the top user because the merge sorts by result descending.
				string topUserIdBefore = GetTopUserId( recordsProperty );
				LOG.DebugFormat( "Table before merge:\ntopUser: {0}\ntable: {1}", topUserIdBefore, recordsProperty.Records.Objects.ElementsToString() );
				MergeEventsIntoBuilding( recordsProperty, recordSetEvents.ToArray() );
				string topUserIdAfter = GetTopUserId( recordsProperty );
				LOG.DebugFormat( "Table after merge:\ntopUser: {0}\ntable: {1}", topUserIdAfter, recordsProperty.Records.Objects.ElementsToString() );
				if( topUserIdAfter != topUserIdBefore ) {
					OnNewTopUser( recordsProperty );
				}

                // For each user who sent an event, reports each of that user's rows with its
                // 1-based table position.
                var eventsGroupedByUserId = recordSetEvents.GroupBy(x => x.UserId).ToArray();
				foreach(var eventGroup in eventsGroupedByUserId) {

					var userId = eventGroup.Key;
					var records = recordsProperty.Records.Objects.Where(record => record.UserId.Equals(userId));

					if(records != null && records.Count() > 0) {
	
						foreach(var record in records) {
							GameEventsManager.SharedInstance.OnFriendRecordCompetitionResultReceived(GameObjectGameSingleton<UserProfileManager>.GetInstance().Friends.GetFriendById(userId), Array.IndexOf(recordsProperty.Records.Objects, record) + 1);
						}								
					}
				}
			}
			else {
				LOG.DebugFormat( "Building {0} was removed, ignoring record set events", buildingUID );
			}
		}
		
		profileManager.UpdateProfile( events.Select( x => x.ID ).ToArray() );
		profileManager.EndUpdate();       
	}

	/// <summary>
	/// Null for an empty table, so the first record in an empty table counts as a new top user.
	/// </summary>
	private string GetTopUserId( UPRecordsProperty recordsProperty ) {
		if( recordsProperty.Records.Objects.Length > 0 ) {
			return recordsProperty.Records.Objects[ 0 ].UserId;
		}
		else {
			return null;
		}
	}

	/// <summary>
	/// Builds a userId-to-record map from the current table, replaces an entry only with a strictly
	/// newer event, then re-sorts by result descending and keeps RecordsTableSize rows. Newer wins
	/// even when lower: table alice 50 at t1 plus event alice 40 at t2 leaves alice at 40.
	/// </summary>
	private void MergeEventsIntoBuilding( UPRecordsProperty recordsProperty, UPRecordSetEvent[] newRecordEvents ) {
		var recordsMap = new Dictionary<string,UPRecord>(); // userId to record
		foreach( UPRecord record in recordsProperty.Records.Objects ) {
			recordsMap[ record.UserId ] = record;
		}

		int initialRecordCount = recordsProperty.Records.Objects.Length;
		foreach( UPRecordSetEvent recordEvent in newRecordEvents ) {
			var record = new UPRecord( recordEvent.UserId, recordEvent.UserName, recordEvent.Result, recordEvent.Timestamp );
			UPRecord currRecord = null;
			recordsMap.TryGetValue( record.UserId, out currRecord );
			// On an equal timestamp the existing record is kept.
			if( currRecord == null || record.TimeStamp > currRecord.TimeStamp ) {
				recordsMap[ record.UserId ] = record;				
			}
		}

		var updatedRecords = recordsMap.Values; 
		UPRecord[] newTopRecords = updatedRecords.OrderByDescending( x => x.Result ).Take( ProfileManagerConstants.RecordsTableSize ).ToArray();
		
		recordsProperty.Records.Clear();
		foreach( UPRecord record in newTopRecords ) {
			recordsProperty.Records.AddObject( record );
		}
		
		int endRecordCount = recordsProperty.Records.Objects.Length;
		// Only when an empty table gets its first rows, LastTime becomes the earliest record
		// timestamp, never later than MainTimer.Now.
		if( initialRecordCount == 0 && endRecordCount > 0 ) {
			DateTime leastRecordTimeStamp = MainTimer.Now;
			foreach( UPRecord record in recordsProperty.Records.Objects ) {
				if( record.TimeStamp < leastRecordTimeStamp ) {
					leastRecordTimeStamp = record.TimeStamp;
				}
			}
			recordsProperty.LastTime = leastRecordTimeStamp;
		}
		
		GameObjectGameSingleton<UserProfileManager>.GetInstance().UpdateProfile();
	}

	/// <summary>
	/// Logs the reward for places 1 to 4 at 99% of each prize tier's MaxResult; a MaxResult of 100
	/// gives a result of 99.
	/// </summary>
	private void DebugRecordsRewards() {
		RecordsUnlock singleRecord = CatalogManager.Shared.BuildingManager.GetBuilding( "building.singleWeightCompetition" ).GetAbility<RecordsUnlock>();
		RecordsUnlock totalRecord = CatalogManager.Shared.BuildingManager.GetBuilding( "building.totalWeightCompetition" ).GetAbility<RecordsUnlock>();
		
		LOG.Debug( "!!!!!!!!!!!!!!!!" );
		LOG.Debug( "Single: " + singleRecord );
		LOG.Debug( "Total: " + totalRecord );
		
		for( int i = 0; i < singleRecord.Prizes.Length; ++i ) {
			for( int place = 0; place < 4; ++place ) {
				float result = singleRecord.Prizes[ i ].XmlModel.MaxResult * 0.99f;
				Reward reward = UserProfileRecordsManager.GetRewardForPlace( singleRecord.Prizes, place, result );
				LOG.DebugFormat( "Single, {0}, {1}: {2}", place + 1, result, reward != null ? reward.ToString() : "null" );
			}
		}

		for( int i = 0; i < totalRecord.Prizes.Length; ++i ) {
			for( int place = 0; place < 4; ++place ) {
				float result = totalRecord.Prizes[ i ].XmlModel.MaxResult * 0.99f;
				Reward reward = UserProfileRecordsManager.GetRewardForPlace( totalRecord.Prizes, place, result );
				LOG.DebugFormat( "Total, {0}, {1}: {2}", place + 1, result, reward != null ? reward.ToString() : "null" );
			}
		}

	}

	private void OnOwnerDoesNotExist( string ownerId, UPMyRecord myRecord ) {
		LOG.InfoFormat( "OnOwnerDoesNotExist: owner: {0}\nmyRecord: {1}", ownerId, myRecord );		
	}

	private void OnRecordBuildingDoesNotExist( UPUser owner, UPMyRecord myRecord ) {
		LOG.InfoFormat( "OnRecordBuildingDoesNotExist: owner:{0}({1})\nmyRecord: {2}", owner.UserId, owner.Profile.Name, myRecord );
		m_guiDirector.ShowNoMoreRecordBuildingSold( owner.Profile.Name, myRecord );
	}

	/// <summary>
	/// The GUI is told only if the old place was in the top three (0 to 2).
	/// </summary>
	private void OnGotDownInTable( UPUser owner, UPMyRecord myRecord, int newPlace ) {
		LOG.InfoFormat( "OnGotDownInTable: owner:{0}({1})\nmyRecord: {2}\nnewPlace:{3}", owner.UserId, owner.Profile.Name, myRecord, newPlace );
		if( myRecord.Place < 3 ) {
			m_guiDirector.ShowNoMoreRecord( owner.Profile.Name, myRecord );
		}
	}

	private void OnGotOffTable( UPUser owner, UPMyRecord myRecord ) {
		LOG.InfoFormat( "OnGotOffTable: owner:{0}({1})\nmyRecord: {2}", owner.UserId, owner.Profile.Name, myRecord );
		if( myRecord.Place < 3 ) {
			m_guiDirector.ShowNoMoreRecord( owner.Profile.Name, myRecord );
		}
	}

	/// <summary>
	/// Only logs; the update completion callback is not called on this path.
	/// </summary>
	private void OnGetProfilesFailed( USGetProfilesError error ) {
		LOG.WarnFormat( "Get user profiles failed: {0}:{1}", error.Code, error.ErrorDescription );
	}

	private void HandleRecordSetEventsHandler( UPRecordSetEvent[] events ) {
		UpdateMyRecordBuildings( events );
	}

	/// <summary>
	/// Must follow a merge that left at least one row, since row 0 is read.
	/// </summary>
	private void OnNewTopUser( UPRecordsProperty recordsProperty ) {
		Debug.Assert( recordsProperty.Records.Objects.Length > 0, "Must have at least 1 record" );
		LOG.InfoFormat( "OnNewTopUser: {0}", recordsProperty.Records.Objects[ 0 ] );
		m_guiDirector.ShowNewTopUser( recordsProperty );
	}
}
