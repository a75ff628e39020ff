using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using UnityEngine;

namespace SocialFishing
{
	/// <summary>
	/// Game texts by key. The strings resource is read once, on the first call: one "KEY=text"
	/// entry a line, blank lines and lines starting with '#' skipped, "\n" in a text read as a line
	/// break. The text after '=' is kept as written, spaces included.
	/// </summary>
	public static class Localization
	{
		private static ILog LOG = LogManager.GetLogger(typeof(Localization));

		private const string STRINGS_RESOURCE = "_Configs/strings";

		private static Dictionary<string, string> s_strings;

		#region API

		/// <summary>
		/// The text for the key, formatted with string.Format when arguments are given. A missing
		/// key is logged and returned as it is.
		/// </summary>
		public static string Translate(string key, params object[] args)
		{
			if (s_strings == null)
				s_strings = LoadStrings(STRINGS_RESOURCE);

			string text;
			if (key == null || !s_strings.TryGetValue(key, out text))
			{
				LOG.Warn("No text for key: " + key);
				return key;
			}

			if (args == null || args.Length == 0)
				return text;

			try
			{
				return string.Format(text, args);
			}
			catch (FormatException)
			{
				LOG.Warn("Text of key " + key + " does not fit its " + args.Length + " arguments: " + text);
				return text;
			}
		}

		#endregion
		#region Loading

		private static Dictionary<string, string> LoadStrings(string resourcePath)
		{
			Dictionary<string, string> strings = new Dictionary<string, string>();
			TextAsset asset = UnityEngine.Resources.Load(resourcePath) as TextAsset;
			if (asset == null)
			{
				LOG.Error("Strings resource not found: " + resourcePath);
				return strings;
			}

			using (StringReader reader = new StringReader(asset.text))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
						continue;

					int separator = line.IndexOf('=');
					if (separator <= 0)
					{
						LOG.Warn("Strings line without a key: " + line);
						continue;
					}

					string key = line.Substring(0, separator).Trim();
					strings[key] = line.Substring(separator + 1).Replace("\\n", "\n");
				}
			}
			return strings;
		}

		#endregion
	}
}
