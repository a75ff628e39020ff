/*
 * Holds the Facebook access token obtained by the token routine. The token may be null.
 */
namespace SocialFishing.UserSession
{
    public class USGetFBTokenResult
    {
        public USGetFBTokenResult(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }
}
