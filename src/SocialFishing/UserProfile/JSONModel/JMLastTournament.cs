/*
 * Records a tournament id with its end time, both read as strings from a JObject, or just the id
 * when built from a string.
 */
namespace SocialFishing.UserProfile.JSONModel
{
    public class JMLastTournament
    {
        public string id;
        public string end_time;

        /// <summary>
        /// Only id is set here; end_time stays null until assigned.
        /// </summary>
        public JMLastTournament(string id)
        {
            this.id = id;
        }

        public JMLastTournament(Newtonsoft.Json.Linq.JObject obj)
        {
            id = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "id"));
            end_time = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "end_time"));
        }
    }
}
