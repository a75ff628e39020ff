/*
 * Represents one tournament prize: a description plus a Reward built from the raw coin and shiner
 * amounts.
 */
using log4net;
using SocialFishing.UserProfile.JSONModel;
using IxleNor.Common;

using SocialFishing.Catalog;


namespace SocialFishing.UserProfile {
    public class UPGlobalTournamentPrize {
        
        private static ILog LOG = LogManager.GetLogger(typeof(UPGlobalTournamentPrize));
        
        //////////////////////////////         Members API            //////////////////////////////

        public Reward Reward { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// Only description is checked, and only for null, so an empty string passes; the prize
        /// amounts go to Reward unchecked.
        /// </summary>
        public static bool AreEventParametersCorrect(JMGlobalTournamentPrize raw) {
            if (raw.description == null) {
                LOG.Error("tournamentId must be set");
                return false;
            }
            return true;
        }



        //////////////////////////////         Other            //////////////////////////////

        public override string ToString() {
            return Description + "/" + Reward ;
        }



        //////////////////////////////         Construction API            //////////////////////////////

        public UPGlobalTournamentPrize(JMGlobalTournamentPrize tournamentPrizeRaw) {
            // Coins are passed first and shiners second.
            Reward = new Reward(tournamentPrizeRaw.coinsPrize, tournamentPrizeRaw.shinerPrize);
            Description = tournamentPrizeRaw.description;
        }
    }
}
