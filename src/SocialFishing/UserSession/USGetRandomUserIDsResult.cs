/*
 * Holds the array of user ID strings exactly as given, with no copy.
 */
namespace SocialFishing.UserSession
{
    public class USGetRandomUserIDsResult
    {
        public USGetRandomUserIDsResult(string[] userIDs)
        {
            UserIDs = userIDs;
        }

        public string[] UserIDs { get; private set; }
    }
}
