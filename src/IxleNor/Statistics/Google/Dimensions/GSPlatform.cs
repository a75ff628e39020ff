/*
 * Reports a platform name as dimension cd11; the parameterless constructor always sends "Android".
 */
using IxleNor.Statistics.Google.Base;

using SocialFishing.UserProfile;

namespace IxleNor.Statistics.Google.Dimensions {

public class GSPlatform : BaseGSDimension
{
	protected GSPlatform (string platformName)
	{
		AddParameter ("cd11", platformName);
	}

	public GSPlatform () : this("Android")
	{
		
	}
}
}
