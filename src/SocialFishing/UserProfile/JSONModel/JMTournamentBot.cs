/*
 * Holds a bot entry in a tournament: a user id, a name and its own JMTournamentState. Each is read
 * from the JSON key of the same name.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMTournamentBot
	{
		public string user_id;

		public string name;

		public JMTournamentState state;

		/// <summary>
		/// Creates an empty state so that state is non-null; user_id and name stay null.
		/// </summary>
		public JMTournamentBot()
		{
			this.state = new JMTournamentState();
		}

		public JMTournamentBot(JObject obj)
		{
			this.user_id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "user_id"));
			this.name = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "name"));
			this.state = JsonClassHelper.ReadStronglyTypedObject<JMTournamentState>(JsonClassHelper.GetJToken<JObject>(obj, "state"));
		}
	}
}
