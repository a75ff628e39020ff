/*
 * Reports as dimension cd12 whether the current session is a guest, as "1" or "0".
 */
using IxleNor.Statistics.Google.Base;

using SocialFishing.UserProfile;

namespace IxleNor.Statistics.Google.Dimensions {

public class GSGuestUser : BaseGSDimension
{
	protected GSGuestUser (bool isGuestUser)
	{
		AddParameter ("cd12", isGuestUser ? "1" : "0");
	}
	
	public GSGuestUser () : this(GameObjectGameSingleton<UserSessionManager>.GetInstance().IsUserAGuest())
	{
		
	}
}
}
