/*
 * Holds what a login returns: the login type, the user ID, the profile, its initial version and
 * the initial events.
 */
using System;
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
	public class USBaseLoginResult
	{
		public enum LoginType
		{
			Guest,
			Facebook
		}

		public USBaseLoginResult(LoginType loginType, string userId, UPUser profile, UPVersion initialProfileVersion, UPEvent[] initialEvents)
		{
			Type = loginType;
			UserId = userId;
            InitialEvents = initialEvents;
			Profile = profile;
			InitialProfileVersion = initialProfileVersion;
		}

		public LoginType Type { get; private set; }
		public string UserId { get; private set; }
        /// <summary>
        /// Type, UserId and InitialEvents are fixed at construction, while Profile and
        /// InitialProfileVersion have public setters and can be replaced later.
        /// </summary>
        public UPEvent[] InitialEvents { get; private set; } 
		public UPUser Profile { get; set; }
		public UPVersion InitialProfileVersion { get; set; }
	}
}
