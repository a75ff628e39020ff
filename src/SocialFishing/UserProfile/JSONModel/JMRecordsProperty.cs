/*
 * Groups a list of JMRecord entries with a last time and a building uid. The JSON constructor
 * reads each record through ReadStronglyTypedObject<JMRecord> and turns the resulting array into a
 * List.
 */
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMRecordsProperty
	{
		public string last_time;

		public string building_uid;

		public List<JMRecord> records;

		/// <summary>
		/// Only records is initialised here; last_time and building_uid stay null.
		/// </summary>
		public JMRecordsProperty()
		{
			this.records = new List<JMRecord>();
		}

		public JMRecordsProperty(JObject obj)
		{
			this.last_time = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "last_time"));
			this.building_uid = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "building_uid"));
			this.records = ContainerHelper.CreateList<JMRecord>(JsonClassHelper.ReadArray<JMRecord>(JsonClassHelper.GetJToken<JArray>(obj, "records"), (JToken o) => JsonClassHelper.ReadStronglyTypedObject<JMRecord>(o), typeof(JMRecord[])));
		}
	}
}
