/*
 * Reports the profile's total of bought shiners as dimension cd7, written as a decimal string read
 * from UserProfileManager's profile.
 */
using IxleNor.Statistics.Google.Base;

using SocialFishing.UserProfile;

namespace IxleNor.Statistics.Google.Dimensions {

public class GSShinersBought : BaseGSDimension
{
	protected GSShinersBought (int shinersCount)
	{
		AddParameter ("cd7", shinersCount.ToString ());
	}
	
	public GSShinersBought () : this(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.ShinersBought)
	{
	}
}
}
