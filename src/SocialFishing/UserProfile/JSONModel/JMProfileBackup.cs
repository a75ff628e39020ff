/*
 * Holds a user's profile backup as plain public fields: a user id, a profile string, a timestamp
 * kept as text, and a list of event ids to close. The two value constructors turn the DateTime
 * into text through StringConverter. The JObject constructor copies the timestamp string as it is
 * read. Either way, timeStamp ends up as a string.
 */
using System;
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;
using IxleNor.Common;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMProfileBackup
	{
		public string userId;
		public string profile;
		public List<string> eventsToClose;
		public string	timeStamp;
		
		public JMProfileBackup(string userId, string profile, DateTime timeStamp)
		{
			this.userId = userId;
			this.profile = profile;
			this.timeStamp = StringConverter.GetInstance().DateTime2String(timeStamp);
			eventsToClose = new List<string>();
		}
		
		public JMProfileBackup(string userId, string profile, DateTime timeStamp, string[] eventsToClose)
		{
			this.userId = userId;
			this.profile = profile;
			this.timeStamp = StringConverter.GetInstance().DateTime2String(timeStamp);
			// The list is created before the null check so eventsToClose is never null. A null
			// array leaves it empty, and any duplicates in the array are kept as given.
			this.eventsToClose = new List<string>();
			
			if (eventsToClose != null)
			{
				this.eventsToClose.AddRange(eventsToClose);
			}
		}
		
		public JMProfileBackup(JObject obj) 
		{
			userId = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "userId"));
			profile = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "profile"));
			timeStamp = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "timeStamp"));
			
			// When no array is found, the field falls back to an empty list below, so this path
			// keeps the same non-null rule as the other constructors.
			JArray closedEventsArray = JsonClassHelper.GetJToken<JArray>(obj, "eventsToClose");
			if (closedEventsArray != null) 
			{
				eventsToClose = IxleNor.ContainerHelper.CreateList<string>(JsonClassHelper.ReadArray<string>(closedEventsArray, JsonClassHelper.ReadString, typeof(string[])));
			} 
			else 
			{
				eventsToClose = new List<string>();
			}
			
		}
	}	
}
