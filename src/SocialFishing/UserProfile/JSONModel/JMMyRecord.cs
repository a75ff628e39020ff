/*
 * Holds one record entry read from a JObject. The building uid and both time fields are kept as
 * strings, result is read with ReadFloat and place with ReadInteger.
 */
namespace SocialFishing.UserProfile.JSONModel
{
    public class JMMyRecord
    {
        public string building_uid;
        /// <summary>
        /// result is a float, so fractional results are kept, while place is a whole-number
        /// position.
        /// </summary>
        public float result;
        /// <summary>
        /// timestamp and last_time come from separate keys and stay unparsed strings.
        /// </summary>
        public string timestamp;
        public string last_time;
        public int place;

        /// <summary>
        /// Leaves the strings null, result at 0 and place at 0 for callers that fill them.
        /// </summary>
        public JMMyRecord()
        {
        }

        public JMMyRecord(Newtonsoft.Json.Linq.JObject obj)
        {
            building_uid = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "building_uid"));
            result = JsonCSharpClassGenerator.JsonClassHelper.ReadFloat(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "result"));
            timestamp = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "timestamp"));
            last_time = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "last_time"));
            place = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "place"));
        }
    }
}
