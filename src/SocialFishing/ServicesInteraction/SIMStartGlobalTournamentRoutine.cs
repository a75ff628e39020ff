/*
 * Starts a global tournament session for a tournament id and player name through the server API
 * singleton. The overrideExisting flag is forwarded to the server. Run yields until a callback
 * sets the shared answerReceived flag. The answer must parse to exactly one
 * StartedGlobalTournamentSession event, which becomes the result; any other parse outcome is a
 * ParsingError. HandleResult then forwards the result or error to the caller's typed delegates.
 */
using System;
using System.Collections;
using log4net;

using IxleNor;

using SocialFishing.UserProfile;
using SocialFishing.UserSession;

namespace SocialFishing.ServicesInteraction {

    public class SIMStartGlobalTournamentRoutine : ISIMRoutine {

        private static ILog LOG = LogManager.GetLogger(typeof(SIMStartGlobalTournamentRoutine));
    
		/// <summary>
		/// Hashtable keys the constructor reads. All three are required.
		/// </summary>
		public static String TournamentIdArgName { get { return "tournamentId"; } }
		public static String PlayerNameArgName { get { return "playerName"; } }
		public static String OverrideExistingArgName { get { return "overrideExisting"; } }
		
        private string m_tournamentId;
        private string m_playerName;
		/// <summary>
		/// Forwarded to the server unchanged as the override flag.
		/// </summary>
		private bool m_overrideExisting;
        
        private USStartGlobalTournamentResult m_result;
        private USStartGlobalTournamentError m_error;
        

        public SIMStartGlobalTournamentRoutine( Hashtable arguments )
        {          
                       
			CheckArgument( arguments, TournamentIdArgName, typeof( string ) );
			CheckArgument( arguments, PlayerNameArgName, typeof( string ) );
			// The value must be a boxed bool exactly; a string such as "true" fails the assertion.
			CheckArgument( arguments, OverrideExistingArgName, typeof( bool ) );
            
			m_tournamentId = string.Copy( (string)arguments[ TournamentIdArgName ] );
			m_playerName = string.Copy( (string)arguments[ PlayerNameArgName ] );
			// Unboxes the flag. Unlike the strings, it needs no copy because bool is a value type.
			m_overrideExisting = (bool)arguments[ OverrideExistingArgName ];
        }
        
        public override IEnumerator Run() {
            LOG.Info("SIMStartGlobalTournamentRoutine");
        
            // Cleared so that IsRunning reports true again while a repeated Run waits.
            m_result = null;
            m_error = null;
            
            bool answerReceived = false;
            
			// Both callbacks write m_result or m_error and then raise answerReceived, which the
			// loop below polls.
			ServerAPIManager.GetInstance().StartTournamentSession( m_tournamentId,
												m_playerName,
												m_overrideExisting,
							( string result ) =>	{	LOG.InfoFormat( "SIMStartGlobalTournamentRoutine completed, result == {0}", result );

                                                        // A null answer is not parsed and becomes
                                                        // UnknownError.
                                                        if ( result != null ) {
                                                            UPEvent[] events = UPEvent.DeserializeFromJSON( result );
                                                            // A null return from the deserializer means the JSON
                                                            // could not be read.
                                                            if ( events == null ) {
                                                                LOG.Warn( "SIMStartGlobalTournamentRoutine parsing failed" );
                                                                m_error = new USStartGlobalTournamentError( USBaseSessionalRequestError.ErrorCode.ParsingError );
                                                                answerReceived = true;
                                                            } else if (events.Length != 1) {
                                                                LOG.Error("StartGlobalTournament unexpectedly returned not a single event: " + events.Length);  
                                                                m_error = new USStartGlobalTournamentError( USBaseSessionalRequestError.ErrorCode.ParsingError );
                                                                answerReceived = true;
                                                            } else if ( events[ 0 ].Type != UPEvent.EventType.StartedGlobalTournamentSession ) {
                                                                LOG.Error( "StartGlobalTournament unexpectedly returned event of type: " + events[ 0 ].Type );
                                                                m_error = new USStartGlobalTournamentError( USBaseSessionalRequestError.ErrorCode.ParsingError );
                                                                answerReceived = true;
                                                            } else {
                                                                LOG.InfoFormat( "SIMStartGlobalTournamentRoutine RequestSucceded, parsed {0} events", events.Length );
                                                                // The single event has been checked to be a
                                                                // StartedGlobalTournamentSession, so FindAll
                                                                // returns exactly that event.
                                                                m_result = new USStartGlobalTournamentResult( Array.ConvertAll( Array.FindAll( events, x => x.Type == UPEvent.EventType.StartedGlobalTournamentSession ), x => (UPStartedGlobalTournamentSessionEvent)x )[ 0 ] );
                                                                answerReceived = true;
                                                            }
                                                        } else {
                                                            LOG.Info( "SIMStartGlobalTournamentRoutine empty result received" );
                                                            m_error = new USStartGlobalTournamentError( USBaseSessionalRequestError.ErrorCode.UnknownError );
                                                            answerReceived = true;
                                                        }	
							}
                                   ,                
							( ServerAPIManager.ErrorCode error ) =>	{	LOG.WarnFormat("SIMStartGlobalTournamentRoutine failed, error == {0}", error );
							                                            // Keeps the server's error code so that
							                                            // IsSessionExpired and IsLostConnection can test it.
							                                            m_error = new USStartGlobalTournamentError( error );
							                                            answerReceived = true;
							}
            );                       
          
            // Yields null on each step until a callback has answered.
            while ( !answerReceived ) {
                yield return null;
            }
            
            // The XOR holds only when exactly one of result and error has been set.
            Debug.Assert( ( m_result != null ) ^ ( m_error != null ), "Result and error is set/unset together" );
        }
        
        /// <summary>
        /// Both delegates are asserted to have the exact Action types that the as casts below
        /// expect.
        /// </summary>
        public override void HandleResult( object resultHandler, object errorHandler) {
            CheckHandlers( resultHandler, typeof( Action<USStartGlobalTournamentResult> ) );
            CheckHandlers( errorHandler, typeof( Action<USStartGlobalTournamentError> ) );
            
            // A result goes to the result delegate. If neither field is set, the call came before
            // Run finished and UnknownError is sent. Otherwise the stored error is forwarded.
            if ( ( m_result != null ) && ( m_error == null ) ) {
                LOG.Info( "Request success" );
                ( resultHandler as Action<USStartGlobalTournamentResult> )( m_result );
            } else if ( ( m_result == null ) && ( m_error == null ) ) {
                LOG.Error( "Result and error objects are null" );                    
                ( errorHandler as Action<USStartGlobalTournamentError> )( new USStartGlobalTournamentError( USBaseSessionalRequestError.ErrorCode.UnknownError ) ) ;
            } else {
                LOG.Warn("Request failed: " + m_error.Code);
                ( errorHandler as Action<USStartGlobalTournamentError> )( m_error );
            }       
        }
		
		/// <summary>
		/// Builds a fresh LostConnection error independent of any earlier answer.
		/// </summary>
		public override void HandleLostConnectionError( object errorHandler ) {
			CheckHandlers( errorHandler, typeof( Action<USStartGlobalTournamentError> ) );
			LOG.Info("HandleLostConnectionError");
			( errorHandler as Action<USStartGlobalTournamentError> )( new USStartGlobalTournamentError( USBaseSessionalRequestError.ErrorCode.LostConnection ) );
		}

        /// <summary>
        /// True before the first Run as well, because both fields start null.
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
