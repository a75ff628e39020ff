/*
 * Reports as dimension cd6 "1" when the profile has bought any shiners (count above zero),
 * otherwise "0".
 */
using IxleNor.Statistics.Google.Base;

using SocialFishing.UserProfile;

namespace IxleNor.Statistics.Google.Dimensions {

public class GSPaidUser : BaseGSDimension
{
	protected GSPaidUser (bool isPaidUser)
	{
		AddParameter ("cd6", isPaidUser ? "1" : "0");
	}

	public GSPaidUser () : this(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.ShinersBought > 0)
	{
		
	}
}
}
