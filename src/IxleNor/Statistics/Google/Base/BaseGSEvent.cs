/*
 * Builds the parameter set shared by every tracked event: protocol version, tracking ID, the
 * client ID passed through StringHelper.Md5Sum, hit type "event", app name and app version.
 * Subclass constructors then add their own keys after this base constructor has run.
 */
using System.Collections.Generic;

using UnityEngine;

using IxleNor.Common;

namespace IxleNor.Statistics.Google.Base
{
	public class BaseGSEvent : IGSEvent {
		private Dictionary<string,string> m_parameters;
		
		public BaseGSEvent()
		{
			// Only checks that ClientId is non-empty; the first GetInstance call here also loads
			// the configuration.
			Debug.Assert(GoogleAnaliticsConfiguration.GetInstance ().ClientId != null && !
			             GoogleAnaliticsConfiguration.GetInstance ().ClientId.Equals(string.Empty),
						 "Client ID must be set before sending statistics.");
						
			m_parameters = new Dictionary<string, string>();
			
			AddParameter("v", GoogleAnaliticsConfiguration.GetInstance().ProtocolVersion);
			AddParameter("tid", GoogleAnaliticsConfiguration.GetInstance().TrackingId);
			AddParameter("cid", StringHelper.Md5Sum(GoogleAnaliticsConfiguration.GetInstance().ClientId));
			AddParameter("t", "event");
			
			AddParameter("an", "FishingParadise3D");
			AddParameter("av", SocialFishing.AppVersion.SharedInstance.FullRevisionVersion);
		}
		
		protected void AddParameter(string key, string val)
		{
			m_parameters.Add(key, WWW.EscapeURL(val));
		}
		
		public Dictionary<string,string> GetParameters ()
		{
			return m_parameters;
		}
	}
}
