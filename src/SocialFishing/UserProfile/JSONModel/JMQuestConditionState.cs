/*
 * Holds a condition's number and its string values. They are read from the "number" and "values"
 * keys of a JSON object, or default to 0 and an empty list.
 */
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMQuestConditionState
	{
		public int number;

		public List<string> values;

		public JMQuestConditionState()
		{
			this.number = 0;
			this.values = new List<string>();
		}

		public JMQuestConditionState(JObject obj)
		{
			this.number = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "number"));
			JArray jToken = JsonClassHelper.GetJToken<JArray>(obj, "values");
			// When GetJToken yields null, ReadArray is skipped and values becomes an empty list,
			// so values is non-null after either constructor.
			if (jToken == null)
			{
				this.values = new List<string>();
			}
			else
			{
				this.values = ContainerHelper.CreateList<string>(JsonClassHelper.ReadArray<string>(jToken, (JToken o) => JsonClassHelper.ReadString(o), typeof(string[])));
			}
		}
	}
}
