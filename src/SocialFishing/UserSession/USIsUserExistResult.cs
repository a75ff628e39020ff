/*
 * Holds a single flag telling whether the looked-up user exists.
 */
namespace SocialFishing.UserSession
{
    public class USIsUserExistResult
    {
        public USIsUserExistResult(bool isUserExist)
        {
            IsUserExist = isUserExist;
        }

        public bool IsUserExist { get; private set; }
    }
}
