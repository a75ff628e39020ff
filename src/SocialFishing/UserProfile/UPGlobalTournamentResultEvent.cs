/*
 * Wraps an event whose params carry a whole tournament as a JSON string. The string is parsed with
 * Newtonsoft's JObject into the JSON model and then into UPGlobalTournament. The validator and the
 * constructor each parse the string on their own. The validator also runs UPGlobalTournament's
 * checks and turns any exception into false. The constructor also catches exceptions, and then
 * leaves Tournament null.
 */
using System;

using log4net;
using SocialFishing.UserProfile.JSONModel;

using IxleNor.Common;
using Newtonsoft.Json.Linq;

using SocialFishing.Catalog;

namespace SocialFishing.UserProfile {
    public class UPGlobalTournamentResultEvent : UPEvent {

        private static ILog LOG = LogManager.GetLogger(typeof(UPGlobalTournamentResultEvent));

        //////////////////////////////         Static API            //////////////////////////////

        public static bool AreEventParametersCorrect(JMEvent eventRaw) {
            // A null or empty string is rejected before any parsing is attempted.
            if (eventRaw.@params.tournament == null || eventRaw.@params.tournament.Equals(string.Empty)) {
                LOG.Error("tournament must be set");
                return false;
            }
            // Catches JSON syntax errors from JObject.Parse as well as anything the model
            // constructor or the validation throws; the exception and the raw JSON are logged
            // separately.
            try {
                JMGlobalTournament tournamentRaw = new JMGlobalTournament(JObject.Parse(eventRaw.@params.tournament));
                if (!UPGlobalTournament.AreEventParametersCorrect(tournamentRaw)) {
                    LOG.Error("Tournament result can not parsed");
                    return false;
                }
            } catch (Exception exception) {
                LOG.Warn("Can not parse json of UPGlobalTournamentResultEvent, exception: " + exception);
                LOG.Error("Can not parse json of UPGlobalTournamentResultEvent, json: " + eventRaw.@params.tournament);
                return false;
            }
            return true;
        }


        //////////////////////////////         Members API            //////////////////////////////

        public UPGlobalTournament Tournament { get; private set; }
        
       
        //////////////////////////////         Other            //////////////////////////////

        public override string ToString() {
            return Tournament.ToString();
        }
        

        //////////////////////////////         Constructors API            //////////////////////////////

        public UPGlobalTournamentResultEvent(JMEvent eventRaw) : base(eventRaw) {
            // Construction runs no checks of its own; on any exception Tournament is set to null
            // instead of the exception propagating, so callers that skip the validator get a null
            // Tournament.
            try {
                JMGlobalTournament tournamentRaw = new JMGlobalTournament(JObject.Parse(eventRaw.@params.tournament));
                Tournament = new UPGlobalTournament(tournamentRaw);
            } catch (Exception exception) {
                LOG.Warn("Can not parse json of UPGlobalTournamentResultEvent, exception: " + exception);
                LOG.Error("Can not parse json of UPGlobalTournamentResultEvent, json: " + eventRaw.@params.tournament);
                Tournament = null;
            }
        }
    }
}
