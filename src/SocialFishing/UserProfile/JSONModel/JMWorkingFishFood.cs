/*
 * Holds an id and a time, both as strings. They are read from the "id" and "time" JSON keys, or
 * left null by the empty constructor.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMWorkingFishFood
	{
		public string id;

		public string time;

		public JMWorkingFishFood()
		{
		}

		public JMWorkingFishFood(JObject obj)
		{
			this.id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "id"));
			this.time = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "time"));
		}
	}
}
