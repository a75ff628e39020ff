/*
 * Pairs a type text with an integer count, read from the JSON keys of the same names; the empty
 * constructor leaves type null and count 0.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMClient {

        public string type;
        public int count;

        public JMClient() {
        }

        public JMClient(JObject obj) {
            type = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "type"));
            count = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "count"));
        }
    }
}
