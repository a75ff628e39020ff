/*
 * Keeps only a profile's format_version string, which can be left unset, copied from another
 * instance, or read from a JSON object.
 */
using Newtonsoft.Json.Linq;

using JsonCSharpClassGenerator;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMProfileShort 
	{
		public string format_version;

		public JMProfileShort()
		{
		}

		public JMProfileShort(JMProfileShort profile)
		{
			// A null version stays null instead of being cloned.
			format_version = (null != profile.format_version) ? (string)profile.format_version.Clone() : null;
		}

		public JMProfileShort(JObject obj)
		{
			format_version = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "format_version"));
		}
	}
}
