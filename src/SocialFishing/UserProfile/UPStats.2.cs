using System.Linq;

using SocialFishing.Catalog;
using SocialFishing.UserProfile.JSONModel;

namespace SocialFishing.UserProfile
{
	/// <summary>
	/// Wraps the raw saved statistics so that each list is reached through an identified collection
	/// keyed by id or species name.
	/// </summary>
	public class UPStats
    {
        private JMStats StatsRaw {get; set;}

        public UPStatsGeneral General {get; private set;}
        public UPIdentifiedCollection<UPStatsFishSpecies, JMStatsFishSpecies, string> FishSpecies {get; private set;}
        public UPIdentifiedCollection<UPStatsFishingLocation, JMStatsFishingPlace, string> FishingLocations {get; private set;}
        public UPIdentifiedCollection<UPStatsLake, JMStatsFishingPlace, string> Lakes {get; private set;}
        public UPIdentifiedCollection<UPStatsTournament, JMStatsTournament, string> Tournaments {get; private set;}
        public UPStatsFishingPlaces FriendsLakes {get; private set;}

		public UPStats(JMStats statsRaw)
        {
            StatsRaw = statsRaw;

            General = new UPStatsGeneral(statsRaw.general,this);

            // The wrappers and the raw list are passed side by side, with selectors back to the
            // raw record and to its key, so the collection can keep both in step.
            FishSpecies = new UPIdentifiedCollection<UPStatsFishSpecies, JMStatsFishSpecies, string>
            (
                new System.Collections.Generic.List<UPStatsFishSpecies>(
                    StatsRaw.species.ConvertAll<UPStatsFishSpecies> (x => new UPStatsFishSpecies (x))),
                    StatsRaw.species,
                    x => x.StatsFishSpeciesRaw,
                    x => x.StatsFishSpeciesRaw.species
            );                                 
            
            // Locations and lakes share the raw place type and are keyed by its id.
            FishingLocations = new UPIdentifiedCollection<UPStatsFishingLocation, JMStatsFishingPlace, string>(
                 new System.Collections.Generic.List<UPStatsFishingLocation>
                (
                    StatsRaw.locations.ConvertAll<UPStatsFishingLocation> (x => new UPStatsFishingLocation(x))
                ),
                StatsRaw.locations,
                x => x.FishingPlaceRaw,
                x => x.FishingPlaceRaw.id
            );


            Lakes = new UPIdentifiedCollection<UPStatsLake, JMStatsFishingPlace, string>
            (
                new System.Collections.Generic.List<UPStatsLake> 
                (
                    StatsRaw.lakes.ConvertAll<UPStatsLake> (x => new UPStatsLake (x))
                ),
                StatsRaw.lakes,
                x => x.FishingPlaceRaw,
                x => x.FishingPlaceRaw.id
            );

            Tournaments = new UPIdentifiedCollection<UPStatsTournament, JMStatsTournament, string> 
            (
                 new System.Collections.Generic.List<UPStatsTournament>
                (
                    StatsRaw.tournaments.ConvertAll<UPStatsTournament>(
                        x => new UPStatsTournament (x))),
                 StatsRaw.tournaments,
                 x => x.StatsTournamentRaw,
                 x => x.StatsTournamentRaw.id
            );

            // Catalog tournaments the player has no saved entry for are added, so Tournaments
            // covers the whole catalog; this runs after the saved tournaments are loaded,
            // otherwise saved entries would be skipped as missing and duplicated.
            foreach (Tournament tournament in CatalogManager.Shared.TournamentsManager.GetAllTournaments().Where(
                                                    tournament => (Tournaments.IsObjectExists(tournament.XmlModel.id) == false)))
            {

                 Tournaments.AddObject(new UPStatsTournament(tournament));
            }


            // Friends' lakes use a separate places wrapper rather than an identified collection.
            FriendsLakes = new UPStatsFishingPlaces(statsRaw.friends_lakes);
        }


    }
}
