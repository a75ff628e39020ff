/*
 * Represents one event as a string id, an integer type and a nested params object. The JSON
 * constructor hands the "params" object to ReadStronglyTypedObject<JMEventParams>.
 */
using JsonCSharpClassGenerator;
using Newtonsoft.Json.Linq;

namespace SocialFishing.UserProfile.JSONModel {
    public class JMEvent {

        public string id;
        public int type;
        public JMEventParams @params;

        public JMEvent() {
        }

        public JMEvent(JObject obj) {
            id = JsonClassHelper.ReadString(JsonClassHelper.GetJToken<JValue>(obj, "id"));
            type = JsonClassHelper.ReadInteger(JsonClassHelper.GetJToken<JValue>(obj, "type"));
            @params = JsonClassHelper.ReadStronglyTypedObject<JMEventParams>(JsonClassHelper.GetJToken<JObject>(obj, "params"));
        }
    }
}
