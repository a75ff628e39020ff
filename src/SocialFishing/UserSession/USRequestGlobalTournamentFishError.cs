/*
 * Reports a failed request for tournament fish as an ErrorCode plus a description, either set
 * directly or converted from a server code. Unlike its sibling errors, it does not derive from
 * USBaseSessionalRequestError. Its tackle codes RodIsNotSet, ReelIsNotSet and BaitsIsNotSet, like
 * ParsingError, come only from the explicit constructors.
 */
using UnityEngine;

namespace SocialFishing.UserSession
{
    public class USRequestGlobalTournamentFishError
    {
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public enum ErrorCode
        {
            UnknownError,
            ParsingError,
            SessionExpired,
            LostConnection,
            RodIsNotSet,
            ReelIsNotSet,
            BaitsIsNotSet
        }

        /// <summary>
        /// The setters are protected, so subclasses can change the code and description after
        /// construction.
        /// </summary>
        public ErrorCode Code { get; protected set; }
        public string ErrorDescription { get; protected set; }

        public USRequestGlobalTournamentFishError(ErrorCode code)
        {
            Code = code;
        }

        public USRequestGlobalTournamentFishError(ErrorCode code, string errorDescription)
        {
            Code = code;
            ErrorDescription = errorDescription;
        }

        public USRequestGlobalTournamentFishError(ServerAPIManager.ErrorCode serverErrorCode)
        {
            switch (serverErrorCode)
            {
                case ServerAPIManager.ErrorCode.Unknown:
                    Code = ErrorCode.UnknownError;
                    break;
                case ServerAPIManager.ErrorCode.LostConnection:
                    Code = ErrorCode.LostConnection;
                    break;
                // An unauthorized server reply is reported as SessionExpired. Other unlisted codes
                // are logged and become UnknownError.
                case ServerAPIManager.ErrorCode.NotAuthorized:
                    Code = ErrorCode.SessionExpired;
                    break;
                default:
                    Code = ErrorCode.UnknownError;
                    LOG.Error("Unexpected server error: " + serverErrorCode);
                    break;
            }
        }
    }
}
