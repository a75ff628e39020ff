/*
 * Holds one transaction entry from the data list: its actions and items, each built from nested
 * objects, plus id and created_time. FBTransaction uses id, created_time, the actions and the
 * first item's product.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using JsonCSharpClassGenerator;

namespace SocialFishing.FBPayments.JSONModel
{
public class JMDatum
{
	public readonly List<JMAction> actions;
	public readonly List<JMTransactionItem> items;
	public readonly string id;
	public readonly string created_time;
	
	public JMDatum(JObject obj)
	{
		actions = JsonClassHelper.ReadListOfStronglyTypedObject<JMAction>(obj, "actions");
		items = JsonClassHelper.ReadListOfStronglyTypedObject<JMTransactionItem>(obj, "items");
		id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "id"));
		created_time = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "created_time"));
	}
}
}
