/*
 * Holds one fish entry from a JObject. The species id and catch time are kept as strings, and
 * weight and strength are read as floats through JsonClassHelper.ReadFloat.
 */
namespace SocialFishing.UserProfile.JSONModel
{
    public class JMGlobalTournamentFish
    {
        public string specieId;
        /// <summary>
        /// catchTime is kept as the string found in the JSON and is not parsed here.
        /// </summary>
        public string catchTime;
        /// <summary>
        /// weight and strength are floats, so fractional values from the JSON are kept rather than
        /// rounded.
        /// </summary>
        public float weight;
        public float strength;

        public JMGlobalTournamentFish(Newtonsoft.Json.Linq.JObject obj)
        {
            specieId = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "specieId"));
            catchTime = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "catchTime"));
            weight = JsonCSharpClassGenerator.JsonClassHelper.ReadFloat(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "weight"));
            strength = JsonCSharpClassGenerator.JsonClassHelper.ReadFloat(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "strength"));
        }
    }
}
