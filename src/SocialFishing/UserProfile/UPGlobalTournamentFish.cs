/*
 * Holds one fish caught in a global tournament, built from its raw JSON-model record. The species
 * id is resolved through the catalog and the catch time is parsed to a DateTime. The static
 * validator is meant to run before the constructor, which parses catchTime and looks up the
 * species without checks of its own.
 */
using System;

using log4net;
using SocialFishing.UserProfile.JSONModel;
using IxleNor.Common;

using SocialFishing.Catalog;


namespace SocialFishing.UserProfile {
    public class UPGlobalTournamentFish {

        private static ILog LOG = LogManager.GetLogger(typeof(UPGlobalTournamentFish));

        //////////////////////////////         Members API            //////////////////////////////

        public float Weight { get; private set; }

        public float Strength { get; private set; }

        public FishSpecies FishSpecies { get; private set; }

        public DateTime CatchTime { get; private set; }

        public static bool AreEventParametersCorrect(JMGlobalTournamentFish raw) {
            // The species id must be non-empty and known to the catalog, and catchTime must be a
            // date string that StringConverter accepts. Weight and strength are not checked.
            if (raw.specieId == null || raw.specieId.Equals(string.Empty)) {
                LOG.Error("specieId must be set");
                return false;
            }
            if (CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(raw.specieId) == null) {
                LOG.Error("FishSpecies id is not found: " + raw.specieId);
                return false;
            }
            if (raw.catchTime == null || raw.catchTime.Equals(string.Empty) || !StringConverter.GetInstance().IsValidDateString(raw.catchTime)) {
                LOG.Error("catchTime is invalid");
                return false;
            }
            return true;
        }



        //////////////////////////////         Other            //////////////////////////////

        public override string ToString() {
            // Produces species, catch time, weight and strength joined by "/" in that order.
            return FishSpecies + "/" + CatchTime + "/" + Weight + "/" + Strength; 
        }



        //////////////////////////////         Construction API            //////////////////////////////

        public UPGlobalTournamentFish(JMGlobalTournamentFish tournamentFishRaw) {
            Weight = tournamentFishRaw.weight;
            Strength = tournamentFishRaw.strength;
            // Parses with the same converter the validator used to accept catchTime.
            CatchTime = StringConverter.GetInstance().String2DateTime(tournamentFishRaw.catchTime);
            FishSpecies = CatalogManager.Shared.FishSpeciesManager.GetFishSpecies(tournamentFishRaw.specieId);
        }
    }
}
