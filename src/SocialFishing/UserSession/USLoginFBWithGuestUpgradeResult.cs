/*
 * Facebook login result that also records the name from Facebook and whether a guest profile was
 * upgraded.
 */
using System;
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USLoginFBWithGuestUpgradeResult : USBaseLoginResult
    {
        public USLoginFBWithGuestUpgradeResult(String userId, UPUser profile, UPVersion initialProfileVersion, UPEvent[] initialEvents, 
            string nameFromFB, bool isGuestUpgraded) 
            : base(LoginType.Facebook, userId, profile, initialProfileVersion, initialEvents)
        {
            NameFromFB = nameFromFB;
            IsGuestUpgraded = isGuestUpgraded;
        }

        /// <summary>
        /// Copies every field of a plain USFBLoginResult and sets IsGuestUpgraded to false. This
        /// lets a plain Facebook login be returned in this type, marked as not upgraded.
        /// </summary>
        public USLoginFBWithGuestUpgradeResult(USFBLoginResult result) 
            : base(LoginType.Facebook, result.UserId, result.Profile, result.InitialProfileVersion, result.InitialEvents)
        {
            NameFromFB = result.NameFromFB;
            IsGuestUpgraded = false;
        }

        public string NameFromFB { get; private set; }
        public bool IsGuestUpgraded { get; private set; }
    }
}
