/*
 * Throttles record refreshes: UpdateRecordsWithHelper runs the helper's update with an empty
 * completion callback at most once per hour, timed by one static timestamp shared by all callers.
 */
using System;
using SocialFishing;
using SocialFishing.Catalog;
using SocialFishing.UserProfile;
using SocialFishing.UserSession;
using IxleNor;
using UnityEngine;
using log4net;

public class RecordsManager : GameObjectGameSingleton<RecordsManager> {
    static System.DateTime updateRecordsAt = System.DateTime.Now;

    protected override void InitSingletonInstance() {
		GameEventsManager.SharedInstance.UserLogin += Init;
	}
	
    public static void UpdateRecordsWithHelper( RecordsLogicHelper recordsHelper ) {
		if( ShouldUpdateRecords() ) {
			recordsHelper.UpdateMyRecords( ()=>{} );
		}
    }

    private static void Init() {
	}
    
	/// <summary>
	/// A passing check moves the next allowed time one hour ahead; a check at 10:00 blocks further
	/// updates until after 11:00.
	/// </summary>
	private static bool ShouldUpdateRecords() {
		if( System.DateTime.Now > updateRecordsAt ) {
			updateRecordsAt = System.DateTime.Now + TimeSpan.FromHours( 1 );
			return true;
		}
		return false;
	}
}
