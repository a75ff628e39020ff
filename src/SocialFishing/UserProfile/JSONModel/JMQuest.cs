/*
 * Holds a quest's id and its list of per-condition states. It is built either empty from an id or
 * by reading the "id" and "states" keys of a JSON object.
 */
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMQuest
	{
		public string id;

		public List<JMQuestConditionState> states;

		public JMQuest(string id)
		{
			this.id = id;
			// Starts with an empty list, so states is non-null for a quest created from an id.
			this.states = new List<JMQuestConditionState>();
		}

		public JMQuest(JObject obj)
		{
			this.id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "id"));
			// Each element of the "states" array is converted by ReadStronglyTypedObject into a
			// JMQuestConditionState and gathered into an array, which is then turned into a List.
			this.states = ContainerHelper.CreateList<JMQuestConditionState>(JsonClassHelper.ReadArray<JMQuestConditionState>(JsonClassHelper.GetJToken<JArray>(obj, "states"), (JToken o) => JsonClassHelper.ReadStronglyTypedObject<JMQuestConditionState>(o), typeof(JMQuestConditionState[])));
		}
	}
}
