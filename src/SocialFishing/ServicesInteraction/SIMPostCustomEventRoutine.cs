/*
 * Posts one custom event string to a recipient user through the server API singleton, then yields
 * until the success or failure callback fires. Success sets m_result to true, and failure stores
 * an error wrapping the server's code. After Run completes, callers query IsRunning,
 * IsSessionExpired or IsLostConnection, then call HandleResult. HandleResult passes an empty
 * result object or the stored error to the caller's delegates.
 */
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;

using IxleNor;

using SocialFishing.UserSession;

namespace SocialFishing.ServicesInteraction {

    public class SIMPostCustomEventRoutine : ISIMRoutine {

        private static ILog LOG = LogManager.GetLogger(typeof(SIMPostCustomEventRoutine));
    
        /// <summary>
        /// Hashtable keys the constructor reads; callers building the argument table use these
        /// instead of literal strings.
        /// </summary>
        public static String EventStringArgName { get { return "eventString"; } }
        public static String RecepientUserIdArgName { get { return "recepientUserId"; } }

        private String m_eventString;
        private String m_recepientUserId;

        /// <summary>
        /// Nullable so that null means no answer yet; only the success callback sets it, and always
        /// to true.
        /// </summary>
        private bool? m_result;
        private USPostCustomEventError m_error;

        /// <summary>
        /// Both keys are required strings; their values are kept in fields so that Run can be
        /// started later without the table.
        /// </summary>
        public SIMPostCustomEventRoutine( Hashtable arguments )
        {                          
            CheckArgument( arguments, EventStringArgName, typeof( string ) );
            CheckArgument( arguments, RecepientUserIdArgName, typeof(string));
            
            m_eventString = string.Copy( (string)arguments[ EventStringArgName ] );
            m_recepientUserId = string.Copy((string)arguments[RecepientUserIdArgName]);
        }
        
        public override IEnumerator Run() {
            LOG.Info("SIMPostCustomEventRoutine");
        
            // Cleared so that a repeated Run starts from the state IsRunning reports as running.
            m_result = null;
            m_error = null;
            
            bool answerReceived = false;                  
            
            ServerAPIManager.GetInstance().PostCustomEvent( m_recepientUserId,
                                                            m_eventString,
                () =>	{	LOG.InfoFormat("SIMPostCustomEventRoutine completed");					
                            answerReceived = true;
                    		m_result = true;                        
							} ,
                (ServerAPIManager.ErrorCode error) =>	{	LOG.WarnFormat("SIMPostCustomEventRoutine failed, error == {0}", error);							                        
                                                            m_error = new USPostCustomEventError(error);
                                                            answerReceived = true;
							                            }
                                                 );                 
            // Yields null on each step until a callback sets answerReceived; if neither callback
            // ever fires, the iterator never finishes.
            while ( !answerReceived ) {
                yield return null;
            }
            
            // The XOR holds only when exactly one of result and error has been set.
            Debug.Assert( m_result.HasValue ^ ( m_error != null ), "Result and error is set/unset together" );
        }
        
        public override void HandleResult( object resultHandler, object errorHandler) {
            CheckHandlers( resultHandler, typeof( Action<USPostCustomEventResult> ) );
            CheckHandlers( errorHandler, typeof( Action<USPostCustomEventError> ) );
            
            // Three outcomes. A true result sends a new empty result object. Neither being set, as
            // when this is called before Run has finished, sends UnknownError. Otherwise the
            // stored error is forwarded.
            if ( ( m_result == true ) && ( m_error == null ) ) {
                LOG.Info("Request success: " + m_result);
                ( resultHandler as Action<USPostCustomEventResult> )( new USPostCustomEventResult() );
            } else if ( ( m_result == null ) && ( m_error == null ) ) {
                LOG.Error( "Result and error objects are null" );                    
                ( errorHandler as Action<USPostCustomEventError> )( new USPostCustomEventError( USBaseSessionalRequestError.ErrorCode.UnknownError ) ) ;
            } else
            {
                LOG.Warn("Request failed: " + m_error.Code);
                ( errorHandler as Action<USPostCustomEventError> )( m_error );
            }       
        }
		
		/// <summary>
		/// Builds a LostConnection error without reading the routine's own state, so it works
		/// whether or not Run was ever started.
		/// </summary>
		public override void HandleLostConnectionError( object errorHandler ) {
			CheckHandlers( errorHandler, typeof( Action<USPostCustomEventError> ) );
			LOG.Info("HandleLostConnectionError");
			( errorHandler as Action<USPostCustomEventError> )( new USPostCustomEventError( USBaseSessionalRequestError.ErrorCode.LostConnection ) );
		}

        /// <summary>
        /// Also true before Run has begun, since both fields start out null.
        /// </summary>
        public override bool IsRunning() {
            return ( m_result == null ) && ( m_error == null );
        }
        
        public override bool IsSessionExpired() {
            return ( m_error != null ) && ( m_error.Code == USBaseSessionalRequestError.ErrorCode.SessionExpired );
        }

        public override bool IsLostConnection() {
            return (m_error != null) && (m_error.Code == USBaseSessionalRequestError.ErrorCode.LostConnection);
        }

    }
}
