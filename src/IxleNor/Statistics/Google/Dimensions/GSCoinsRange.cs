/*
 * Reports the coin balance as a bucket label in dimension cd10; the parameterless constructor
 * reads the balance from UserProfileManager's profile.
 */
using IxleNor.Statistics.Google.Base;

using SocialFishing.UserProfile;

namespace IxleNor.Statistics.Google.Dimensions {

public class GSCoinsRange : BaseGSDimension
{
	protected GSCoinsRange (int coinsCount)
	{
		string level;
		
		// Comparisons are strict, so a boundary value lands in the lower bucket: 1000 gives "300 -
		// 1000", and zero or a negative count gives "0 - 30".
		if (coinsCount > 1000000) {
			level = "+1000000";
		} else if (coinsCount > 300000) {
		    level = "300000 - 1000000";
		} else if (coinsCount > 100000) {
			level = "100000 - 300000";
		} else if (coinsCount > 30000) {
			level = "30000 - 100000";
		} else if (coinsCount > 10000) {
			level = "10000 - 30000";
		} else if (coinsCount > 3000) {
			level = "3000 - 10000";
		} else if (coinsCount > 1000) {
			level = "1000 - 3000";
		} else if (coinsCount > 300) {
			level = "300 - 1000";
		} else if (coinsCount > 100) {
			level = "100 - 300";
		} else if (coinsCount > 30) {
			level = "30 - 100";
		} else {
			level = "0 - 30";
		}
		
		AddParameter("cd10", level);
	}
	
	public GSCoinsRange () : this (GameObjectGameSingleton<UserProfileManager>.GetInstance ().GetProfile().Profile.Coins)
	{
	}
}
}
