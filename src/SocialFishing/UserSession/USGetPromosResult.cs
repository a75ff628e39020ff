/*
 * Holds the promo events array exactly as given, with no copy and no null check.
 */
using SocialFishing.UserProfile;

namespace SocialFishing.UserSession
{
    public class USGetPromosResult
    {
        public USGetPromosResult(UPPromoEvent[] promos)
        {
            Promos = promos;
        }

        public UPPromoEvent[] Promos { get; private set; }
    }
}
