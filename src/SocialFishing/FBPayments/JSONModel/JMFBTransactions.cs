/*
 * Root of the transactions reply: the data list of entries and the paging object. The string
 * constructor parses the text and delegates to the JObject one.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using JsonCSharpClassGenerator;

namespace SocialFishing.FBPayments.JSONModel
{
public class JMFBTransactions
{
	public readonly List<JMDatum> data;
	public readonly JMPaging paging;
	
	public JMFBTransactions(string json) : this(JObject.Parse(json)) {}
	public JMFBTransactions(JObject obj)
	{
		data = JsonClassHelper.ReadListOfStronglyTypedObject<JMDatum>(obj, "data");
		paging = JsonClassHelper.ReadStronglyTypedObject<JMPaging>(JsonClassHelper.GetJToken<JObject>(obj, "paging"));
	}
}
}
