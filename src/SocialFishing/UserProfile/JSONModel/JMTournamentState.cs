/*
 * Holds tournament progress figures: the highest and total weights as floats and a species count.
 * Each is read from the JSON key of the same name.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMTournamentState
	{
		public float highest_weight;

		public float total_weight;

		public int species_number;

		/// <summary>
		/// Leaves all three values at 0.
		/// </summary>
		public JMTournamentState()
		{
		}

		public JMTournamentState(JObject obj)
		{
			this.highest_weight = JsonClassHelper.ReadFloat(JsonClassHelper.GetJToken<JValue>(obj, "highest_weight"));
			this.total_weight = JsonClassHelper.ReadFloat(JsonClassHelper.GetJToken<JValue>(obj, "total_weight"));
			this.species_number = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "species_number"));
		}
	}
}
