/*
 * Holds the same maximum weight, total and played time figures as JMStatsFishingPlace but without
 * an id. JMStats uses it as the single summary object for friends_lakes.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMStatsFishingPlaces
	{
		public float max_weight;

		public int total;

		public long played_time;

		/// <summary>
		/// Leaves all three numbers at 0.
		/// </summary>
		public JMStatsFishingPlaces()
		{
		}

		public JMStatsFishingPlaces(JObject obj)
		{
			this.played_time = JsonClassHelper.ReadLong(JsonClassHelper.GetJToken<JValue>(obj, "played_time"));
			this.max_weight = JsonClassHelper.ReadFloat(JsonClassHelper.GetJToken<JValue>(obj, "max_weight"));
			this.total = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "total"));
		}
	}
}
