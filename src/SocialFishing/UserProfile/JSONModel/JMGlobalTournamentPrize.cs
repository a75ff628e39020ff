/*
 * Holds one prize entry read from a JObject: a description string plus shiner and coin amounts
 * read as integers.
 */
namespace SocialFishing.UserProfile.JSONModel
{
    public class JMGlobalTournamentPrize
    {
        public int shinerPrize;
        public int coinsPrize;
        public string description;

        public JMGlobalTournamentPrize(Newtonsoft.Json.Linq.JObject obj)
        {
            // description is read before the two amounts, unlike the field order above, but each
            // read stands alone, so the order has no effect.
            description = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "description"));
            shinerPrize = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "shinerPrize"));
            coinsPrize = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "coinsPrize"));
        }
    }
}
