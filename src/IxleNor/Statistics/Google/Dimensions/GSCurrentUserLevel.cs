/*
 * Reports the profile's level as dimension cd1, written as a decimal string; the parameterless
 * constructor reads it from UserProfileManager's profile.
 */
using IxleNor.Statistics.Google.Base;

using SocialFishing.UserProfile;

namespace IxleNor.Statistics.Google.Dimensions {

public class GSCurrentUserLevel : BaseGSDimension
{
	protected GSCurrentUserLevel (int level)
	{
		AddParameter ("cd1", level.ToString ());
	}
	
	public GSCurrentUserLevel () : this (GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Level)
	{
	}
}
}
