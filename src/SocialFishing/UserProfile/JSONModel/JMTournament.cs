/*
 * Holds one tournament: its id, a start time string, a JMTournamentState and a list of
 * JMTournamentBot entries, each of which carries its own JMTournamentState. It is created from an
 * id with a fresh state and no bots, or read from JSON.
 */
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMTournament
	{
		public string id;

		public string start_time;

		public JMTournamentState state;

		public List<JMTournamentBot> bots;

		/// <summary>
		/// start_time is left null, while state and bots are created so that both are non-null.
		/// </summary>
		public JMTournament(string id)
		{
			this.id = id;
			this.state = new JMTournamentState();
			this.bots = new List<JMTournamentBot>();
		}

		public JMTournament(JObject obj)
		{
			this.id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "id"));
			this.start_time = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "start_time"));
			// The "state" key is read as a JObject and converted directly. Each element of "bots"
			// is then converted one at a time and gathered into a List.
			this.state = JsonClassHelper.ReadStronglyTypedObject<JMTournamentState>(JsonClassHelper.GetJToken<JObject>(obj, "state"));
			this.bots = ContainerHelper.CreateList<JMTournamentBot>(JsonClassHelper.ReadArray<JMTournamentBot>(JsonClassHelper.GetJToken<JArray>(obj, "bots"), (JToken o) => JsonClassHelper.ReadStronglyTypedObject<JMTournamentBot>(o), typeof(JMTournamentBot[])));
		}
	}
}
