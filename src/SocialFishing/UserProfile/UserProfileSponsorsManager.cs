/*
 * Adds a catalog sponsor to the assigned profile's sponsor list and saves the profile through the
 * UserProfileManager singleton.
 */
using UnityEngine;
using SocialFishing.Catalog;

namespace SocialFishing.UserProfile
{
	public class UserProfileSponsorsManager
	{
		public UserProfileSponsorsManager (UserProfileManager manager)
		{
		}
		
		public UPProfile Profile { get; set; }

		public void AddNewSponsor(Sponsor sponsor)
		{
			Profile.Sponsors.AddObject(sponsor);
			
			UserProfileManager.GetInstance().UpdateProfile();
		}
	}
}
