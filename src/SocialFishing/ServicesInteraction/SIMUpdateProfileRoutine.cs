/*
 * Uploads a profile string for a user, along with a list of event ids to close, and can stand in
 * for several grouped update requests. When grouped request descriptors are given, the constructor
 * rebuilds each one through the request factory and merges their events to close into this
 * routine's list, so a single server call closes them all. After Run, HandleResult and
 * HandleLostConnectionError rebuild the grouped routines again and deliver the shared outcome to
 * each grouped routine's own handlers before this routine's handlers.
 */
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;

using IxleNor;

using SocialFishing.UserSession;

namespace SocialFishing.ServicesInteraction {

    public class SIMUpdateProfileRoutine : ISIMRoutine {

        private static ILog LOG = LogManager.GetLogger(typeof(SIMUpdateProfileRoutine));
        
        public static String ProfileArgName { get { return "profile"; } }
        public static String UserIdArgName { get { return "userId"; } }
        /// <summary>
        /// Optional string array of event ids the server should close with this update.
        /// </summary>
        public static String EventsToCloseArgName { get { return "closeEvents"; } }     
        /// <summary>
        /// Optional array of request descriptors, each giving a request type, arguments and the two
        /// handlers for a request folded into this one.
        /// </summary>
        public static String GroupedRequestsArgName { get { return "groupedRequests"; } }
        
        private String m_profile;
        private String m_userId;
        private String[] m_eventsToClose; 
        /// <summary>
        /// Never null after construction; it is an empty array when no groups are given, so the
        /// loops below need no null check.
        /// </summary>
        private ServicesInteractionManager.RequestDescriptor[] m_groupedRequests;

        /// <summary>
        /// Nullable so that null means no answer. Only the success callback or
        /// HandleResultFromGroupingRequest sets it.
        /// </summary>
        public bool? Result { get; private set; }
        public USUpdateProfileError Error { get; private set; }
        
        public SIMUpdateProfileRoutine( Hashtable arguments )
        {                          
            CheckArgument( arguments, ProfileArgName, typeof( string ) );
            CheckArgument( arguments, UserIdArgName, typeof( string ) );
            CheckOptionalArgument( arguments, EventsToCloseArgName, typeof( string[] ) );
            // The expected type is spelled with global:: here, so it must match the exact runtime
            // type of the stored array.
            CheckOptionalArgument( arguments, GroupedRequestsArgName, typeof( global::ServicesInteractionManager.RequestDescriptor[] ) );  

            m_profile = string.Copy( (string)arguments[ ProfileArgName ] );
            m_userId = string.Copy( (string)arguments[ UserIdArgName ] );
            
            if ( arguments.ContainsKey( EventsToCloseArgName ) ) {
                // May stay null when absent; CombinedEventsToClose turns null into an empty array
                // for readers.
                m_eventsToClose = (string[])arguments[ EventsToCloseArgName ];
            } else {
                m_eventsToClose = null;
            }
            
            if ( arguments.ContainsKey( GroupedRequestsArgName ) ) {
                m_groupedRequests = (ServicesInteractionManager.RequestDescriptor[])arguments[ GroupedRequestsArgName ];  
                
                // Runs after m_groupedRequests is assigned, since the merge iterates over it.
                CombineEventsToCloseWithOnesFromGroupedRequests();
            } else {
                m_groupedRequests = new ServicesInteractionManager.RequestDescriptor[ 0 ];
            }
        }

        public override IEnumerator Run() {
            LOG.Info("SIMUpdateProfileRoutine");
        
            // Reset so that a repeated Run reports running until the new answer.
            Result = null;
            Error = null;
            
            bool answerReceived = false;                  
            
            // Sends the merged m_eventsToClose, so events from every grouped request are closed by
            // this one call.
            global::GameObjectGameSingleton<global::ServerAPIManager>.GetInstance().UpdateProfile( m_profile,
                                                                                                m_eventsToClose,
                                                                                                m_userId,
                () =>	{	LOG.InfoFormat("SIMUpdateProfileRoutine completed");					
                            answerReceived = true;
                    		Result = true;                        
							} ,
                (ServerAPIManager.ErrorCode error) =>	{	LOG.WarnFormat("SIMUpdateProfileRoutine failed, error == {0}", error);							                        
                                                            Error = new USUpdateProfileError(error);
                                                            answerReceived = true;
							                            }
                                                 );                 
            // Yields null on each step until a callback sets answerReceived.
            while ( !answerReceived ) {
                yield return null;
            }
            
            // The XOR holds only when exactly one of Result and Error has been set.
            Debug.Assert( Result.HasValue ^ ( Error != null ), "Result and error is set/unset together" );
        }
        
        public override void HandleResult( object resultHandler, object errorHandler) {
            CheckHandlers( resultHandler, typeof( Action<USUpdateProfileResult> ) );
            CheckHandlers( errorHandler, typeof( Action<USUpdateProfileError> ) );
            
            // Grouped requests are answered first. Each one is rebuilt from its descriptor and
            // given this routine's Result and Error, so every request in the group shares the same
            // outcome.
            foreach ( var groupedRequest in m_groupedRequests ) {
                LOG.Info( "Handling result for grouped request" );
                
                // The cast requires the factory to return a SIMUpdateProfileRoutine for each
                // grouped descriptor; any other routine type throws InvalidCastException.
                SIMUpdateProfileRoutine request = (SIMUpdateProfileRoutine)SIMRequestsFactory.GetInstance().CreateRequest( groupedRequest.requestType, groupedRequest.arguments );
                request.HandleResultFromGroupingRequest( groupedRequest.resultHandler, groupedRequest.errorHandler, Result, Error );
            }

            // Success sends an empty result object. If neither Result nor Error is set,
            // UnknownError is sent. Otherwise the stored error is forwarded.
            if ( ( Result == true ) && ( Error == null ) ) {
                LOG.Info("Request success: " + Result);
                ( resultHandler as Action<USUpdateProfileResult> )( new USUpdateProfileResult() );
            } else if ( ( Result == null ) && ( Error == null ) ) {
                LOG.Error( "Result and error objects are null" );                    
                ( errorHandler as Action<USUpdateProfileError> )( new USUpdateProfileError( USUpdateProfileError.ErrorCode.UnknownError ) ) ;
            } else
            {
                LOG.Warn("Request failed: " + Error.Code);
                ( errorHandler as Action<USUpdateProfileError> )( Error );
            }       
        }
                
        public override void HandleLostConnectionError( object errorHandler ) {
            CheckHandlers( errorHandler, typeof( Action<USUpdateProfileError> ) );
            LOG.Info("HandleLostConnectionError");
            
            // Unlike HandleResult, this loop needs no cast, because HandleLostConnectionError is
            // declared on the base class.
            foreach ( var groupedRequest in m_groupedRequests ) {
                LOG.Info( "Handling error for grouped request" );
                
                ISIMRoutine request = SIMRequestsFactory.GetInstance().CreateRequest( groupedRequest.requestType, groupedRequest.arguments );  
                request.HandleLostConnectionError( groupedRequest.errorHandler );
            }
            
            ( errorHandler as Action<USUpdateProfileError> )( new USUpdateProfileError( USUpdateProfileError.ErrorCode.LostConnection ) );
        }

        public override bool IsRunning() {
            return ( Result == null ) && ( Error == null );
        }
        
        public override bool IsSessionExpired() {
            return ( Error != null ) && ( Error.Code == USUpdateProfileError.ErrorCode.SessionExpired );
        }

        public override bool IsLostConnection() {
            return (Error != null) && (Error.Code == USUpdateProfileError.ErrorCode.LostConnection);
        }

        /// <summary>
        /// Overwrites the state of a freshly built routine that never ran and then reuses
        /// HandleResult. Any groups nested inside that routine are answered in turn by the same
        /// path.
        /// </summary>
        public void HandleResultFromGroupingRequest( object resultHandler, object errorHandler, bool? result, USUpdateProfileError error ) {
            LOG.Info( "HandleResultFromGroupingRequest" );
            Result = result;
            Error = error;
            HandleResult( resultHandler, errorHandler );
        }
        
        /// <summary>
        /// Returns an empty array rather than null so that callers can iterate directly. When the
        /// routine had grouped requests, the array already includes their merged events.
        /// </summary>
        public string[] CombinedEventsToClose() {
            return m_eventsToClose != null ? m_eventsToClose : new string[ 0 ];
        }
        
        /// <summary>
        /// Builds the list from the grouped requests' events in descriptor order, then appends this
        /// routine's own events; duplicates are kept. For example, grouped lists ["a"] and ["b",
        /// "c"] with an own list of ["x"] give ["a", "b", "c", "x"].
        /// </summary>
        private void CombineEventsToCloseWithOnesFromGroupedRequests() {
            LOG.Info( "CombineEventsToCloseWithOnesFromGroupedRequests" );
            
            List<string> combinedEventsToClose = new List<string>();
            
            foreach ( var groupedRequest in m_groupedRequests ) {
                // The rebuilt routine's constructor has already merged any groups nested inside
                // it, so its list covers those nested requests too.
                SIMUpdateProfileRoutine request = (SIMUpdateProfileRoutine)SIMRequestsFactory.GetInstance().CreateRequest( groupedRequest.requestType, groupedRequest.arguments );
                string[] groupedRequestEventsToClose = request.CombinedEventsToClose();   

                foreach ( var groupedRequesetEventToClose in groupedRequestEventsToClose ) {
                    combinedEventsToClose.Add( groupedRequesetEventToClose );
                }
            }
            
            // A missing own list adds nothing, but the result is still a non-null array.
            if ( m_eventsToClose != null ) {
                foreach ( var eventToClose in m_eventsToClose ) {
                    combinedEventsToClose.Add( eventToClose );
                }
            }
            
            m_eventsToClose = combinedEventsToClose.ToArray();
            
            LOG.InfoFormat( "New eventsToClose array contains {0} objects", m_eventsToClose.Length );
        }
    }
}
