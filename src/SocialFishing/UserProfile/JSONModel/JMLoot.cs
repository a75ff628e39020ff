/*
 * Pairs a loot string with an integer count, read from a JObject or left unset by the empty
 * constructor.
 */
namespace SocialFishing.UserProfile.JSONModel
{
    public class JMLoot
    {
        public string loot;
        public int count;

        /// <summary>
        /// Leaves loot null and count 0.
        /// </summary>
        public JMLoot()
        {
        }

        public JMLoot(Newtonsoft.Json.Linq.JObject obj)
        {
            loot = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "loot"));
            count = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "count"));
        }
    }
}
