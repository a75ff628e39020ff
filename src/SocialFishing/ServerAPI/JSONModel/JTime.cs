/*
 * Holds the "time" string read from a JSON object; the string constructor parses raw JSON text and
 * passes the result to the JObject constructor.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace SocialFishing.ServerAPI.JSONModel
{
	public class JTime
	{
		public string time;

		
		public JTime(string json): this(JObject.Parse(json))
		{
		}
		

		public JTime(JObject obj)
		{
			time = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "time"));

		}

	}
}
