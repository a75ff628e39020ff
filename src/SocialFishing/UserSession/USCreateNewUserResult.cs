/*
 * Result of creating a new user; it carries no data.
 */
namespace SocialFishing.UserSession
{
	public class USCreateNewUserResult
	{
		public USCreateNewUserResult()
		{
		}
	}
}
