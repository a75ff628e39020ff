/*
 * Holds statistics for one place keyed by a string id: a float maximum weight, an integer total
 * and a played time. Each is read from the JSON key of the same name.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMStatsFishingPlace
	{
		public string id;

		public float max_weight;

		public int total;

		public long played_time;

		public JMStatsFishingPlace()
		{
		}

		public JMStatsFishingPlace(JObject obj)
		{
			this.id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "id"));
			// played_time is read with ReadLong into a 64-bit long, while total is a 32-bit int.
			this.played_time = JsonClassHelper.ReadLong(JsonClassHelper.GetJToken<JValue>(obj, "played_time"));
			this.max_weight = JsonClassHelper.ReadFloat(JsonClassHelper.GetJToken<JValue>(obj, "max_weight"));
			this.total = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "total"));
		}
	}
}
