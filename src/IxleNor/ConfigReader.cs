using System.Collections.Generic;
using UnityEngine;
using log4net;

namespace IxleNor
{
	/// <summary>
	/// Reads a settings text resource made of "key=value" lines. Blank lines and lines starting
	/// with '#' are skipped; keys and values are trimmed, and a value may itself contain '='.
	/// </summary>
	public class ConfigReader
	{
		private static ILog LOG = LogManager.GetLogger(typeof(ConfigReader));

		private string m_path;
		private Dictionary<string, string> m_values = new Dictionary<string, string>();

		public ConfigReader(string resourcePath)
		{
			m_path = resourcePath;
			TextAsset asset = Resources.Load(resourcePath, typeof(TextAsset)) as TextAsset;
			if (asset == null)
			{
				LOG.Error("Settings resource not found: " + resourcePath);
				return;
			}
			foreach (string rawLine in asset.text.Split('\n'))
			{
				string line = rawLine.Trim();
				int separator = line.IndexOf('=');
				if (line.Length == 0 || line.StartsWith("#") || separator <= 0)
					continue;
				m_values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
			}
		}

		/// <summary>
		/// The value of the key, or null (with a warning) when the settings do not name it.
		/// </summary>
		public string GetValue(string key)
		{
			string value;
			if (m_values.TryGetValue(key, out value))
				return value;
			LOG.WarnFormat("Settings {0} have no value for key {1}", m_path, key);
			return null;
		}
	}
}
