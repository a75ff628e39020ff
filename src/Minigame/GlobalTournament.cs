using SocialFishing.Catalog;
using System.Collections.Generic;

namespace Minigame {
    /// <summary>
    /// points is kept as a string, so sorting on it is textual.
    /// </summary>
    public class GlobalTournamentStandings {
        public string name;
        public string points;

        public GlobalTournamentStandings () {

        }
    }

	/// <summary>
	/// IMPORTANT NOTE: All variables are very closely intertwined with global tournaments.
	/// Please, do not use this class in any other system: its sole purpose is 
	/// to provide correct info with global tournaments. Not anything else!
	/// </summary>
    public class GlobalTournament {
		public string name;
		public string sessionId;
        /// <summary>
        /// castsLeft and fishesCount are plain counters that nothing here checks.
        /// </summary>
        public int castsLeft;
		public int fishesCount;
		public FishSpecies fishSpecies;

		public List<GlobalTournamentCompetitor> competitors;
        public Reward[] prizes;

        public GlobalTournament () {

        }
    }
}
