/*
 * Asks the server API singleton for the user's pending events and turns the callback answer into
 * either a result holding the parsed UPEvent array or an error. The answer is a JSON string passed
 * to UPEvent.DeserializeFromJSON. Run yields until a callback has set the shared answerReceived
 * flag. HandleResult then dispatches to the caller's typed delegates, and the Is* queries classify
 * the stored error.
 */
using log4net;
using System;
using System.Collections;

using IxleNor;

using SocialFishing.UserProfile;
using SocialFishing.UserSession;

namespace SocialFishing.ServicesInteraction {

    public class SIMRequestEventsRoutine : ISIMRoutine {

        private static ILog LOG = LogManager.GetLogger(typeof(SIMRequestEventsRoutine));
                  
        /// <summary>
        /// Exactly one of these is set once Run completes; both null means no answer yet.
        /// </summary>
        private USRequestEventsResult m_result;
        private USRequestEventsError m_error;

        /// <summary>
        /// Reads no arguments, so the routine is built without a Hashtable, unlike the other
        /// routines.
        /// </summary>
        public SIMRequestEventsRoutine()
        {
            
        }
        
        public override IEnumerator Run() {
            LOG.Info("SIMRequestEventsRoutine");
        
            // Cleared so that IsRunning reports true again while a repeated Run waits.
            m_result = null;
            m_error = null;
            
            bool answerReceived = false;
        
            ServerAPIManager.GetInstance().RequestEvents(
                ( string result ) =>	{	LOG.DebugFormat( "SIMRequestEventsRoutine completed, result == {0}", result );

                                                                    // A null answer is treated as UnknownError, without
                                                                    // attempting to parse it.
                                                                    if ( result != null ) {
                                                                        // Only a null return from the deserializer counts as
                                                                        // a parse failure; an empty array passes, giving a
                                                                        // successful result with zero events.
                                                                        UPEvent[] events = UPEvent.DeserializeFromJSON( result );
                                                                        if ( events == null ) {
                                                                            LOG.Warn( "SIMRequestEventsRoutine parsing failed" );
                                                                            m_error = new USRequestEventsError( USBaseSessionalRequestError.ErrorCode.ParsingError );
                                                                            answerReceived = true;
                                                                        } else {
                                                                            LOG.DebugFormat( "SIMRequestEventsRoutine RequestSucceded, parsed {0} events", events.Length );
                                                                            
                                                                            m_result = new USRequestEventsResult( events );
                                                                            answerReceived = true;
                                                                        }
                                                                    } else {
                                                                        LOG.Info( "SIMRequestEventsRoutine empty result received" );
                                                                        m_error = new USRequestEventsError( USBaseSessionalRequestError.ErrorCode.UnknownError );
                                                                        answerReceived = true;
                                                                    }   
    							}
                                   ,                         
                ( ServerAPIManager.ErrorCode error ) =>	{	LOG.WarnFormat("SIMRequestEventsRoutine failed, error == {0}", error );
                                                            // Wraps the server's error code so that
                                                            // IsSessionExpired and IsLostConnection can test it
                                                            // later.
                                                            m_error = new USRequestEventsError( error );
                                                            answerReceived = true;
							}
            );            

            // Yields null on each step until one of the callbacks has set the flag.
            while ( !answerReceived ) {
                yield return null;
            }
            
            // The XOR holds only when exactly one of result and error has been set.
            Debug.Assert( ( m_result != null ) ^ ( m_error != null ), "Result and error is set/unset together" );
           
        }
        
        /// <summary>
        /// Asserts that both delegates have exactly the expected Action types before casting them
        /// with as.
        /// </summary>
        public override void HandleResult( object resultHandler, object errorHandler) {
            CheckHandlers( resultHandler, typeof( Action<USRequestEventsResult> ) );
            CheckHandlers( errorHandler, typeof( Action<USRequestEventsError> ) );
            
            // The parsed result goes to the result delegate. If neither field is set, the call
            // came before Run finished and UnknownError is sent. Otherwise the stored error is
            // forwarded.
            if ( ( m_result != null ) && ( m_error == null ) ) {
                LOG.Info( "Request success" );
                ( resultHandler as Action<USRequestEventsResult> )( m_result );
            } else if ( ( m_result == null ) && ( m_error == null ) ) {
                LOG.Error( "Result and error objects are null" );                    
                ( errorHandler as Action<USRequestEventsError> )( new USRequestEventsError( USBaseSessionalRequestError.ErrorCode.UnknownError ) ) ;
            } else {
                LOG.Warn("Request failed: " + m_error.Code);
                ( errorHandler as Action<USRequestEventsError> )( m_error );
            }       
        }
        
        /// <summary>
        /// Reports LostConnection without consulting m_result or m_error.
        /// </summary>
        public override void HandleLostConnectionError( object errorHandler ) {
            CheckHandlers( errorHandler, typeof( Action<USRequestEventsError> ) );
            LOG.Info("HandleLostConnectionError");
            ( errorHandler as Action<USRequestEventsError> )( new USRequestEventsError(USBaseSessionalRequestError.ErrorCode.LostConnection ) );
        }

        /// <summary>
        /// Also true before Run starts, because both fields default to null.
        /// </summary>
        public override bool IsRunning() {
            return ( m_result == null ) && ( m_error == null );
        }
        
        public override bool IsSessionExpired() {
            return ( m_error != null ) && ( m_error.Code == USBaseSessionalRequestError.ErrorCode.SessionExpired );
        }
		
		public override bool IsLostConnection() {
			return ( m_error != null ) && ( m_error.Code == USBaseSessionalRequestError.ErrorCode.LostConnection ); 
		}
    }

}
