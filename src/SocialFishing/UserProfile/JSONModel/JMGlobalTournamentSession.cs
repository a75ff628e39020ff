/*
 * Holds one player's tournament session read from a JObject. The strings are read with ReadString,
 * points with ReadFloat and castsLeft with ReadInteger, all taken from keys named like the fields.
 */
namespace SocialFishing.UserProfile.JSONModel
{
    public class JMGlobalTournamentSession
    {
        /// <summary>
        /// id and userId come from different keys, so the session's own id is kept apart from the
        /// player's id.
        /// </summary>
        public string id;
        public string userName;
        public string userId;
        /// <summary>
        /// startTime stays as the JSON string and is not parsed into a time value here.
        /// </summary>
        public string startTime;
        /// <summary>
        /// points is a float, so fractional scores are kept.
        /// </summary>
        public float points;
        /// <summary>
        /// castsLeft is an integer count, read independently of points.
        /// </summary>
        public int castsLeft;

        public JMGlobalTournamentSession(Newtonsoft.Json.Linq.JObject obj)
        {
            id = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "id"));
            userName = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "userName"));
            userId = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "userId"));
            startTime = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "startTime"));
            points = JsonCSharpClassGenerator.JsonClassHelper.ReadFloat(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "points"));
            castsLeft = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "castsLeft"));
        }
    }
}
