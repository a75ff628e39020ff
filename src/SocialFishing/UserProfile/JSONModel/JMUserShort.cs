/*
 * Reads a user id and a short profile from JSON text or from a parsed object, reading the nested
 * profile object into a JMProfileShort.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMUserShort
	{
		public string userId;
		public JMProfileShort profile;
		
		public JMUserShort()
		{
			profile = new JMProfileShort();
		}

		public JMUserShort(string json) : this (JObject.Parse(json))
		{
		}
		
		public JMUserShort(JObject obj)
		{
			userId = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "userId"));
			
			JToken profileToken = JsonClassHelper.GetJToken<JObject>(obj, "profile");
			if (null != profileToken) 
			{
				profile = JsonClassHelper.ReadStronglyTypedObject<JMProfileShort>(profileToken);
			} 
			else
			{
				profile = new JMProfileShort();
			}
		}
	}
}
