/*
 * Holds the previous and next values of the paging object in a transactions reply, read as
 * strings.
 */
using Newtonsoft.Json.Linq;
using JsonCSharpClassGenerator;

namespace SocialFishing.FBPayments.JSONModel
{
public class JMPaging
{
	public readonly string previous;
	public readonly string next;
	
	public JMPaging(JObject obj)
	{
		previous = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "previous"));
		next = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "next"));
	}
}
}
