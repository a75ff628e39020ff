/*
 * Holds a type, a cur value and an array of JMItem. It is filled either through the
 * P31DeserializeableField attributes, which name the keys, or by the JSON constructor.
 */
using System.Collections;
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prime31;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMStuff
	{
		[P31DeserializeableField("type")]
		public int type;

		[P31DeserializeableField("cur")]
		public int cur;

		/// <summary>
		/// The attribute names the key "items" together with the Hashtable type.
		/// </summary>
		[P31DeserializeableField("items", typeof(Hashtable), true)]
		public JMItem[] items;

		public JMStuff()
		{
		}

		public JMStuff(JObject obj)
		{
			this.type = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "type"));
			this.cur = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "cur"));
			// The array returned by ReadArray is stored directly, with no
			// ContainerHelper.CreateList step, so items stays an array.
			this.items = JsonClassHelper.ReadArray<JMItem>(JsonClassHelper.GetJToken<JArray>(obj, "items"), (JToken o) => JsonClassHelper.ReadStronglyTypedObject<JMItem>(o), typeof(JMItem[]));
		}
	}
}
