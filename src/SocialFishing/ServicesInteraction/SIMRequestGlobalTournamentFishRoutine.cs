/*
 * Requests a fish for a global tournament session with the chosen rod, reel, bait and optional
 * fish food, and waits in Run for the server API callback. A success answer must parse to exactly
 * one UPEvent of type GlobalTournamentRequestedFish. That event becomes the result, and anything
 * else becomes a ParsingError. Server failures and null answers become errors. HandleResult and
 * the Is* queries read the single stored result or error afterwards.
 */
using System;
using System.Collections;
using log4net;

using IxleNor;

using SocialFishing.UserProfile;
using SocialFishing.UserSession;

namespace SocialFishing.ServicesInteraction {

    public class SIMRequestGlobalTournamentFishRoutine : ISIMRoutine {

        private static ILog LOG = LogManager.GetLogger(typeof(SIMRequestGlobalTournamentFishRoutine));
    
        /// <summary>
        /// Hashtable keys read by the constructor. The first four are required, and the fish food
        /// key may be left out.
        /// </summary>
        public static String SessionIdArgName { get { return "sessionId"; } }
        public static String RodIdArgName { get { return "rodId"; } }
        public static String ReelIdArgName { get { return "reelId"; } }
        public static String BaitsIdArgName { get { return "baitsId"; } }
        public static String FishFoodIdArgName { get { return "fishFoodId"; } }
        
        private string m_sessionId;
        private string m_rodId;
        private string m_reelId;
        private string m_baitsId;
        /// <summary>
        /// Stays null when the fish food key is absent, and is passed to RequestFish as null in
        /// that case.
        /// </summary>
        private string m_fishFoodId;
        
        private USRequestGlobalTournamentFishResult m_result;
        private USRequestGlobalTournamentFishError m_error;
        

        /// <summary>
        /// Required keys are asserted to hold strings, and the optional key is type-checked only
        /// when present.
        /// </summary>
        public SIMRequestGlobalTournamentFishRoutine( Hashtable arguments )
        {         
                       
			CheckArgument( arguments, SessionIdArgName, typeof( string ) );
			CheckArgument( arguments, RodIdArgName, typeof( string ) );
			CheckArgument( arguments, ReelIdArgName, typeof( string ) );
			CheckArgument( arguments, BaitsIdArgName, typeof( string ) );
			CheckOptionalArgument( arguments, FishFoodIdArgName, typeof( string ) );
            
            m_sessionId = string.Copy( (string)arguments[ SessionIdArgName ] );
            m_rodId = string.Copy( (string)arguments[ RodIdArgName ] );
            m_reelId = string.Copy( (string)arguments[ ReelIdArgName ] );
            m_baitsId = string.Copy( (string)arguments[ BaitsIdArgName ] );
            
            // Checked separately because a missing optional key would otherwise give a null to
            // string.Copy.
            if ( arguments.ContainsKey( FishFoodIdArgName ) ) {
                m_fishFoodId = string.Copy( (string)arguments[ FishFoodIdArgName ] );
            }
        }
        
        public override IEnumerator Run() {
            LOG.Info("SIMRequestGlobalTournamentFishRoutine");
        
            // Reset so that a repeated Run is reported as running until the new answer arrives.
            m_result = null;
            m_error = null;
            
            bool answerReceived = false;
            
            // The server API singleton receives the five ids plus two callbacks. Both callbacks
            // write the fields and the answerReceived flag that the loop below polls.
            ServerAPIManager.GetInstance().RequestFish( m_sessionId,
                                                        m_rodId,
                                                        m_reelId,
                                                        m_baitsId,
                                                        m_fishFoodId,
                ( string result ) =>	{	
                        LOG.InfoFormat( "SIMRequestGlobalTournamentFishRoutine completed, result == {0}", result );
    
                        // A null answer skips parsing and is reported as UnknownError.
                        if ( result != null ) {   
                            UPEvent[] events = UPEvent.DeserializeFromJSON( result );
                            // Returns null when the JSON cannot be parsed, which is recorded as
                            // ParsingError.
                            if ( events == null ) {
                                LOG.Warn( "SIMRequestGlobalTournamentFishRoutine parsing failed" );
                                m_error = new USRequestGlobalTournamentFishError( USRequestGlobalTournamentFishError.ErrorCode.ParsingError );
                                answerReceived = true;
                            } else if (events.Length != 1) {
                                LOG.Error("RequestGlobalTournamentFish unexpectedly returned not a single event: " + events.Length);  
                                m_error = new USRequestGlobalTournamentFishError( USRequestGlobalTournamentFishError.ErrorCode.ParsingError );
                                answerReceived = true;
                            } else if ( events[ 0 ].Type != UPEvent.EventType.GlobalTournamentRequestedFish ) {
                                LOG.Error( "RequestGlobalTournamentFish returned an event of unexpected type: " + events[ 0 ].Type );
                                m_error = new USRequestGlobalTournamentFishError( USRequestGlobalTournamentFishError.ErrorCode.ParsingError );
                                answerReceived = true;
                            } else {
                                LOG.InfoFormat( "SIMRequestGlobalTournamentFishRoutine RequestSucceded, parsed {0} events", events.Length );
                                // The one event is filtered by type before index 0 is taken; an
                                // event of any other type is rejected above, so the filtered
                                // array is not empty here.
                                m_result = new USRequestGlobalTournamentFishResult( Array.ConvertAll( Array.FindAll( events, x => x.Type == UPEvent.EventType.GlobalTournamentRequestedFish ), x => (UPGlobalTournamentRequestedFishEvent)x )[ 0 ] );
                                answerReceived = true;
                            }
                        } else {
                            LOG.Info( "SIMRequestGlobalTournamentFishRoutine empty result received" );
                            m_error = new USRequestGlobalTournamentFishError( USRequestGlobalTournamentFishError.ErrorCode.UnknownError );
                            answerReceived = true;
                        }	
				},
                ( ServerAPIManager.ErrorCode error ) => {	LOG.WarnFormat("SIMRequestGlobalTournamentFishRoutine failed, error == {0}", error );
                                                            // Wraps the server API's error code directly.
                                                            m_error = new USRequestGlobalTournamentFishError( error );
                                                            answerReceived = true;
                }
            );                       
          
            // Yields null on each step until either callback sets answerReceived.
            while ( !answerReceived ) {
                yield return null;
            }
            
            // The XOR holds only when exactly one of result and error has been set.
            Debug.Assert( ( m_result != null ) ^ ( m_error != null ), "Result and error is set/unset together" );
        }
        
        /// <summary>
        /// Handlers must be exactly Action of the result type and Action of the error type, or the
        /// assertions fail before the as casts.
        /// </summary>
        public override void HandleResult( object resultHandler, object errorHandler) {
            CheckHandlers( resultHandler, typeof( Action<USRequestGlobalTournamentFishResult> ) );
            CheckHandlers( errorHandler, typeof( Action<USRequestGlobalTournamentFishError> ) );
            
            // A set result goes to the result delegate. If neither field is set, the call came
            // before Run finished and UnknownError is sent. Otherwise the stored error is passed
            // on.
            if ( ( m_result != null ) && ( m_error == null ) ) {
                LOG.Info( "Request success" );
                ( resultHandler as Action<USRequestGlobalTournamentFishResult> )( m_result );
            } else if ( ( m_result == null ) && ( m_error == null ) ) {
                LOG.Error( "Result and error objects are null" );                    
                ( errorHandler as Action<USRequestGlobalTournamentFishError> )( new USRequestGlobalTournamentFishError( USRequestGlobalTournamentFishError.ErrorCode.UnknownError ) ) ;
            } else
            {
                LOG.Warn("Request failed: " + m_error.Code);
                ( errorHandler as Action<USRequestGlobalTournamentFishError> )( m_error );
            }       
        }

		/// <summary>
		/// Sends LostConnection regardless of whether Run produced any answer.
		/// </summary>
		public override void HandleLostConnectionError( object errorHandler ) {
			CheckHandlers( errorHandler, typeof( Action<USRequestGlobalTournamentFishError> ) );
			LOG.Info("HandleLostConnectionError");
			( errorHandler as Action<USRequestGlobalTournamentFishError> )( new USRequestGlobalTournamentFishError( USRequestGlobalTournamentFishError.ErrorCode.LostConnection ) );
		}

        /// <summary>
        /// True before Run starts and while it waits, since both fields are null then.
        /// </summary>
        public override bool IsRunning() {
            return ( m_result == null ) && ( m_error == null );
        }
        
        /// <summary>
        /// Uses the error class's own ErrorCode enum, as every error in this routine is built with
        /// it.
        /// </summary>
        public override bool IsSessionExpired() {
            return ( m_error != null ) && ( m_error.Code == USRequestGlobalTournamentFishError.ErrorCode.SessionExpired );
        }

        public override bool IsLostConnection() {
            return (m_error != null) && (m_error.Code == USRequestGlobalTournamentFishError.ErrorCode.LostConnection);
        }
    }

}
