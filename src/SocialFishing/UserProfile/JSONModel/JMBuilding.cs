/*
 * Describes one placed building by its type text and integer slot, plus up to three optional
 * property objects read from nested JSON.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMBuilding {

        public string type;
        public int slot;
        public JMCoinsIncomeProperty coins_income;
        public JMBaitGenerationProperty bait_generation;
        public JMRecordsProperty records;

        public JMBuilding() {
        }

        public JMBuilding(JObject obj) {
            type = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "type"));
            slot = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "slot"));
            {
                // Each of the three nested blocks is read only when GetJToken returns a token.
                // Otherwise the field stays null, so callers must null-check coins_income,
                // bait_generation and records before using them.
                var jsonValue = JsonClassHelper.GetJToken<JObject>(obj, "coins_income");
                if (jsonValue != null)
                    coins_income = JsonClassHelper.ReadStronglyTypedObject<JMCoinsIncomeProperty>(jsonValue);
            }
            {
                var jsonValue = JsonClassHelper.GetJToken<JObject>(obj, "bait_generation");
                if (jsonValue != null)
                    bait_generation = JsonClassHelper.ReadStronglyTypedObject<JMBaitGenerationProperty>(jsonValue);
            }
            {
                var jsonValue = JsonClassHelper.GetJToken<JObject>(obj, "records");
                if (jsonValue != null)
                    records = JsonClassHelper.ReadStronglyTypedObject<JMRecordsProperty>(jsonValue);
            }
        }
    }
}
