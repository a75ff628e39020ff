/*
 * Represents the server's answer to starting a global tournament session. The code string is
 * parsed into a GlobalTournamentCode, and only OK or ACTIVE_SESSION_FOUND carry tournament and
 * session ids, a start time and a cast count. ParseEvent calls AreEventParametersCorrect before
 * constructing, so the constructor unwraps those fields without checks of its own.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SocialFishing.UserProfile;
using SocialFishing.UserProfile.JSONModel;
using System;
using UnityEngine;
using IxleNor.Common;

namespace SocialFishing.UserProfile
{
    public class UPStartedGlobalTournamentSessionEvent : UPEvent
    {
        public UPStartedGlobalTournamentSessionEvent(JMEvent eventRaw)
            : base(eventRaw)
        {
            Code = UPGlobalTournamentCodeParser.GetInstance().ParseCodeString(eventRaw.@params.code);
            // For any other code the fields keep their defaults, null ids, default(DateTime) and
            // CastsLeft 0, so callers must look at Code before using them.
            if (Code == GlobalTournamentCode.OK || Code == GlobalTournamentCode.ACTIVE_SESSION_FOUND)
            {
                TournamentId = eventRaw.@params.tournamentId;
                SessionId = eventRaw.@params.sessionId;
                StartTime = StringConverter.GetInstance().String2DateTime(eventRaw.@params.startTime);
                CastsLeft = eventRaw.@params.castsLeft.Value;
            }
        }

        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(UPStartedGlobalTournamentSessionEvent));

        public string TournamentId { get; private set; }
        public string SessionId { get; private set; }
        public GlobalTournamentCode Code { get; private set; }
        public DateTime StartTime { get; private set; }
        public int CastsLeft { get; private set; }

        /// <summary>
        /// Accepts exactly four codes. Example: OK with tournamentId, sessionId, a valid non-empty
        /// startTime and castsLeft passes; TOURNAMENT_IS_OVER passes when both ids are null, and
        /// its startTime and castsLeft are not checked; any other parsed code is rejected.
        /// </summary>
        public static bool AreEventParametersCorrect(JMEvent eventRaw)
        {
            GlobalTournamentCode code = UPGlobalTournamentCodeParser.GetInstance().ParseCodeString(eventRaw.@params.code);
            if (code == GlobalTournamentCode.UNKNOWN)
            {
                // An unparsable code is logged at Info, unlike the Error level used for every
                // other rejection here.
                LOG.Info("code parsing error");
                return false;
            }

            if (code == GlobalTournamentCode.OK || code == GlobalTournamentCode.ACTIVE_SESSION_FOUND)
            {
                if (eventRaw.@params.tournamentId == null)
                {
                    LOG.Error("tournamentId must be set when code is OK or ACTIVE_SESSION_FOUND");
                    return false;
                }
                if (eventRaw.@params.sessionId == null)
                {
                    LOG.Error("sessionId must be set when code is OK or ACTIVE_SESSION_FOUND");
                    return false;
                }
                // The null and empty tests run before the date check, so IsValidDateString only
                // ever sees a non-empty string.
                if (eventRaw.@params.startTime == null || eventRaw.@params.startTime.Equals(String.Empty) || !StringConverter.GetInstance().IsValidDateString(eventRaw.@params.startTime))
                {
                    LOG.Error("startTime is invalid");
                    return false;
                }
                if (eventRaw.@params.castsLeft == null)
                {
                    LOG.Error("castsLeft must be set when code is OK or ACTIVE_SESSION_FOUND");
                    return false;
                }
            }
            else if (code == GlobalTournamentCode.TOURNAMENT_NOT_FOUND || code == GlobalTournamentCode.TOURNAMENT_IS_OVER)
            {
                if (eventRaw.@params.tournamentId != null)
                {
                    LOG.Error("tournamentId must be NULL when code is TOURNAMENT_NOT_FOUND or TOURNAMENT_IS_OVER");
                    return false;
                }
                if (eventRaw.@params.sessionId != null)
                {
                    LOG.Error("sessionId must be NULL when code is TOURNAMENT_NOT_FOUND or TOURNAMENT_IS_OVER");
                    return false;
                }
            }
            else
            {
                LOG.Error("Unexpected code: " + code);
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            return base.ToString() + "/" + TournamentId + "/" + SessionId + "/" + Code + "/" + CastsLeft;
        }
    }
}
