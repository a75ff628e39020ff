namespace SocialFishing.UserProfile
{
	/// <summary>
	/// The users parsed from a profiles list answer.
	/// </summary>
	public class UPUsersArray
	{
		public UPUsersArray(UPUser[] userProfiles)
		{
			UserProfiles = userProfiles;
		}

		public UPUser[] UserProfiles { get; private set; }
	}
}
