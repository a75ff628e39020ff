/*
 * Records a completed quest by its id alone, taken from a plain string or from the "id" key of a
 * JSON object.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMQuestCompleted
	{
		public string id;

		public JMQuestCompleted(string id)
		{
			this.id = id;
		}

		public JMQuestCompleted(JObject obj)
		{
			this.id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "id"));
		}
	}
}
