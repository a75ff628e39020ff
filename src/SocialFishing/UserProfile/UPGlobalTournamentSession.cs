/*
 * Holds one player's session in a global tournament, built from its raw JSON-model record: ids,
 * user name, start time, points and remaining casts. UPGlobalTournament checks and builds its top
 * and active session lists through the static validator and the constructor here.
 */
using System;

using log4net;
using SocialFishing.UserProfile.JSONModel;
using IxleNor.Common;

using SocialFishing.Catalog;


namespace SocialFishing.UserProfile {
    public class UPGlobalTournamentSession {

        private static ILog LOG = LogManager.GetLogger(typeof(UPGlobalTournamentSession));

        //////////////////////////////         Members API            //////////////////////////////

        public string Id { get; private set; }

        public string UserName { get; private set; }

        public string UserId { get; private set; }

        public DateTime StartTime { get; private set; }

        public float Points { get; private set; }

        public int CastsLeft { get; private set; }

        public static bool AreEventParametersCorrect(JMGlobalTournamentSession raw) {
            // id, userName and userId must be non-empty, and startTime must be a date string that
            // StringConverter accepts. Points and castsLeft are numbers and are not range-checked.
            if (raw.id == null || raw.id.Equals(string.Empty)) {
                LOG.Error("id must be set");
                return false;
            }
            if (raw.userName == null || raw.userName.Equals(string.Empty)) {
                LOG.Error("userName must be set");
                return false;
            }
            if (raw.userId == null || raw.userId.Equals(string.Empty)) {
                LOG.Error("userId must be set");
                return false;
            }
            if (raw.startTime == null || raw.startTime.Equals(string.Empty) || !StringConverter.GetInstance().IsValidDateString(raw.startTime)) {
                LOG.Error("startTime is invalid");
                return false;
            }
            return true;
        }



        //////////////////////////////         Other            //////////////////////////////

        public override string ToString() {
            // Produces user name, start time and remaining casts joined by "/".
            return UserName + "/" + StartTime + "/" + CastsLeft;
        }



        //////////////////////////////         Construction API            //////////////////////////////

        public UPGlobalTournamentSession(JMGlobalTournamentSession tournamentSessionRaw) {
            // Parses startTime with no check of its own, so it depends on the validator having
            // accepted the string.
            StartTime = StringConverter.GetInstance().String2DateTime(tournamentSessionRaw.startTime);
            Id = tournamentSessionRaw.id;
            UserName = tournamentSessionRaw.userName;
            UserId = tournamentSessionRaw.userId;
            Points = tournamentSessionRaw.points;
            CastsLeft = tournamentSessionRaw.castsLeft;
        }
    }
}
