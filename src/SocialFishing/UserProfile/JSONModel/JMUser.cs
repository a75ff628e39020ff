/*
 * Holds a user id and a JMProfile. It is built empty, from a JSON string, or from a parsed
 * JObject.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prime31;
using IxleNor;
using log4net;
using JsonCSharpClassGenerator;


namespace SocialFishing.UserProfile.JSONModel
{
	public class JMUser
	{
		static private ILog LOG = LogManager.GetLogger(typeof(JMUser));

		public string userId;
		public JMProfile profile;


		public JMUser()
		{ 
			this.profile = new JMProfile(); 
		}

		/// <summary>
		/// Parses the string with JObject.Parse and hands the result to the JObject constructor;
		/// invalid JSON throws from Parse.
		/// </summary>
		public JMUser(string json):this(JObject.Parse(json)) { }
		public JMUser(JObject obj)
		{
			this.userId = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "userId"));
			JToken profileToken = JsonClassHelper.GetJToken<JObject>(obj, "profile");
			// Without a "profile" object, an error is logged and an empty JMProfile is used, so
			// profile is non-null either way.
			if (profileToken != null)
			{
				// Both the outer user object and the "profile" object are handed to the
				// ProfileDeserializer instance, which returns the JMProfile.
				this.profile = ProfileDeserializer.GetInstance().DeserializeProfileRawFromObject(obj, JsonClassHelper.ReadObject(profileToken));
			}
			else
			{
				LOG.Error("JMUser, Creating empty profile because \"profile\" JToken is null");
				this.profile = new JMProfile();
			}
		}
	}
}
