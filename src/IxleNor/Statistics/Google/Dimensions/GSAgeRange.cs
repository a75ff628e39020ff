/*
 * Reports the player's age band as dimension cd9, or "Undefined" for guests or when no age can be
 * worked out. An age from the birthday is preferred; otherwise the profile's age-range choice
 * supplies the lower bound of its band.
 */
using IxleNor.Statistics.Google.Base;

using SocialFishing.UserProfile;

namespace IxleNor.Statistics.Google.Dimensions {

public class GSAgeRange : BaseGSDimension
{
	public GSAgeRange ()
	{
		string ageRange = "Undefined";
		
		if (!GameObjectGameSingleton<UserSessionManager>.GetInstance().IsUserAGuest()) {
			var profile = GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().Profile;
			
			int age = -1;
			
			if (profile.IsBirthdaySet) {
				var birthdayAge = DateTimeHelper.GetAge (profile.Birthday);
				
				// Only ages 14 to 99 are taken from the birthday; a birthday giving 13 falls back
				// to the age-range choice.
				if (birthdayAge > 13 && birthdayAge < 100) {
					age = birthdayAge;
				}
			}
			
			if (age == -1) {
				switch (profile.AgeRange) {
				case UPProfile.AgeRangeType.From_13_to_17:
					age = 13;
					break;
				case UPProfile.AgeRangeType.From_18_to_20:
					age = 18;
					break;
				case UPProfile.AgeRangeType.From_21:
					age = 21;
					break;
				default:
					break;
				}
			}
			
			if (age != -1) {
				// Bands include their lower bound, so 35 gives "35-45" and 13 gives "13-18"; an
				// unlisted AgeRange value leaves age at -1 and the label "Undefined".
				if (age >= 65) {
					ageRange = "65-100";
				} else if (age >= 55) {
					ageRange = "55-65";
				} else if (age >= 45) {
					ageRange = "45-55";
				} else if (age >= 35) {
					ageRange = "35-45";
				} else if (age >= 25) {
					ageRange = "25-35";
				} else if (age >= 21) {
					ageRange = "21-25";
				} else if (age >= 18) {
					ageRange = "18-21";
				} else if (age >= 13) {
					ageRange = "13-18";
				}
			}
		}
		
		AddParameter("cd9", ageRange);
	}
}
}
