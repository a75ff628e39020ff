/*
 * Posts from the hosting web page: the parameters are joined as key=value&, without URL encoding,
 * and passed to the page's JavaScript $.post through Application.ExternalCall. Success is reported
 * as soon as the call returns, and errorHandler is never invoked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace IxleNor.Statistics.Google.Transport
{
	// Note: http://answers.unity3d.com/questions/13718/i-need-the-complete-tutorial-for-communication-bet.html
    public class JSSender
    {
		public static void RequestUrl( string url, Dictionary<string, string> postParameters, Action<string> successHandler, Action<string> errorHandler ) {
			string payload = string.Empty;
			foreach ( var pair in postParameters ) {
				payload += pair.Key + "=" + pair.Value + "&";
			}

			Application.ExternalCall( "$.post", url, payload );
			successHandler( "JQuery request has been sent." );
		}
    }
}
