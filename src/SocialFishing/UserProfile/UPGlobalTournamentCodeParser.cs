/*
 * Maps the result-code strings sent with global tournament events to the GlobalTournamentCode
 * enum, through a shared instance created on first use. The tournament event classes call
 * ParseCodeString in both their validators and their constructors. Any string that is null, empty
 * or not one of the ten constants becomes UNKNOWN and is logged as an error, so callers only need
 * to compare against UNKNOWN to detect bad input.
 */
using System;

using log4net;
using SocialFishing.UserProfile.JSONModel;

using IxleNor.Common;

namespace SocialFishing.UserProfile {
    public class UPGlobalTournamentCodeParser {
        /// <summary>
        /// These are the wire strings; each is spelled exactly like the enum member it maps to, and
        /// matching in the switch is exact and case-sensitive.
        /// </summary>
        public const string OK = "OK";
        public const string TOURNAMENT_NOT_FOUND = "TOURNAMENT_NOT_FOUND";
        public const string TOURNAMENT_IS_OVER = "TOURNAMENT_IS_OVER";
        public const string ACTIVE_SESSION_FOUND = "ACTIVE_SESSION_FOUND";
        public const string SESSION_IS_OVER = "SESSION_IS_OVER";
        public const string BAIT_NOT_FOUND = "BAIT_NOT_FOUND";
        public const string FISH_FOOD_NOT_FOUND = "FISH_FOOD_NOT_FOUND";
        public const string NO_ACTIVE_FISH = "NO_ACTIVE_FISH";
        public const string WRONG_FISH_ID = "WRONG_FISH_ID";
        public const string INVALID_PARAMS = "INVALID_PARAMS";

        private static ILog LOG = LogManager.GetLogger(typeof(UPGlobalTournamentCodeParser));

        /// <summary>
        /// Created on the first GetInstance call and reused after that.
        /// </summary>
        private static UPGlobalTournamentCodeParser s_instance = null;
        public static UPGlobalTournamentCodeParser GetInstance() {
            if (s_instance == null) {
                s_instance = new UPGlobalTournamentCodeParser();
            }
            return s_instance;
        }

        /// <summary>
        /// For example, "OK" yields GlobalTournamentCode.OK and "WRONG_FISH_ID" yields
        /// WRONG_FISH_ID, while "ok" or "" yields UNKNOWN.
        /// </summary>
        public GlobalTournamentCode ParseCodeString(string codeString) {
            GlobalTournamentCode code = GlobalTournamentCode.UNKNOWN;
            // Null and empty strings are caught before the switch, so they get their own log
            // message instead of the unknown-code one.
            if (codeString == null || codeString.Equals(string.Empty)) {
                LOG.Error("Code string is null or empty");
                return code;
            }
            switch(codeString) {
                case OK:
                    code = GlobalTournamentCode.OK;
                    break;
                case TOURNAMENT_NOT_FOUND:
                    code = GlobalTournamentCode.TOURNAMENT_NOT_FOUND;
                    break;
                case TOURNAMENT_IS_OVER:
                    code = GlobalTournamentCode.TOURNAMENT_IS_OVER;
                    break;
                case ACTIVE_SESSION_FOUND:
                    code = GlobalTournamentCode.ACTIVE_SESSION_FOUND;
                    break;
                case SESSION_IS_OVER:
                    code = GlobalTournamentCode.SESSION_IS_OVER;
                    break;
                case BAIT_NOT_FOUND:
                    code = GlobalTournamentCode.BAIT_NOT_FOUND;
                    break;
                case FISH_FOOD_NOT_FOUND:
                    code = GlobalTournamentCode.FISH_FOOD_NOT_FOUND;
                    break;
                case NO_ACTIVE_FISH:
                    code = GlobalTournamentCode.NO_ACTIVE_FISH;
                    break;
                case INVALID_PARAMS:
                    code = GlobalTournamentCode.INVALID_PARAMS;
                    break;
                case WRONG_FISH_ID:
                    code = GlobalTournamentCode.WRONG_FISH_ID;
                    break;
                // Unrecognised strings are logged with their value and mapped to UNKNOWN rather
                // than throwing.
                default:
                    LOG.Error("Unknown GlobalTournamentCode: " + codeString);
                    code = GlobalTournamentCode.UNKNOWN;
                    break;
            }
            return code;
        }
    }
}
