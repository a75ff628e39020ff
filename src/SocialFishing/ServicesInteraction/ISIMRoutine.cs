/*
 * Defines the base contract for a server request run as a coroutine. Run is stepped until an
 * answer arrives. IsRunning, IsLostConnection and IsSessionExpired report the outcome, and
 * HandleResult or HandleLostConnectionError hand it to delegates passed in as plain objects. The
 * protected checks assert argument and handler types by exact runtime type.
 */
using System;
using System.Collections;

using IxleNor;

namespace SocialFishing.ServicesInteraction {
    
    public abstract class ISIMRoutine {
        
        public abstract IEnumerator Run();
        
        public abstract bool IsRunning();
        
        public abstract void HandleResult(  object resultHandler,
                                            object errorHandler );  

        public abstract void HandleLostConnectionError( object errorHandler );
                                            
        public abstract bool IsLostConnection();
		
        public abstract bool IsSessionExpired();
        
        /// <summary>
        /// Compares exact runtime types, so a handler whose type merely derives from or converts to
        /// handlerType fails the assertion.
        /// </summary>
        protected void CheckHandlers( object handler, Type handlerType ) {
            Debug.Assert( (Type)handler.GetType() == handlerType, string.Format( "Invalid handler type - {0}, but must be {1}", handler.GetType(), handlerType ) );
        }    
        
        /// <summary>
        /// Requires the key to be present and its value to have exactly argumentType; an int stored
        /// under a key checked as typeof(long) fails.
        /// </summary>
        protected void CheckArgument( Hashtable arguments, string argumentName, Type argumentType ) {
            Debug.Assert( arguments.ContainsKey( argumentName ), "Argument is absent: " + argumentName );
            
            Debug.Assert( (Type)arguments[ argumentName ].GetType() == argumentType, string.Format( "Argument ({0}) type is invalid - {1}, but must be {2}", argumentName, arguments[ argumentName ], argumentType ) );
        }

        /// <summary>
        /// Passes when the key is absent; only a present value is type-checked.
        /// </summary>
        protected void CheckOptionalArgument( Hashtable arguments, string argumentName, Type argumentType ) {
            Debug.Assert( !arguments.ContainsKey( argumentName ) || (Type)arguments[ argumentName ].GetType() == argumentType, string.Format( "Argument ({0}) type is invalid - {1}, but must be {2}", argumentName, arguments[ argumentName ], argumentType ) );
        }
    }
}
