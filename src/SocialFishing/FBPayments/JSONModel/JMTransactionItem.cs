/*
 * Holds one purchased item of a transaction: type and product as strings, quantity as an integer.
 * FBTransaction takes the last path segment of product to find the catalog product.
 */
using Newtonsoft.Json.Linq;
using JsonCSharpClassGenerator;

namespace SocialFishing.FBPayments.JSONModel
{
public class JMTransactionItem
{
	public readonly string type;
	public readonly string product;
	public readonly int quantity;
	
	public JMTransactionItem(JObject obj)
	{
		type = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "type"));
		product = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "product"));
		quantity = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "quantity"));
	}
}
}
