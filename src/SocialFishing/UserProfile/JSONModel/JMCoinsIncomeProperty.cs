/*
 * Carries the single "last" value of a coins_income block, read with ReadString and kept as text,
 * so callers parse it themselves.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMCoinsIncomeProperty {

        public string last;

        public JMCoinsIncomeProperty() {
        }

        public JMCoinsIncomeProperty(JObject obj) {
            last = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "last"));
        }
    }
}
