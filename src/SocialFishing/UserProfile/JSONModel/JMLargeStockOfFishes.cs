/*
 * Pairs a species string with an integer count, read from a JObject or left unset by the empty
 * constructor.
 */
namespace SocialFishing.UserProfile.JSONModel
{
    public class JMLargeStockOfFishes
    {
        public string species;
        /// <summary>
        /// count is read with ReadInteger from the "count" key.
        /// </summary>
        public int count;

        /// <summary>
        /// Leaves species null and count 0 for callers that fill the fields themselves.
        /// </summary>
        public JMLargeStockOfFishes()
        {
        }

        public JMLargeStockOfFishes(Newtonsoft.Json.Linq.JObject obj)
        {
            species = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "species"));
            count = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "count"));
        }
    }
}
