/*
 * Result of closing events; it carries no data.
 */
namespace SocialFishing.UserSession
{
	public class USCloseEventsResult
	{
		public USCloseEventsResult()
		{
		}
	}
}
