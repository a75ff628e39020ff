/*
 * Holds the profile values read from Facebook: the first name, which may be null, and the Facebook
 * user id.
 */
using System.Security.Cryptography;

namespace SocialFishing.UserSession
{
    public class USObtainFBProfileResult
    {
        public USObtainFBProfileResult(string nameFromFB, string userFBID)
        {
            NameFromFB = nameFromFB;
            UserFBID = userFBID;
        }

        public string NameFromFB { get; private set; }
        public string UserFBID { get; private set; }
    }
}
