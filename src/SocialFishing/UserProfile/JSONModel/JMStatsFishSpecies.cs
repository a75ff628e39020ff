/*
 * Holds one species statistic: the species as a string, its maximum weight as a float and a total
 * count. Each is read from the JSON key of the same name.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMStatsFishSpecies
	{
		public string species;

		public float max_weight;

		public int total;

		/// <summary>
		/// Leaves species null and both numbers at 0.
		/// </summary>
		public JMStatsFishSpecies()
		{
		}

		public JMStatsFishSpecies(JObject obj)
		{
			this.species = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "species"));
			this.max_weight = JsonClassHelper.ReadFloat(JsonClassHelper.GetJToken<JValue>(obj, "max_weight"));
			this.total = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "total"));
		}
	}
}
