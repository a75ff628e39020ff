using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	/// <summary>
	/// Energy or stamina: the current amount and the time string of its last change.
	/// </summary>
	public class JMEnergy
	{
		public float current;

		public string lastTime;

		public JMEnergy()
		{
		}

		public JMEnergy(JObject obj)
		{
			this.current = JsonClassHelper.ReadFloat(JsonClassHelper.GetJToken<JValue>(obj, "current"));
			this.lastTime = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "lastTime"));
		}
	}
}
