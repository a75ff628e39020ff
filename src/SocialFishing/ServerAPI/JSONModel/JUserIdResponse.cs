/*
 * Holds the "userId" string from a JSON response; the string constructor parses the raw text and
 * passes the resulting object to the JObject constructor, which does the field read.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace SocialFishing.ServerAPI.JSONModel
{
	public class JUserIdResponse
	{
		public string userId;

		
		public JUserIdResponse(string json): this(JObject.Parse(json))
		{
		}
		

		public JUserIdResponse(JObject obj)
		{
			userId = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "userId"));

		}

	}
}
