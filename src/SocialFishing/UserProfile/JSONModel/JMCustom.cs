/*
 * Holds two string values, val1 and val2, read from the JSON keys of the same names; the empty
 * constructor leaves both null.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMCustom {

        public string val1;
        public string val2;

        public JMCustom() {
        }

        public JMCustom(JObject obj) {
            val1 = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "val1"));
            val2 = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "val2"));
        }
    }
}
