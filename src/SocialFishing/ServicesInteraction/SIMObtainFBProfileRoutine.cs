/*
 * Requests the current user's Facebook profile ("me") through FBRequestsHelper and waits for the
 * reply. The request passes the id field and the first_name field in separate arrays.
 * OnServerResult turns the reply into a result holding the first name and Facebook id, while
 * OnServerError wraps the graph error. Both callbacks set m_answerReceived, which ends Run's
 * per-frame wait, and HandleResult then hands Result or Error to the caller's handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SocialFishing.UserSession;

namespace SocialFishing.ServicesInteraction
{
    public class SIMObtainFBProfileRoutine : ISIMRoutine
    {
        private static readonly log4net.ILog LOG = log4net.LogManager.GetLogger(typeof(SIMObtainFBProfileRoutine));

        // Constants
        private static string _firstNameField = "first_name";
        /// <summary>
        /// These are the keys used both in the request and when reading the reply table.
        /// </summary>
        private static string _userIDField = "id";

        // Result
        public USObtainFBProfileResult Result { get; private set; }
        public USObtainFBProfileError Error { get; private set; }

        // Variables
        private bool m_answerReceived;

        // ISIMRoutine implementation
        public override IEnumerator Run()
        {
            LOG.Info("SIMObtainFBProfileRoutine");
            Result = null;
            Error = null;
            // Run waits on this single flag, which either callback sets after filling Result or
            // Error.
            m_answerReceived = false;

            FBRequestsHelper.instance.RequestProfileFields("me"
                , new string[] { _userIDField }
                , new string[] { _firstNameField }
                , OnServerResult
                , OnServerError);

            while (!m_answerReceived)
            {
                yield return null;
            }

            // Each callback sets exactly one of Result and Error, so the XOR holds once the wait
            // ends.
            IxleNor.Debug.Assert((Result != null) ^ (Error != null), "Result and error is set/unset together");
        }

        public override void HandleResult(object resultHandler, object errorHandler)
        {
            CheckHandlers(resultHandler, typeof(Action<USObtainFBProfileResult>));
            CheckHandlers(errorHandler, typeof(Action<USObtainFBProfileError>));

            if (Result != null && Error == null)
            {
                LOG.Info("Request success");
                ((Action<USObtainFBProfileResult>)resultHandler)(Result);
            }
            else if (Result == null && Error == null)
            {
                LOG.Error("Result and error objects are null");
                ((Action<USObtainFBProfileError>)errorHandler)(new USObtainFBProfileError(USObtainFBProfileError.ErrorCode.UnknownError));
            }
            else
            {
                LOG.Warn("Request failed: " + Error.Code);
                ((Action<USObtainFBProfileError>)errorHandler)(Error);
            }
        }

        public override void HandleLostConnectionError(object errorHandler)
        {
            CheckHandlers(errorHandler, typeof(Action<USObtainFBProfileError>));
            // A lost connection maps to LostConnection here, the same code IsLostConnection looks
            // for in Error.
            LOG.Info("HandleLostConnectionError");
            ((Action<USObtainFBProfileError>)errorHandler)(new USObtainFBProfileError(USObtainFBProfileError.ErrorCode.LostConnection));
        }

        public override bool IsRunning()
        {
            return Result == null && Error == null;
        }

        public override bool IsSessionExpired()
        {
            return false;
        }

        public override bool IsLostConnection()
        {
            // This is true when the graph request failed with NetworkError, because
            // USObtainFBProfileError maps that code to LostConnection.
            return (Error != null) && (Error.Code == USObtainFBProfileError.ErrorCode.LostConnection);
        }

        // Callbacks
        private void OnServerResult(Dictionary<string, object> resultTable)
        {
            // first_name may be absent from the reply, and then the name is null. id is read
            // without a check, so it must be present and must be a string.
            string nameFromFB = resultTable.ContainsKey(_firstNameField) ? (string)resultTable[_firstNameField] : null;
            Result = new USObtainFBProfileResult(nameFromFB, (string)resultTable[_userIDField]);
            m_answerReceived = true;
        }

        private void OnServerError(GraphRequestError error)
        {
            LOG.WarnFormat("SIMObtainFBProfileRoutine failed, error == {0}", error);
            // The graph error code is translated. For example, TokenExpired stays TokenExpired and
            // NetworkError becomes LostConnection.
            Error = new USObtainFBProfileError(error);
            m_answerReceived = true;
        }
    }
}
