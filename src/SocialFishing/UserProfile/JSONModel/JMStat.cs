/*
 * Holds a pair of string values, value1 and value2. They are read from the JSON keys of the same
 * names, or left null by the empty constructor.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMStat
	{
		public string value1;

		public string value2;

		public JMStat()
		{
		}

		public JMStat(JObject obj)
		{
			this.value1 = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "value1"));
			this.value2 = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "value2"));
		}
	}
}
