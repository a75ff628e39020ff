/*
 * Wraps a server event reporting the result of a caught-fish action in a global tournament, and
 * carries only its parsed result code. The validator rejects only UNKNOWN, and the constructor
 * parses the same string again, so a constructed event holds a recognised code when validation ran
 * first.
 */
using log4net;
using SocialFishing.UserProfile.JSONModel;
using IxleNor.Common;


namespace SocialFishing.UserProfile {
    public class UPGlobalTournamentCatchedFishEvent : UPEvent {

        private static ILog LOG = LogManager.GetLogger(typeof(UPGlobalTournamentCatchedFishEvent));

        //////////////////////////////         Static API            //////////////////////////////

        public static bool AreEventParametersCorrect(JMEvent eventRaw) {
            // Null, empty and unrecognised strings all come back from the parser as UNKNOWN, which
            // is the one case rejected here.
            GlobalTournamentCode code = UPGlobalTournamentCodeParser.GetInstance().ParseCodeString(eventRaw.@params.code);
            if ((code == GlobalTournamentCode.UNKNOWN)) {
                LOG.Info("code parsing error");
                return false;
            }
            return true;
        }



        //////////////////////////////         Members API            //////////////////////////////

        public GlobalTournamentCode Code { get; private set; }

        public override string ToString() {
            return base.ToString() + "/" + Code;
        }



        //////////////////////////////         Constructors API            //////////////////////////////
        
        public UPGlobalTournamentCatchedFishEvent(JMEvent eventRaw) : base(eventRaw) {
            Code = UPGlobalTournamentCodeParser.GetInstance().ParseCodeString(eventRaw.@params.code);
        }
    }
}
