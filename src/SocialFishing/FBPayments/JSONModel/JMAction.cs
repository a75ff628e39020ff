/*
 * Holds one action of a payment transaction read from a JSON object, with every field, amount
 * included, kept as a string. FBTransaction reads type, status and time_updated to pick the latest
 * action and classify the transaction.
 */
using Newtonsoft.Json.Linq;
using JsonCSharpClassGenerator;

namespace SocialFishing.FBPayments.JSONModel
{
public class JMAction
{
	public readonly string type;
	public readonly string status;
	public readonly string currency;
	public readonly string amount;
	public readonly string time_created;
	public readonly string time_updated;
	
	public JMAction(JObject obj)
	{
		type = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "type"));
		status = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "status"));
		currency = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "currency"));
		amount = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "amount"));
		time_created = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "time_created"));
		time_updated = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "time_updated"));
	}
}
}
