/*
 * Holds the minimum allowed client version and minimum allowed protocol version, both as strings
 * read from same-named JSON fields; the string constructor parses the text first and then
 * delegates to the JObject constructor.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace SocialFishing.ServerAPI.JSONModel
{
	public class JVersion
	{
		public string minAllowedClientVersion;
		public string minAllowedProtocolVersion;

		
		public JVersion(string json): this(JObject.Parse(json))
		{
		}
		

		public JVersion(JObject obj)
		{
			minAllowedClientVersion = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "minAllowedClientVersion"));
			minAllowedProtocolVersion = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "minAllowedProtocolVersion"));

		}

	}
}
