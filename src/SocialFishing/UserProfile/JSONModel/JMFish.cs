/*
 * Stores species text, a float weight and a roe flag, each read from the same-named JSON key; the
 * empty constructor leaves species null, weight 0 and roe false.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel {
    /// <summary>
    /// A caught fish.
    /// </summary>
    public class JMFish {

        public string species;
        public float weight;
        public bool roe;

        public JMFish() {
        }

        public JMFish(JObject obj) {
            species = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "species"));
            weight = JsonClassHelper.ReadFloat(JsonClassHelper.GetJToken<JValue>(obj, "weight"));
            roe = JsonClassHelper.ReadBoolean(JsonClassHelper.GetJToken<JValue>(obj, "roe"));
        }
    }
}
