/*
 * Holds per-species data: an integer id, an amount, a string last value and an unlock flag. Each
 * is read from the JSON key of the same name.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMSpecies
	{
		public int id;

		public int amount;

		public string last;

		public bool unlock;

		/// <summary>
		/// Leaves id and amount at 0, last at null and unlock false.
		/// </summary>
		public JMSpecies()
		{
		}

		public JMSpecies(JObject obj)
		{
			this.id = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "id"));
			this.amount = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "amount"));
			this.last = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "last"));
			this.unlock = JsonClassHelper.ReadBoolean(JsonClassHelper.GetJToken<JValue>(obj, "unlock"));
		}
	}
}
