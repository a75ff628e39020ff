/*
 * Wraps the server's reply listing global tournaments. The validator accepts two codes. OK
 * requires a tournaments array whose every entry passes UPGlobalTournament's checks;
 * INVALID_PARAMS needs nothing more; any other code fails. The constructor builds the list only
 * for OK and otherwise stores an empty list, so TournamentList is never null.
 */
using System.Collections.Generic;
using log4net;
using SocialFishing.UserProfile.JSONModel;
using IxleNor.Common;

namespace SocialFishing.UserProfile {
    public class UPGlobalTournamentsListEvent : UPEvent {

        private static ILog LOG = LogManager.GetLogger(typeof(UPGlobalTournamentsListEvent));

        //////////////////////////////         Static API            //////////////////////////////

        public static bool AreEventParametersCorrect(JMEvent eventRaw) {
            // A null code is rejected here with its own message, even though ParseCodeString would
            // also map it to UNKNOWN.
            if (eventRaw.@params.code == null) {
                LOG.Error("Code must be set");
                return false;
            }
            GlobalTournamentCode code = UPGlobalTournamentCodeParser.GetInstance().ParseCodeString(eventRaw.@params.code);
            if ((code == GlobalTournamentCode.UNKNOWN)) {
                LOG.Info("code parsing error");
                return false;
            }
            if (code == GlobalTournamentCode.OK) {
                if (eventRaw.@params.tournaments == null) {
                    LOG.Error("Tournaments array must be set");
                    return false;
                }
                // An empty array passes and leads to an empty TournamentList.
                foreach (JMGlobalTournament tournament in eventRaw.@params.tournaments) {
                    if (!UPGlobalTournament.AreEventParametersCorrect(tournament)) {
                        return false;
                    }
                }
            } else if (code != GlobalTournamentCode.INVALID_PARAMS) {
                // At this point code is a recognised value other than OK and INVALID_PARAMS.
                LOG.Error("Unexpected code: " + code);
                return false;
            }
            return true;
        }



        //////////////////////////////         Members API            //////////////////////////////

        public GlobalTournamentCode Code { get; private set; }

        public List<UPGlobalTournament> TournamentList { get; private set; }



        //////////////////////////////         Other            //////////////////////////////

        public override string ToString() {
            // TournamentList is set on every construction path, so Count is always available here.
            return base.ToString() + "/" + TournamentList.Count;
        }



        //////////////////////////////         Constructors API            //////////////////////////////

        public UPGlobalTournamentsListEvent(JMEvent eventRaw) : base(eventRaw) {
            Code = UPGlobalTournamentCodeParser.GetInstance().ParseCodeString(eventRaw.@params.code);
            if (Code == GlobalTournamentCode.OK) {
                // Depends on validation: for an OK code, ConvertAll on a null tournaments array
                // would throw here.
                TournamentList = eventRaw.@params.tournaments.ConvertAll<UPGlobalTournament>(tournament => new UPGlobalTournament(tournament));
            } else {
                // INVALID_PARAMS and any other code give an empty list rather than null.
                TournamentList = new List<UPGlobalTournament>();
            }
        }
    }
}
