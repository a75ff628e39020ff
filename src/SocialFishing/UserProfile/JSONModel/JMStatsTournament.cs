/*
 * Holds a tournament statistic: an id, a last time string and a best place. It is built from an id
 * alone or from the JSON keys of the same names.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMStatsTournament
	{
		public string id;

		public string last_time;

		public int best_place;

		/// <summary>
		/// Sets best_place to 0 and leaves last_time null.
		/// </summary>
		public JMStatsTournament(string id)
		{
			this.id = id;
			this.best_place = 0;
		}

		public JMStatsTournament(JObject obj)
		{
			this.id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "id"));
			this.last_time = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "last_time"));
			this.best_place = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "best_place"));
		}
	}
}
