/*
 * Describes one species' population with four text fields. amount and growth_time are also read
 * with ReadString, so they are held as strings and any arithmetic on them needs parsing by the
 * caller.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMFishPopulation {

        public string species;
        public string amount;
        public string growth_time;
        public string state;

        public JMFishPopulation() {
        }

        public JMFishPopulation(JObject obj) {
            species = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "species"));
            amount = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "amount"));
            growth_time = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "growth_time"));
            state = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "state"));
        }
    }
}
