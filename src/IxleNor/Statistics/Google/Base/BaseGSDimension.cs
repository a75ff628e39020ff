/*
 * Holds the escaped custom-dimension key/value pairs that subclasses add in their constructors;
 * GetParameters hands back the live dictionary, not a copy.
 */
using System.Collections.Generic;

using UnityEngine;

namespace IxleNor.Statistics.Google.Base
{
	public class BaseGSDimension : IGSDimension {
		private Dictionary<string,string> m_parameters;
		
		public BaseGSDimension()
		{
			m_parameters = new Dictionary<string, string>();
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
