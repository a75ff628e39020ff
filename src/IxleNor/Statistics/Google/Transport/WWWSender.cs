/*
 * Performs one HTTP POST per component, and Unity's per-frame Update polls it. Each instance is
 * added to a single shared GameObject that survives scene loads. RequestUrl stores the URL,
 * parameters, retry count and callbacks, then starts a WWW request. On success, Update runs the
 * success callback and clears the state. On an error, OnFailure resends the same data until the
 * retry count is used up, then calls the error callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using log4net;

namespace IxleNor.Statistics.Google.Transport
{
	// Note: http://answers.unity3d.com/questions/13718/i-need-the-complete-tutorial-for-communication-bet.html
	public class WWWSender : MonoBehaviour
	{
		private static ILog LOG = LogManager.GetLogger( typeof( WWWSender ) );
		
		/// <summary>
		/// Created by the first CreateInstance call and shared by every sender component
		/// afterwards.
		/// </summary>
		private static GameObject _gameObject = null;

		private Action<string> m_successHandler;
		private Action<string> m_errorHandler;

		private string m_url;
		private Dictionary<string, string> m_postParameters;
		private WWW m_www;
		private int m_repeatCount;

		private void Update()
		{
			// Polled once per frame. An error counts as failure whether it appears after isDone or
			// while the request is still running.
			if ( m_www != null ) {
				if ( m_www.isDone ) {
					LOG.Debug( "RequestUrl completed: " + m_www.text );
					if ( m_www.error != null && !m_www.error.Equals( string.Empty ) ) {
						LOG.Warn( "Network error during RequestUrl: " + m_www.error );
						OnFailure( "Network error during RequestUrl: " + m_www.error );
					} else {
						LOG.Debug( "RequestUrl successed: " + m_www.text );
						m_successHandler( m_www.text );
						m_www = null;
						m_successHandler = m_errorHandler = null;
					}
				} else if ( m_www.error != null && !m_www.error.Equals( string.Empty ) ) {
					LOG.Debug( "RequestUrl failed: " + m_www.error );
					OnFailure( m_www.error );
				}
			}
		}

		private void Awake() {
			DontDestroyOnLoad( gameObject );
		}

		/// <summary>
		/// Returns a new component on each call, so concurrent requests each keep their own URL,
		/// retry count and callbacks.
		/// </summary>
		public static WWWSender CreateInstance() {
			if ( _gameObject == null ) {
				_gameObject = new GameObject( "WWWSenderGameObject" );
			}

			return _gameObject.AddComponent<WWWSender>();
		}

		/// <summary>
		/// Removes only this component; the shared GameObject stays for later requests.
		/// </summary>
		public void DestroyInstance() {
			Destroy( this );
		}

		public void RequestUrl( string url, Dictionary<string, string> postParameters, Action<string> successHandler, Action<string> errorHandler ) {
			RequestUrl( url, postParameters, 1, successHandler, errorHandler );
		}

		/// <summary>
		/// A component serves one request at a time. The assertion catches a second call made
		/// before the handlers were cleared on completion.
		/// </summary>
		public void RequestUrl( string url, Dictionary<string, string> postParameters, int repeatCount, Action<string> successHandler, Action<string> errorHandler ) {
			Debug.Assert( m_successHandler == null && m_errorHandler == null, "Previous calls to RequestUrl has not completed before the current call." );
			LOG.Debug( "RequestUrl: " + url );
			m_repeatCount = repeatCount;
			m_url = url;
			m_postParameters = postParameters;
			m_successHandler = successHandler;
			m_errorHandler = errorHandler;

			RequestUrl( url, postParameters );
		}

		private void RequestUrl( string url, Dictionary<string, string> postParameters ) {
			LOG.Debug( "RequestUrl begin." );

			string payload = string.Empty;
			// Every pair is followed by '&' and no value is URL-encoded: {v=1,t=event} becomes
			// "v=1&t=event&". Passing the bytes makes WWW send a POST.
			foreach ( var pair in postParameters ) {
				payload += pair.Key + "=" + pair.Value + "&";
			}
			LOG.Debug( "RequestUrl payloadString: " + payload );
			
			var bytes = Encoding.UTF8.GetBytes( payload );
			m_www = new WWW( url, bytes );
		}

		private void OnFailure( string error ) {
			m_www = null;
			// Post-decrement means a count of 2 retries twice (2→1, 1→0) and then fails on the
			// third error. The default overload's count of 1 allows two attempts.
			if ( m_repeatCount-- > 0 ) {
				LOG.WarnFormat( "RequestUrl will be repeated after error: {0}, for url: {1}", error, m_url );
				RequestUrl( m_url, m_postParameters );
			} else {
				m_errorHandler( error );
				m_successHandler = m_errorHandler = null;
			}
		}
	}
}
