/*
 * Holds one shared format string for dates down to whole seconds.
 */
namespace SocialFishing.UserProfile
{
	public class UPConstants
    {
        public UPConstants()
        {
        }

		public static string ISODateFormatter = "yyyy-MM-ddTHH:mm:ss";
	}
}
