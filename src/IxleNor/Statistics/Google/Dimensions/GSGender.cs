/*
 * Reports the profile's gender as dimension cd8. A gender value other than Unknown, Male or Female
 * adds nothing, leaving this dimension's parameter set empty.
 */
using IxleNor.Statistics.Google.Base;

using SocialFishing.UserProfile;

namespace IxleNor.Statistics.Google.Dimensions {

public class GSGender : BaseGSDimension
{
	protected GSGender (UPProfile.GenderType gender)
	{
		switch (gender) {
		case UPProfile.GenderType.Unknown:
			AddParameter ("cd8", "Unknown");
			break;
		case UPProfile.GenderType.Male:
			AddParameter ("cd8", "Male");
			break;
		case UPProfile.GenderType.Female:
			AddParameter ("cd8", "Female");
			break;
		default:
			break;
		}
	}
	
	public GSGender () : this(GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile.Gender)
	{
	}
}
}
