/*
 * Empty result of a logout that carries no data, so only its type marks the outcome.
 */
namespace SocialFishing.UserSession
{
    public class USLogoutResult
    {
        public USLogoutResult() { }
    }
}
