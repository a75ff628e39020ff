/*
 * Records five equipment slots as integers, each read from the JSON key that matches its field
 * name.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMEquippedItems {

        public int rod;
        public int reel;
        public int lure;
        public int baits;
        public int finder;

        /// <summary>
        /// Without JSON, every slot starts at -1 instead of the int default of 0. The JSON
        /// constructor overwrites all five with whatever ReadInteger yields.
        /// </summary>
        public JMEquippedItems() {
            rod = -1;
            reel = -1;
            lure = -1;
            baits = -1;
            finder = -1;
        }

        public JMEquippedItems(JObject obj) {
            rod = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "rod"));
            reel = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "reel"));
            lure = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "lure"));
            baits = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "baits"));
            finder = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "finder"));
        }
    }
}
