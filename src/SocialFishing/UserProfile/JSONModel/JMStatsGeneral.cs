/*
 * Holds the general statistics block of JMStats. It has a float total weight; integer counters for
 * hard-roe, trophy and monster fishes, chums used, loots and completed loots; and two strings,
 * favr_baits and favr_lure. The JSON constructor reads each field from the key of the same name.
 * The empty constructor leaves the counters at 0 and the strings null.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMStatsGeneral
	{
		public float total_weight;

		public int total_hard_roe_fishes;

		public int trophy_fishes;

		public int monster_fishes;

		/// <summary>
		/// favr_baits is a single string, read with ReadString, not a list.
		/// </summary>
		public string favr_baits;

		public string favr_lure;

		public int chums_used;

		public int loots;

		public int completed_loots;

		public JMStatsGeneral()
		{
		}

		public JMStatsGeneral(JObject obj)
		{
			this.total_weight = JsonClassHelper.ReadFloat(JsonClassHelper.GetJToken<JValue>(obj, "total_weight"));
			this.total_hard_roe_fishes = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "total_hard_roe_fishes"));
			this.trophy_fishes = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "trophy_fishes"));
			this.monster_fishes = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "monster_fishes"));
			this.favr_baits = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "favr_baits"));
			this.favr_lure = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "favr_lure"));
			this.chums_used = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "chums_used"));
			this.loots = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "loots"));
			this.completed_loots = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "completed_loots"));
		}
	}
}
