/*
 * Reports four registration dimensions: whole days (cd2) and whole weeks (cd3) since the profile
 * was created, the creation year (cd4) and its week of the year (cd5).
 */
using System;

using IxleNor.Statistics.Google.Base;

using SocialFishing.UserProfile;

namespace IxleNor.Statistics.Google.Dimensions {

public class GSRegistrationDate : BaseGSDimension
{
	protected GSRegistrationDate (DateTime profileCreateDate)
	{
		AddParameter ("cd2", (MainTimer.Now - profileCreateDate).Days.ToString ());
		
		var weeksFromRegistrationDate = (MainTimer.Now - profileCreateDate).Days / 7;
		AddParameter ("cd3", weeksFromRegistrationDate.ToString ());
		
		AddParameter ("cd4", profileCreateDate.Year.ToString ());
		
		// Rounds DayOfYear/7 up: day 7 gives 1, day 8 gives 2, day 366 gives 53.
		int week = (profileCreateDate.DayOfYear / 7) + (profileCreateDate.DayOfYear % 7 == 0 ? 0 : 1);
		AddParameter ("cd5", week.ToString ());
	}
	
	public GSRegistrationDate () : this (GameObjectGameSingleton<UserProfileManager>.GetInstance ().GetProfile().Profile.CreationDate)
	{
		
	}
}
}
