/*
 * Holds an item whose id is always read, while amount, charge and broken are filled only when
 * their keys yield a token. Because these three fields are nullable, a missing key stays
 * distinguishable from zero or false.
 */
namespace SocialFishing.UserProfile.JSONModel
{
    public class JMItem
    {
        public string id;
        /// <summary>
        /// Nullable so that "not present in the JSON" (null) differs from an explicit 0.
        /// </summary>
        public int? amount;
        public int? charge;
        public bool? broken;

        /// <summary>
        /// The parameterless constructor leaves id and all three optional fields null, for callers
        /// that fill them by hand.
        /// </summary>
        public JMItem()
        {
        }

        public JMItem(Newtonsoft.Json.Linq.JObject obj)
        {
            id = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "id"));
            Newtonsoft.Json.Linq.JToken token = JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "amount");
            // The field is assigned only when a token was found; for example, {"id":"a"} yields
            // amount, charge and broken all null while id is set.
            if (token != null)
            {
                amount = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(token);
            }
            // The token variable is reused for each optional key, and each check looks only at the
            // token fetched just before it.
            token = JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "charge");
            if (token != null)
            {
                charge = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(token);
            }
            token = JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "broken");
            if (token != null)
            {
                broken = JsonCSharpClassGenerator.JsonClassHelper.ReadBoolean(token);
            }
        }
    }
}
