/*
 * Pairs a plant type string with an integer slot, read from a JObject or left unset by the empty
 * constructor.
 */
namespace SocialFishing.UserProfile.JSONModel
{
    public class JMPlant
    {
        public string type;
        /// <summary>
        /// slot is read with ReadInteger from the "slot" key.
        /// </summary>
        public int slot;

        /// <summary>
        /// Leaves type null and slot 0.
        /// </summary>
        public JMPlant()
        {
        }

        public JMPlant(Newtonsoft.Json.Linq.JObject obj)
        {
            type = JsonCSharpClassGenerator.JsonClassHelper.ReadString(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "type"));
            slot = JsonCSharpClassGenerator.JsonClassHelper.ReadInteger(JsonCSharpClassGenerator.JsonClassHelper.GetJToken<Newtonsoft.Json.Linq.JValue>(obj, "slot"));
        }
    }
}
