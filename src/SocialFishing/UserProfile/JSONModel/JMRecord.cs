/*
 * Holds one result entry: a user id and name, a float result and a timestamp kept as a string.
 * Each is read from the JSON key of the same name.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMRecord
	{
		public string user_id;

		public string user_name;

		public float result;

		public string timestamp;

		/// <summary>
		/// Leaves every field at its default: null strings and a result of 0.
		/// </summary>
		public JMRecord()
		{
		}

		public JMRecord(JObject obj)
		{
			this.user_id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "user_id"));
			this.user_name = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "user_name"));
			this.result = JsonClassHelper.ReadFloat(JsonClassHelper.GetJToken<JValue>(obj, "result"));
			this.timestamp = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "timestamp"));
		}
	}
}
