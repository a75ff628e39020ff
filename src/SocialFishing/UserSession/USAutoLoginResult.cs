/*
 * Result of an automatic login; it adds to the base result an optional name from Facebook.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
	public class USAutoLoginResult : USBaseLoginResult
	{
		/// <summary>
		/// This constructor leaves NameFromFB null.
		/// </summary>
		public USAutoLoginResult(LoginType loginType, string userId, UPUser profile, UPVersion initialProfileVersion, UPEvent[] initialEvents)
            : base(loginType, userId, profile, initialProfileVersion, initialEvents)
		{
		}

		public USAutoLoginResult(LoginType loginType, string userId, UPUser profile, UPVersion initialProfileVersion, UPEvent[] initialEvents, string nameFromFB)
            : base(loginType, userId, profile, initialProfileVersion, initialEvents)
		{
			NameFromFB = nameFromFB;
		}

		public string NameFromFB { get; private set; }
	}
}
