/*
 * Bundles the inputs for starting a fishing minigame as plain settable properties: scene name,
 * location, tournament, competition, global tournament and competitor profiles, none of them
 * validated.
 */
using SocialFishing.Catalog;
using SocialFishing.UserProfile;

namespace Minigame
{
    public class MiniGameParams
    {
        public MiniGameParams()
        {

        }

        public string SceneName { get; set; }
        public FishingLocation Location { get; set; }
        public Tournament Tournament { get; set; }
        public Competition Competition { get; set; }
        public GlobalTournament GlobalTournament { get; set; }
        public UPProfile[] CompetitorsProfiles { get; set; }
    }
}
